/*
 * Parses the file-level part of a source file and writes what it finds into the shared
 * compilationUnit: global attribute sections, option settings, import directives and namespace
 * declarations. Type names are read from a qualified identifier or a built-in name, with optional
 * generic arguments, array modifiers and a trailing pointer token. Each Match method checks
 * LookAheadToken before consuming tokens and returns false on failure, so the caller decides
 * whether to skip ahead or give up. Namespaces nest through mutual recursion:
 * MatchNamespaceMemberDeclaration calls MatchNamespaceDeclaration, which loops back over member
 * declarations between PushNode and PopNode. Type declarations are routed by lookahead token to
 * one match method per kind, and each receives the start offset, attributes and modifiers
 * collected beforehand.
 */
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.DotNetParsing
{
    internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
    {
        /// <summary>
        /// Attribute sections are read only when the lookahead is token 220, and they go into
        /// compilationUnit.GlobalAttributeSections. The statement terminator is matched either way,
        /// and the method always returns true.
        /// </summary>
        protected virtual bool MatchAttributesStatement()
        {
            if (TokenIs(LookAheadToken, 220))
                this.MatchAttributes(compilationUnit.GlobalAttributeSections);
            this.MatchStatementTerminator();
            return true;
        }

        /// <summary>
        /// After token 141 a simple identifier names the setting; its text is lowercased so the
        /// comparisons ignore case. Each failure reports an error at the current token, skips to
        /// the statement end and returns false without matching a terminator. Success falls through
        /// to the single terminator match at the end.
        /// </summary>
        protected virtual bool MatchOptionsStatement()
        {
            Match(141);
            if (this.MatchSimpleIdentifier())
            {
                string s = base.TokenText.ToLowerInvariant();
                if (s == "explicit")
                {
                    string lookAhead = LookAheadTokenText.ToLowerInvariant();
                    // Token 139, or lookahead text equal to the second decoded string, stores a
                    // value and consumes that token. A lookahead of 207 or 5 stores nothing and
                    // consumes nothing, so the bare setting name is accepted. Any other lookahead
                    // is an error.
                    if (TokenIs(LookAheadToken, 139))
                    {
                        compilationUnit.OptionExplicit = StringDecoder.ep("Mů");
                        AdvanceToNext();
                    }
                    else if (lookAhead == StringDecoder.ep("lŤɧ"))
                    {
                        compilationUnit.OptionExplicit = StringDecoder.ep("LŤɧ");
                        AdvanceToNext();
                    }
                    else if (!TokenIs(LookAheadToken, 207) && !TokenIs(LookAheadToken, 5))
                    {
                        ReportSyntaxError(base.Token.TextRange, "");
                        SkipStatementEnd();
                        return false;
                    }
                }
                else if (s == "compare")
                {
                    string lookAhead = LookAheadTokenText.ToLowerInvariant();
                    // Unlike the other settings, this one has no bare form: any lookahead other
                    // than "binary" or the decoded alternative is an error, including 207 or 5.
                    if (lookAhead == "binary")
                    {
                        compilationUnit.OptionCompare = "binary";
                        AdvanceToNext();
                    }
                    else if (lookAhead == StringDecoder.ep("pŦɺ͵"))
                    {
                        compilationUnit.OptionCompare = StringDecoder.ep("PŦɺ͵");
                        AdvanceToNext();
                    }
                    else
                    {
                        ReportSyntaxError(base.Token.TextRange, "");
                        SkipStatementEnd();
                        return false;
                    }
                }
                else if (s == "strict")
                {
                    // Uses the same three-way pattern as the "explicit" branch, but writes to
                    // OptionStrict.
                    string lookAhead = LookAheadTokenText.ToLowerInvariant();
                    if (TokenIs(LookAheadToken, 139))
                    {
                        compilationUnit.OptionStrict = StringDecoder.ep("Mů");
                        AdvanceToNext();
                    }
                    else if (lookAhead == StringDecoder.ep("lŤɧ"))
                    {
                        compilationUnit.OptionStrict = StringDecoder.ep("LŤɧ");
                        AdvanceToNext();
                    }
                    else if (!TokenIs(LookAheadToken, 207) && !TokenIs(LookAheadToken, 5))
                    {
                        ReportSyntaxError(base.Token.TextRange, "");
                        SkipStatementEnd();
                        return false;
                    }
                }
                else if (s == StringDecoder.ep("lŪɥͧѳ"))
                {
                    string lookAhead = LookAheadTokenText.ToLowerInvariant();
                    if (TokenIs(LookAheadToken, 139))
                    {
                        compilationUnit.OptionInfer = StringDecoder.ep("Mů");
                        AdvanceToNext();
                    }
                    else if (lookAhead == StringDecoder.ep("lŤɧ"))
                    {
                        compilationUnit.OptionInfer = StringDecoder.ep("LŤɧ");
                        AdvanceToNext();
                    }
                    else if (!TokenIs(LookAheadToken, 207) && !TokenIs(LookAheadToken, 5))
                    {
                        ReportSyntaxError(Token.TextRange, "");
                        SkipStatementEnd();
                        return false;
                    }
                }
                else
                {
                    // Reached when the identifier is none of the four recognised setting names.
                    ReportSyntaxError(base.Token.TextRange, "");
                    SkipStatementEnd();
                    return false;
                }
            }
            else
            {
                // Reached when no simple identifier follows token 141.
                ReportSyntaxError(base.Token.TextRange, "");
                SkipStatementEnd();
                return false;
            }
            this.MatchStatementTerminator();
            return true;
        }

        /// <summary>
        /// The directive section is created on the first such statement. StartOffset is set only
        /// while the section holds no directives, so it marks the first statement. EndOffset is
        /// overwritten by every statement. For example, with two statements the start stays at the
        /// first one's token and the end moves to the end of the second.
        /// </summary>
        protected virtual bool MatchImportsStatement()
        {
            this.Match(107);
            GetDocumentationComments();
            if (compilationUnit.UsingDirectives == null)
                compilationUnit.UsingDirectives = new UsingDirectiveSection();
            int initialDirectiveCount = ((ICollection)compilationUnit.UsingDirectives.Directives).Count;
            if (initialDirectiveCount == 0)
                compilationUnit.UsingDirectives.StartOffset = base.Token.StartOffset;
            if (!MatchImportsClause())
                return false;
            // Further clauses follow each token 205. If any clause fails, the method returns false
            // before EndOffset is set or the terminator is matched.
            while (TokenIs(LookAheadToken, 205))
            {
                if (!Match(205))
                    return false;
                if (!MatchImportsClause())
                    return false;
            }
            // Token is now the last token consumed by the final clause, so the section ends at the
            // end of that clause.
            compilationUnit.UsingDirectives.EndOffset = base.Token.EndOffset;
            this.MatchStatementTerminator();
            return true;
        }

        /// <summary>
        /// Token 18 alone becomes a directive whose namespace name is that token's own text and
        /// range. A lookahead in multi-match set 1 chooses the alias form when token 221 follows
        /// the identifier, and the namespace form otherwise. Any other lookahead returns false and
        /// consumes nothing.
        /// </summary>
        protected virtual bool MatchImportsClause()
        {
            if (TokenIs(LookAheadToken, 18))
            {
                if (!Match(18))
                    return false;
                UsingDirective usingDirective = new UsingDirective(new TextRange(Token.StartOffset, Token.EndOffset));
                AttachComments(usingDirective.Comments, false);
                usingDirective.NamespaceName = new QualifiedIdentifier(this.TokenText, Token.TextRange);
                compilationUnit.UsingDirectives.Directives.Add(usingDirective);
            }
            else if (IsInMultiMatchSet(1, LookAheadToken))
            {
                if (IsTokenAfterIdentifier(221))
                    MatchImportsAliasClause();
                else
                    MatchImportsNamespaceClause();
            }
            else return false;
            return true;
        }

        /// <summary>
        /// The alias is read from TokenText right after the identifier is matched, before token 221
        /// moves Token on. The directive's range runs from the identifier's start to the end of the
        /// qualified name.
        /// </summary>
        protected virtual bool MatchImportsAliasClause()
        {
            int startOffset = Token.StartOffset;
            MatchSimpleIdentifier();
            string alias = TokenText;
            Match(221);
            QualifiedIdentifier namespaceName;
            if (!MatchQualifiedIdentifier(out namespaceName))
                return false;
            UsingDirective usingDirective = new UsingDirective(new TextRange(startOffset, Token.EndOffset));
            AttachComments(usingDirective.Comments, false);
            usingDirective.NamespaceName = namespaceName;
            usingDirective.Alias = alias;
            compilationUnit.UsingDirectives.Directives.Add(usingDirective);
            return true;
        }

        /// <summary>
        /// The range spans only the qualified name. Comments are attached before the directive is
        /// added to compilationUnit.UsingDirectives.
        /// </summary>
        protected virtual bool MatchImportsNamespaceClause()
        {
            int startOffset = Token.StartOffset;
            QualifiedIdentifier namespaceName;
            if (!MatchQualifiedIdentifier(out namespaceName))
                return false;
            UsingDirective usingDirective = new UsingDirective(new TextRange(startOffset, Token.EndOffset));
            AttachComments(usingDirective.Comments, false);
            usingDirective.NamespaceName = namespaceName;
            compilationUnit.UsingDirectives.Directives.Add(usingDirective);
            return true;
        }

        /// <summary>
        /// Returns false when token 129 does not match. BlockStartOffset is the same as
        /// StartOffset, the start of token 129. If the name fails to parse, the rest of the
        /// statement is skipped and no node is pushed.
        /// </summary>
        protected virtual bool MatchNamespaceDeclaration()
        {
            NamespaceDeclaration namespaceDeclaration = new NamespaceDeclaration();
            if (Match(129))
            {
                namespaceDeclaration.StartOffset = Token.StartOffset;
                namespaceDeclaration.BlockStartOffset = namespaceDeclaration.StartOffset;
                QualifiedIdentifier name;
                if (!MatchQualifiedIdentifier(out name))
                {
                    SkipStatementEnd();
                    return false;
                }
                else
                {
                    namespaceDeclaration.Name = name;
                    // The node is pushed before members are parsed and popped right after, so
                    // nested declarations are parsed while it sits on the node stack. The push and
                    // pop must stay paired.
                    PushNode(129, namespaceDeclaration);
                    GetDocumentationComments();
                    MatchStatementTerminator();
                    while (IsInMultiMatchSet(6, LookAheadToken))
                    {
                        // A failed member only triggers an optional skip to the statement end. The
                        // loop goes on while the lookahead stays in set 6, so one bad member does
                        // not end the namespace.
                        if (!MatchNamespaceMemberDeclaration())
                            SkipStatementEndOptional(false);
                    }
                    PopNode();
                    int nsType = 129;
                    // Skips to the end of the block of kind 129. The end offset of the token
                    // reached there becomes both BlockEndOffset and EndOffset.
                    SkipToEndOfBlock(nsType);
                    namespaceDeclaration.BlockEndOffset = Token.EndOffset;
                    namespaceDeclaration.EndOffset = Token.EndOffset;
                    GetDocumentationComments();
                    AttachComments(namespaceDeclaration.Comments, false);
                    MatchStatementTerminator();
                    return true;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// The lookahead decides the form: 207 or 5 is an empty line and only a terminator is
        /// matched, 129 is a nested namespace, and set 7 starts a type declaration. Anything else
        /// returns false.
        /// </summary>
        protected virtual bool MatchNamespaceMemberDeclaration()
        {
            if (TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5))
                MatchStatementTerminator();
            else if (TokenIs(LookAheadToken, 129))
            {
                if (!MatchNamespaceDeclaration())
                    return false;
            }
            else if (IsInMultiMatchSet(7, LookAheadToken))
            {
                // Attributes are collected into a local list that is passed on to the type
                // declaration rather than stored on compilationUnit.
                AstNodeList list = new AstNodeList(null);
                Modifiers memberModifiers = Modifiers.None;
                if (TokenIs(LookAheadToken, 220))
                {
                    this.MatchAttributes(list);
                }
                // The offset is read after the attributes are matched, so the type's start offset
                // is the first modifier or keyword token and excludes its attributes.
                int offset = LookAheadToken.StartOffset;
                // Modifiers are parsed only when the lookahead is in set 0; otherwise they stay
                // Modifiers.None.
                if (IsInMultiMatchSet(0, LookAheadToken) && !MatchModifiers(out memberModifiers))
                    return false;
                if (!MatchTypeDeclaration(offset, list, memberModifiers))
                    return false;
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Token 124 goes to MatchModuleDeclaration and set 8 goes to MatchNonModuleDeclaration.
        /// The start offset, attributes and modifiers are passed on unchanged.
        /// </summary>
        protected virtual bool MatchTypeDeclaration(int startOffset, AstNodeList attributes, Modifiers modifiers)
        {
            if (TokenIs(LookAheadToken, 124))
            {
                if (!MatchModuleDeclaration(startOffset, attributes, modifiers))
                    return false;
            }
            else if (IsInMultiMatchSet(8, LookAheadToken))
            {
                if (!MatchNonModuleDeclaration(startOffset, attributes, modifiers))
                    return false;
            }
            else
                return false;
            return true;
        }

        /// <summary>
        /// Tokens 87, 77, 59, 172 and 111 each go to their own declaration method. Any other token
        /// returns false.
        /// </summary>
        protected virtual bool MatchNonModuleDeclaration(int startOffset, AstNodeList attributes, Modifiers modifiers)
        {
            if (TokenIs(LookAheadToken, 87))
            {
                if (!MatchEnumDeclaration(startOffset, attributes, modifiers))
                    return false;
            }
            else
            {
                if (TokenIs(LookAheadToken, 77))
                {
                    if (!MatchDelegateDeclaration(startOffset, attributes, modifiers))
                        return false;
                }
                else if (TokenIs(LookAheadToken, 59))
                {
                    if (!MatchClassDeclaration(startOffset, attributes, modifiers))
                        return false;
                }
                else if (TokenIs(LookAheadToken, 172))
                {
                    if (!MatchStructureDeclaration(startOffset, attributes, modifiers))
                        return false;
                }
                else if (TokenIs(LookAheadToken, 111))
                {
                    if (!MatchInterfaceDeclaration(startOffset, attributes, modifiers))
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// First matches the non-array name, then keeps matching array modifiers while one is
        /// ahead. Each matched modifier assigns its ranks to typeName.ArrayRanks.
        /// </summary>
        protected virtual bool MatchTypeName(out TypeReference typeName, bool matchPointerSuffix)
        {
            if (!MatchNonArrayTypeName(out typeName, matchPointerSuffix))
                return false;
            else
            {
                int[] arrayRanks;
                while (IsArrayTypeModifierAhead())
                {
                    if (!MatchArrayTypeModifier(out arrayRanks))
                        return false;
                    else
                        typeName.ArrayRanks = arrayRanks;
                }
                return true;
            }
        }

        protected virtual bool MatchNonArrayTypeName(out TypeReference typeName, bool matchPointerSuffix)
        {
            // typeName starts as null, so a false return before a reference is built leaves it
            // null for the caller.
            typeName = null;
            if (IsInMultiMatchSet(9, LookAheadToken))
            {
                QualifiedIdentifier name;
                AstNodeList typeArguments = null;
                if (!MatchQualifiedIdentifier(out name))
                    return false;
                else
                {
                    // The generic part is entered only when token 199 is directly followed by
                    // token 138. A type argument list is parsed when the lookahead is in set 3.
                    // Otherwise the placeholder form is accepted only if matchPointerSuffix is
                    // true and the next token is 200 or 205.
                    if (IsTokenPairAhead(199, 138))
                    {
                        if (!Match(199))
                            return false;
                        if (!Match(138))
                            return false;
                        if (IsInMultiMatchSet(3, LookAheadToken))
                        {
                            if (!MatchTypeArgumentList(out typeArguments))
                                return false;
                        }
                        else
                        {
                            if (!matchPointerSuffix)
                                return false;
                            if (!TokenIs(LookAheadToken, 200) && !TokenIs(LookAheadToken, 205))
                                return false;
                            // Each slot gets a TypeReference with no name and a Deleted range: one
                            // for the first slot, plus one for each token 205. For example, a
                            // single 205 before 200 gives two placeholder arguments.
                            typeArguments = new AstNodeList(null);
                            typeArguments.Add(new TypeReference((string)null, TextRange.Deleted));
                            while (TokenIs(LookAheadToken, 205))
                            {
                                if (Match(205))
                                    typeArguments.Add(new TypeReference((string)null, TextRange.Deleted));
                            }
                        }
                        if (!Match(200))
                            return false;
                    }
                    // The reference takes its text and range from the qualified name, so the range
                    // does not cover the generic argument part. The arguments are then appended in
                    // order.
                    typeName = new TypeReference(name.Text, name.TextRange);
                    if (typeArguments != null)
                        typeName.GenericTypeArguments.AddRange(typeArguments.ToArray());
                }
            }
            else if (IsInMultiMatchSet(10, LookAheadToken))
            {
                if (!MatchBuiltInTypeName(out typeName))
                    return false;
            }
            else
                return false;
            // A trailing token 210 wraps the parsed type in a new reference with an empty name.
            // That reference has the inner type as its only generic argument and runs from the
            // inner type's start to the end of token 210. For example, an inner type at offsets 10
            // to 15 followed by token 210 ending at 16 gives an outer range of 10 to 16.
            if (TokenIs(LookAheadToken, 210))
            {
                if (!Match(210))
                    return false;
                TypeReference ptrInner = typeName;
                typeName = new TypeReference("", new TextRange(ptrInner.StartOffset, Token.EndOffset));
                typeName.GenericTypeArguments.Add(ptrInner);
            }
            return true;
        }
    }
}
