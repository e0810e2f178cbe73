/*
 * Parses type-level constructs into AST nodes: built-in and integral type keywords, lists of
 * implemented types, and enumeration, class and structure declarations. Each Match method peeks at
 * the lookahead token, consumes tokens through Match, and reports success by its bool result while
 * handing back nodes through out parameters. The declaration methods build their node from the
 * caller's start offset, attributes and modifiers, then read their header clauses. They push the
 * node with PushNode while the body loop runs the member matchers, then pop it, skip to the end of
 * the block and take end offsets from the current token. Class and structure bodies share
 * MatchStructureMemberDeclaration, while enumeration bodies use MatchEnumMemberDeclaration.
 */
using System.Collections.Generic;

namespace App.DotNetParsing
{
    internal partial class VisualBasicSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
    {
        ///<summary>
        ///Matches built-in type names.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///<para>When this method returns true, it returns a valid value for [<paramref name="typeReference"/>], and it indicates the parser matched a valid syntax structure.</para>
        ///</remarks>
        protected virtual bool MatchBuiltInTypeName(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference)
        {
            // Assigned first so the out parameter is set on every false return; when the lookahead
            // matches none of the branches below, nothing is consumed and the method returns false
            // with this still null.
            typeReference = null;
            {
                // Match 137
                if (this.TokenIs(this.LookAheadToken, 137))
                {
                    // Match 137
                    if (this.Match(137))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.IsInMultiMatchSet(11, this.LookAheadToken))
                {
                    // A lookahead in multi-match set 11 is handed to MatchIntegralTypeName, which
                    // sets typeReference itself; this test comes after token 137 and before the
                    // remaining single tokens, so the first test that passes decides the branch.
                    if (MatchIntegralTypeName(out typeReference))
                    {
                    }
                    else
                        return false;
                }
                else
                {
                    // Match 167
                    if (this.TokenIs(this.LookAheadToken, 167))
                    {
                        // Match 167
                        if (this.Match(167))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 81))
                    {
                        // Match 81
                        if (this.Match(81))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 74))
                    {
                        // Match 74
                        if (this.Match(74))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 44))
                    {
                        // Match 44
                        if (this.Match(44))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 73))
                    {
                        // Match 73
                        if (this.Match(73))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 57))
                    {
                        // Match 57
                        if (this.Match(57))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        if (this.TokenIs(this.LookAheadToken, 171))
                    {
                        // Match 171
                        if (this.Match(171))
                            typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            // Reached only after one branch consumed its token and built a TypeReference over the
            // text range of this.Token, the token just matched.
            return true;
        }

        ///<summary>
        ///Matches the implements clause of a type definition descendant.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///<para>When this method returns true, it returns a valid value for [<paramref name="baseTypes"/>], and it indicates the parser matched a valid syntax structure.</para>
        ///</remarks>
        protected virtual bool MatchTypeImplementsClause(out QuaneniaSoftware.SyntaxEditor.AstNodeList baseTypes)
        {
            // Null on the false path; on success it holds the list built by MatchImplements.
            baseTypes = null;
            // Token 106 is matched directly rather than peeked, so the class and structure loops
            // below test it with TokenIs before calling this method.
            if (this.Match(106))
            {
                // A failed list aborts the clause; baseTypes may then hold a partly filled list,
                // because MatchImplements creates it before matching anything.
                if (!(this.MatchImplements(out baseTypes)))
                    return false;
                // The terminator's result is ignored, so the clause succeeds whether or not a
                // statement terminator follows the list.
                this.MatchStatementTerminator();
            }
            else
                return false;
            return true;
        }

        ///<summary>
        ///Matches a base type of a type definition descendant.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///<para>When this method returns true, it returns a valid value for [<paramref name="baseTypes"/>], and it indicates the parser matched a valid syntax structure.</para>
        ///</remarks>
        protected virtual bool MatchImplements(out QuaneniaSoftware.SyntaxEditor.AstNodeList baseTypes)
        {
            // Created before any matching, so the list is never null on return, even when the
            // first type name fails and false is returned.
            baseTypes = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference type;
            // At least one type name is required. For example, three names separated by two 205
            // tokens give one add here and two loop passes, leaving three entries in source order.
            if (this.MatchNonArrayTypeName(out type, false))
                baseTypes.Add(type);
            else
                return false;
            // Every token 205 in lookahead must be followed by another type name; a 205 with no
            // name after it fails the whole list instead of ending it early.
            while (this.TokenIs(this.LookAheadToken, 205))
            {
                if (this.Match(205))
                {
                    if (this.MatchNonArrayTypeName(out type, false))
                        baseTypes.Add(type);
                    else
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        ///<summary>
        ///Matches integral type names.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///<para>When this method returns true, it returns a valid value for [<paramref name="typeReference"/>], and it indicates the parser matched a valid syntax structure.</para>
        ///</remarks>
        protected virtual bool MatchIntegralTypeName(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference)
        {
            // Same shape as MatchBuiltInTypeName: peek tokens 46, 161, 185, 166, 182, 110, 183 and
            // 119 in that order, consume the first that matches and wrap this.Token's text range
            // in a TypeReference; nothing is consumed when none matches.
            typeReference = null;
            {
                // Match 46
                if (this.TokenIs(this.LookAheadToken, 46))
                {
                    // Match 46
                    if (this.Match(46))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 161))
                {
                    // Match 161
                    if (this.Match(161))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 185))
                {
                    // Match 185
                    if (this.Match(185))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 166))
                {
                    // Match 166
                    if (this.Match(166))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 182))
                {
                    // Match 182
                    if (this.Match(182))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 110))
                {
                    // Match 110
                    if (this.Match(110))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 183))
                {
                    // Match 183
                    if (this.Match(183))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    if (this.TokenIs(this.LookAheadToken, 119))
                {
                    // Match 119
                    if (this.Match(119))
                        typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference("", this.Token.TextRange);
                    else
                        return false;
                }
                else
                    return false;
            }
            return true;
        }

        ///<summary>
        ///Matches an enumeration declaration.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///</remarks>
        protected virtual bool MatchEnumDeclaration(int startOffset, QuaneniaSoftware.SyntaxEditor.AstNodeList attributeSections, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers)
        {
            // Token 87 must come first; the startOffset supplied by the caller is used unchanged
            // for both StartOffset and BlockStartOffset.
            if (this.Match(87))
            {
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
                if (this.MatchIdentifier(out name))
                {
                    // A declaration with no access modifier gets Public added: Modifiers.None
                    // becomes Modifiers.Public, an explicit access modifier is left as written,
                    // and other flags survive the bitwise OR.
                    if (!(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers)))
                        modifiers = ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)(modifiers) | (int)(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Public)));
                    QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration enumerationDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration(modifiers, name);
                    // Documentation comments are collected right after the name, before the
                    // optional base type and the body are parsed.
                    enumerationDeclaration.Documentation = this.GetDocumentationComments();
                    enumerationDeclaration.StartOffset = startOffset;
                    enumerationDeclaration.BlockStartOffset = startOffset;
                    // attributeSections is dereferenced here, so callers must pass a list, even an
                    // empty one.
                    enumerationDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                    // Match 43
                    if (this.TokenIs(this.LookAheadToken, 43))
                    {
                        // Optional clause started by token 43: the single type name after it
                        // becomes the enumeration's only base type, and a missing name fails the
                        // whole declaration.
                        if (!(this.Match(43)))
                            return false;
                        if (this.MatchNonArrayTypeName(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference type, false))
                            enumerationDeclaration.BaseTypes.Add(type);
                        else
                            return false;
                    }
                    // The terminator result is ignored, so the body loop starts whether or not one
                    // was found.
                    this.MatchStatementTerminator();
                    // Pushed under token 87 before the member loop; the loop ends on
                    // IsEndOfBlockAhead for the same token, and the PopNode below pairs with this
                    // push.
                    this.PushNode(87, enumerationDeclaration);
                    // Set after the first unrecognized statement and cleared by each valid member,
                    // so a run of bad statements yields one syntax error: for bad, bad, member,
                    // bad, errors are reported at the first and fourth only.
                    bool isReadOnly = false;
                    // The loop also stops at end of input, so a body with no block end still
                    // reaches PopNode.
                    while ((!this.IsAtEnd))
                    {
                        if (this.IsEndOfBlockAhead(87))
                            break;
                        // Token 5 is passed over with SkipTrivia and the loop retests the
                        // lookahead without touching the error flag.
                        if (this.TokenIs(this.LookAheadToken, 5))
                        {
                            this.SkipTrivia();
                            continue;
                        }
                        // A lookahead in multi-match set 12 starts a member; its bool result is
                        // not checked, and the loop continues from wherever the member matcher
                        // stopped.
                        if (this.IsInMultiMatchSet(12, this.LookAheadToken))
                        {
                            isReadOnly = false;
                            this.MatchEnumMemberDeclaration();
                        }
                        else
                        {
                            if (!(isReadOnly))
                            {
                                this.ReportSyntaxError("");
                                isReadOnly = true;
                            }
                            // Each unrecognized statement is passed over with SkipStatementEnd
                            // before the loop retests the lookahead.
                            this.SkipStatementEnd();
                        }
                    }
                    // Popped before SkipToEndOfBlock, so the end-of-block tokens are consumed with
                    // the enumeration no longer pushed.
                    this.PopNode();
                    this.SkipToEndOfBlock(87);
                    // this.Token is read after SkipToEndOfBlock, so BlockEndOffset and EndOffset
                    // get the same value, the end of that token.
                    enumerationDeclaration.BlockEndOffset = this.Token.EndOffset;
                    enumerationDeclaration.EndOffset = this.Token.EndOffset;
                    // The returned documentation is discarded before trailing comments are
                    // attached to the node.
                    this.GetDocumentationComments();
                    this.AttachComments(enumerationDeclaration.Comments, false);
                    // Unlike the class and structure methods, no statement terminator is matched
                    // after the block here.
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        ///<summary>
        ///Matches an enumeration member declaration.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///</remarks>
        protected virtual bool MatchEnumMemberDeclaration()
        {
            // Created even when no attributes follow, so the AddRange below always receives a
            // list.
            QuaneniaSoftware.SyntaxEditor.AstNodeList attributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
            // Match 220
            if (this.TokenIs(this.LookAheadToken, 220))
                // Match 220
                this.MatchAttributes(attributeSections);
            // Taken after any attributes, so the member's StartOffset is the start of its
            // identifier, not of its attribute sections.
            int startOffset = this.LookAheadToken.StartOffset;
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
            if (this.MatchIdentifier(out name))
            {
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration memberDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration(name);
                memberDeclaration.Documentation = this.GetDocumentationComments();
                memberDeclaration.StartOffset = startOffset;
                memberDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                // The member is added before its initializer is parsed, so it stays in the tree
                // even if token 221 or the expression then fails and false is returned.
                this.AddNodeToTree(memberDeclaration);
                // Match 221
                if (this.TokenIs(this.LookAheadToken, 221))
                {
                    // Match 221
                    if (this.Match(221))
                    {
                    }
                    else
                        return false;
                    // The initializer is optional and introduced by token 221; once 221 is
                    // consumed, an expression is required.
                    if (this.MatchExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression))
                        memberDeclaration.Initializer = expression;
                    else
                        return false;
                }
                // Taken before the terminator is matched, so EndOffset ends at the last token of
                // the name or initializer.
                memberDeclaration.EndOffset = this.Token.EndOffset;
                // The terminator result is ignored, so a member still succeeds without one.
                this.MatchStatementTerminator();
            }
            else
                return false;
            return true;
        }

        ///<summary>
        ///Matches a class declaration.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///</remarks>
        protected virtual bool MatchClassDeclaration(int startOffset, QuaneniaSoftware.SyntaxEditor.AstNodeList attributeSections, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers)
        {
            // Token 59 opens the declaration and also identifies the block: PushNode,
            // IsEndOfBlockAhead and SkipToEndOfBlock below all use 59.
            if (this.Match(59))
            {
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
                if (this.MatchIdentifier(out name))
                {
                    // Same default as the enumeration method, written with |=: no access modifier
                    // means Public is added.
                    if (!(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers)))
                        modifiers |= QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Public;
                    QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration classDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassDeclaration(modifiers, name);
                    classDeclaration.Documentation = this.GetDocumentationComments();
                    classDeclaration.StartOffset = startOffset;
                    classDeclaration.BlockStartOffset = startOffset;
                    classDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                    // Both stay null unless their clauses are present; genericTypeArgs is passed
                    // to MarkGenericParameters below even when no type parameter list was matched.
                    QuaneniaSoftware.SyntaxEditor.AstNodeList genericTypeArgs = null;
                    QuaneniaSoftware.SyntaxEditor.AstNodeList baseTypes = null;
                    // Match 138
                    if (this.IsTokenPairAhead(199, 138))
                    {
                        // The type parameter list is tried only when tokens 199 and 138 are next
                        // in that order; a failure after that check fails the class.
                        if (!(this.MatchTypeParameterList(out genericTypeArgs)))
                            return false;
                    }
                    if (genericTypeArgs != null)
                        classDeclaration.GenericTypeArguments.AddRange(genericTypeArgs.ToArray());
                    // The header terminator is matched before the 109 and 106 clauses, each of
                    // which then matches its own terminator.
                    this.MatchStatementTerminator();
                    // Match 109
                    if (this.TokenIs(this.LookAheadToken, 109))
                    {
                        // Token 109 is peeked, then consumed, and only one base type is read from
                        // it. If the type name cannot be matched, the rest of the statement is
                        // skipped instead of failing the class, so the body is still parsed.
                        this.Match(109);
                        if (this.MatchNonArrayTypeName(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference, false))
                        {
                            // MarkGenericParameters receives the class's type parameter list
                            // together with each base type, here and for every implemented type
                            // below.
                            this.MarkGenericParameters(genericTypeArgs, typeReference, false);
                            classDeclaration.BaseTypes.Add(typeReference);
                        }
                        else
                            this.SkipStatementEnd();
                        this.MatchStatementTerminator();
                    }
                    // Match 106
                    while (this.TokenIs(this.LookAheadToken, 106))
                    {
                        // Each clause is its own statement started by token 106, so several
                        // clauses append to BaseTypes in order, after any type from the 109
                        // clause.
                        if (this.MatchTypeImplementsClause(out baseTypes))
                        {
                            // After a successful clause baseTypes is never null, since
                            // MatchImplements always creates the list; the check only guards the
                            // append.
                            if (baseTypes != null)
                            {
                                foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference type in baseTypes)
                                    this.MarkGenericParameters(genericTypeArgs, type, false);
                                classDeclaration.BaseTypes.AddRange(baseTypes.ToArray());
                            }
                        }
                        else
                            return false;
                    }
                    this.PushNode(59, classDeclaration);
                    // Same one-report-per-run error flag as in the enumeration body.
                    bool isReadOnly = false;
                    while ((!this.IsAtEnd))
                    {
                        if (this.IsEndOfBlockAhead(59))
                            break;
                        if (this.TokenIs(this.LookAheadToken, 5))
                        {
                            this.SkipTrivia();
                            continue;
                        }
                        // A member may begin with token 220 or with a token from multi-match set
                        // 13 or 14; anything else is an unrecognized statement.
                        if ((this.TokenIs(this.LookAheadToken, 220) || (this.IsInMultiMatchSet(13, this.LookAheadToken) || (this.IsInMultiMatchSet(14, this.LookAheadToken)))))
                        {
                            isReadOnly = false;
                            QuaneniaSoftware.SyntaxEditor.AstNodeList storedAttributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
                            // Match 220
                            if (this.TokenIs(this.LookAheadToken, 220))
                                // Match 220
                                this.MatchAttributes(storedAttributeSections);
                            // The startOffset parameter is reused for each member and taken after
                            // its attributes; the class's own start was already stored on the
                            // node.
                            startOffset = this.LookAheadToken.StartOffset;
                            // Reset for each member so modifiers from the class or an earlier
                            // member never carry over; a failed MatchModifiers fails the whole
                            // class.
                            modifiers = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.None;
                            if (this.IsInMultiMatchSet(0, this.LookAheadToken))
                            {
                                if (!(this.MatchModifiers(out modifiers)))
                                    return false;
                            }
                            // Members are matched with the class node as container; the bool
                            // result is not checked.
                            this.MatchStructureMemberDeclaration(classDeclaration, startOffset, storedAttributeSections, modifiers);
                        }
                        else
                        {
                            if (!(isReadOnly))
                            {
                                this.ReportSyntaxError("");
                                isReadOnly = true;
                            }
                            this.SkipStatementEnd();
                        }
                    }
                    this.PopNode();
                    this.SkipToEndOfBlock(59);
                    classDeclaration.BlockEndOffset = this.Token.EndOffset;
                    classDeclaration.EndOffset = this.Token.EndOffset;
                    this.GetDocumentationComments();
                    this.AttachComments(classDeclaration.Comments, false);
                    // Unlike the enumeration method, a statement terminator is matched after the
                    // block.
                    this.MatchStatementTerminator();
                }
                else
                    return false;
            }
            else
                return false;
            return true;
        }

        ///<summary>
        ///Matches a structure declaration.
        ///</summary>
        ///<remarks>
        ///This method contains the generated code for this language declaration.
        ///</remarks>
        protected virtual bool MatchStructureDeclaration(int startOffset, QuaneniaSoftware.SyntaxEditor.AstNodeList attributeSections, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers)
        {
            // Follows MatchClassDeclaration using token 172, except that there is no token-109
            // clause and implemented types are not passed to MarkGenericParameters.
            if (this.Match(172))
            {
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
                if (this.MatchIdentifier(out name))
                {
                    // No access modifier means Public is added, as in the enumeration and class
                    // methods.
                    if (!(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers)))
                        modifiers = ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)(modifiers) | (int)(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Public)));
                    QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.StructureDeclaration structureDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.StructureDeclaration(modifiers, name);
                    structureDeclaration.Documentation = this.GetDocumentationComments();
                    structureDeclaration.StartOffset = startOffset;
                    structureDeclaration.BlockStartOffset = startOffset;
                    structureDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                    QuaneniaSoftware.SyntaxEditor.AstNodeList genericTypeArgs = null;
                    QuaneniaSoftware.SyntaxEditor.AstNodeList baseTypes = null;
                    // Match 138
                    if (this.IsTokenPairAhead(199, 138))
                    {
                        // Tried only when tokens 199 and 138 are next in that order; a failure
                        // here fails the structure.
                        if (!(this.MatchTypeParameterList(out genericTypeArgs)))
                            return false;
                    }
                    if (genericTypeArgs != null)
                        structureDeclaration.GenericTypeArguments.AddRange(genericTypeArgs.ToArray());
                    // The header terminator is matched before any 106 clauses, which each match
                    // their own terminator.
                    this.MatchStatementTerminator();
                    // Match 106
                    while (this.TokenIs(this.LookAheadToken, 106))
                    {
                        // Each 106 clause appends its types to BaseTypes in source order; a failed
                        // clause fails the structure.
                        if (this.MatchTypeImplementsClause(out baseTypes))
                        {
                            if (baseTypes != null)
                                structureDeclaration.BaseTypes.AddRange(baseTypes.ToArray());
                        }
                        else
                            return false;
                    }
                    // Pushed under token 172 before the member loop, and popped after it ends on
                    // IsEndOfBlockAhead for the same token.
                    this.PushNode(172, structureDeclaration);
                    bool isReadOnly = false;
                    while ((!this.IsAtEnd))
                    {
                        if (this.IsEndOfBlockAhead(172))
                            break;
                        if (this.TokenIs(this.LookAheadToken, 5))
                        {
                            this.SkipTrivia();
                            continue;
                        }
                        // Same member test as the class body: token 220, or a token from
                        // multi-match set 13 or 14.
                        if ((this.TokenIs(this.LookAheadToken, 220) || (this.IsInMultiMatchSet(13, this.LookAheadToken) || (this.IsInMultiMatchSet(14, this.LookAheadToken)))))
                        {
                            isReadOnly = false;
                            QuaneniaSoftware.SyntaxEditor.AstNodeList storedAttributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
                            // Match 220
                            if (this.TokenIs(this.LookAheadToken, 220))
                                // Match 220
                                this.MatchAttributes(storedAttributeSections);
                            startOffset = this.LookAheadToken.StartOffset;
                            modifiers = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.None;
                            if (this.IsInMultiMatchSet(0, this.LookAheadToken))
                            {
                                if (!(this.MatchModifiers(out modifiers)))
                                    return false;
                            }
                            // Structures use the same member matcher as classes, with the
                            // structure node as container; the bool result is not checked.
                            this.MatchStructureMemberDeclaration(structureDeclaration, startOffset, storedAttributeSections, modifiers);
                        }
                        else
                        {
                            if (!(isReadOnly))
                            {
                                this.ReportSyntaxError("");
                                isReadOnly = true;
                            }
                            this.SkipStatementEnd();
                        }
                    }
                    this.PopNode();
                    // Reached after the loop stops at the block end or at end of input; the end
                    // offsets below come from the current token afterwards.
                    this.SkipToEndOfBlock(172);
                    structureDeclaration.BlockEndOffset = this.Token.EndOffset;
                    structureDeclaration.EndOffset = this.Token.EndOffset;
                    this.GetDocumentationComments();
                    this.AttachComments(structureDeclaration.Comments, false);
                    // A statement terminator is matched after the block, as in the class method.
                    this.MatchStatementTerminator();
                }
                else
                    return false;
            }
            else
                return false;
            return true;
        }
    }
}
