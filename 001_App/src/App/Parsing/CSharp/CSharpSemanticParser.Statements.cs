/*
 * Turns the token stream from the lexical parser into .NET AST nodes for C# statements and for a
 * whole compilation unit, by recursive descent. Each Match method looks at base.LookAheadToken,
 * consumes tokens through base.Match or AdvanceToNext, and hands its node back through an out
 * parameter or adds it to a node passed in. Start offsets are taken from the lookahead token
 * before anything is consumed, and end offsets from base.Token, the last token consumed.
 * MatchCompilationUnit is the entry point: it resets the shared tokenIndex and nodeStack state,
 * then reaches blocks, statements and declarations through the namespace member matchers. Error
 * recovery reports a syntax error and skips tokens, so a partly built tree can still come back.
 */
namespace App.Parsing.CSharp {
    using System.Collections;
    using System.Diagnostics;
    using QuaneniaSoftware.SyntaxEditor;
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
    using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
    
    /// <summary>
    /// Represents a C# language parser.
    /// </summary>
    internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {
        
        /// <summary>
        /// Matches a block AST node.
        /// </summary>
        /// <param name="statement">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchBlock(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
            // The block node is created before the opening token is checked, so callers get a
            // non-null node even when false is returned.
            statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement();
            statement.StartOffset = base.LookAheadToken.StartOffset;
            
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement matchedStatement;
            // Records the token index before the opening token is consumed; the loop below
            // compares against it to decide when a closing token ends the block.
            int matchOpenBracketStatementsCount = tokenIndex;
            if (!base.Match(122)) {
                return false;
            }
            bool _skipError = false;
            // Each pass either skips one unrecognised token or matches a run of statements, and
            // the loop stops at the end of input or at the break below.
            while (!base.IsAtEnd) {
                if (base.TokenIs(base.LookAheadToken, 123)) {
                    // Leaves the loop only when tokenIndex is exactly one past the value recorded
                    // before the opening token; any other closing token falls through to the
                    // checks below.
                    if (tokenIndex == (matchOpenBracketStatementsCount + 1)) {
                        break;
                    }
                }
                // Tests the statement-start conditions with multi-match set 15, while the inner
                // loop below uses set 16, so the two checks are not interchangeable.
                if (!base.TokenIs(base.LookAheadToken, 21)
                    && !base.IsInMultiMatchSet(15, base.LookAheadToken)
                    && !this.IsLambdaExpressionStart()
                    && !this.IsQueryExpressionStart()
                    && !this.IsDefaultValueExpressionStart()) {
                    // Only the first token of a run of unrecognised tokens produces an error;
                    // later ones are skipped silently until a statement start resets the flag.
                    if (!_skipError) {
                        this.ReportSyntaxError(StringDecoder.ep(""));
                        _skipError = true;
                    }
                    this.AdvanceToNext();
                    continue;
                }
                _skipError = false;
                while (base.TokenIs(base.LookAheadToken, 21)
                    || base.IsInMultiMatchSet(16, base.LookAheadToken)
                    || this.IsLambdaExpressionStart()
                    || this.IsQueryExpressionStart()
                    || this.IsDefaultValueExpressionStart()) {
                    // A statement that fails to match is not added; the parser moves past the
                    // current token unless it is the closing token 123, which the outer loop
                    // handles.
                    if (this.MatchStatement(out matchedStatement)) {
                        ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement)(statement)).Statements.Add(matchedStatement);
                    }
                    else if (!base.TokenIs(base.LookAheadToken, 123)) {
                        this.AdvanceToNext();
                    }
                }
            }
            // Comments are attached before the closing token is consumed, so they end up on this
            // block rather than on the enclosing node.
            this.AttachComments(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement)(statement)).Comments, false);
            // The result of this match is ignored, so the method still returns true and sets an
            // end offset when the closing token is absent.
            base.Match(123);
            // Set the end offset
            statement.EndOffset = base.Token.EndOffset;
            return true;
        }
        
        /// <summary>
        /// Matches a labeled AST node.
        /// </summary>
        /// <param name="statement">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchLabeledStatement(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
            statement = null;
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier qualifiedIdentifier;
            int startOffset = base.LookAheadToken.StartOffset;
            // The label name must be followed by token 130 and then a statement; failure at any of
            // the three steps returns false with no partial node.
            if (!this.MatchIdentifier(out qualifiedIdentifier)) {
                return false;
            }
            if (!base.Match(130)) {
                return false;
            }
            if (!this.MatchStatement(out statement)) {
                return false;
            }
            // Build the statement
            statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LabeledStatement(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(qualifiedIdentifier.Text, qualifiedIdentifier.TextRange), statement, new TextRange(startOffset, base.Token.EndOffset));
            return true;
        }
        
        /// <summary>
        /// Matches a local variable declaration AST node.
        /// </summary>
        /// <param name="statement">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchLocalVariableDeclaration(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference = null;
            statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration();
            statement.StartOffset = base.LookAheadToken.StartOffset;
            // Token 34 is skipped without building a type, so typeReference stays null and the
            // declarator infers the type from its initializer.
            if (base.TokenIs(base.LookAheadToken, 34)) {
                this.AdvanceToNext();
            }
            else if (!this.MatchType(out typeReference)) {
                return false;
            }
            // On failure of the first declarator, an end offset is still set so the partial
            // declaration has a usable range.
            if (!this.MatchLocalVariableDeclarator(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration)(statement)), ref typeReference)) {
                statement.EndOffset = base.Token.EndOffset;
                return false;
            }
            // Token 129 separates further declarators, and each one is added to the same
            // declaration and shares its typeReference.
            while (base.TokenIs(base.LookAheadToken, 129)) {
                if (!base.Match(129)) {
                    return false;
                }
                if (!this.MatchLocalVariableDeclarator(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration)(statement)), ref typeReference)) {
                    return false;
                }
            }
            statement.EndOffset = base.Token.EndOffset;
            return true;
        }
        
        /// <summary>
        /// Matches a local variable declarator AST node.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="typeReference">A reference to a implicitly-typed local variable declaration type reference.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchLocalVariableDeclarator(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration statement, ref QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference) {
            // Match the name
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
            // Captured before the identifier is consumed, so the declarator's range starts at its
            // name.
            int startOffset = base.LookAheadToken.StartOffset;
            bool isValid = true;
            if (!this.MatchIdentifier(out name)) {
                return false;
            }
            
            // Match an initializer
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer = null;
            // The initializer is optional; without token 143 it stays null and the declarator is
            // recorded with no initializer.
            if (base.TokenIs(base.LookAheadToken, 143)) {
                if (!base.Match(143)) {
                        return false;
                }
                // A failed initializer is still kept when it came back non-null: the declarator is
                // added but the method returns false through isValid, so callers see the error and
                // keep the partial tree.
                if (!this.MatchVariableInitializer(out initializer)) {
                    isValid = false;
                    if (initializer == null) {
                        return false;
                    }
                }
            }
            
            // Determine if the typeReference was implicitly typed (i.e. null)
            bool isImplicitlyTyped = false;
            // Because typeReference is passed by ref, the type inferred here for the first
            // declarator is written back and reused by every later declarator of the same
            // declaration. For two declarators after token 34, only the first reaches this branch
            // and is marked implicitly typed.
            if (typeReference == null) {
                isImplicitlyTyped = true;
                // A null result means no type could be derived from the initializer, and the
                // declarator is dropped.
                typeReference = this.GetTypeReferenceOrReport(initializer, false);
                if (typeReference == null) {
                    return false;
                }
            }
            
            // Add the variable declarator
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator declarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator(typeReference, name, false, true);
            // The third constructor argument is false here and true in the constant declarator,
            // the only difference between the two declarator kinds built in this file.
            declarator.IsImplicitlyTyped = isImplicitlyTyped;
            declarator.Initializer = initializer;
            declarator.StartOffset = startOffset;
            // The end offset is the last consumed token, which covers the initializer when one was
            // matched.
            declarator.EndOffset = base.Token.EndOffset;
            statement.Variables.Add(declarator);
            return isValid;
        }
        
        /// <summary>
        /// Matches a local constant declaration AST node.
        /// </summary>
        /// <param name="statement">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchLocalConstantDeclaration(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
            // The declaration node is reused for constants and flagged with the Const modifier, so
            // consumers tell the two apart by Modifiers rather than by node type.
            statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration();
            ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration)(statement)).Modifiers = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Const;
            statement.StartOffset = base.LookAheadToken.StartOffset;
            // Token 49 must come first, and an explicit type is then required; there is no
            // inferred-type path as in the variable declaration.
            if (!base.Match(49)) {
                return false;
            }
            
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference;
            if (!this.MatchType(out typeReference)) {
                return false;
            }
            if (!this.MatchLocalConstantDeclarator(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration)(statement)), typeReference)) {
                return false;
            }
            // Further declarators separated by token 129 share the one explicit typeReference,
            // which is passed by value here.
            while (base.TokenIs(base.LookAheadToken, 129)) {
                if (!base.Match(129)) {
                    return false;
                }
                if (!this.MatchLocalConstantDeclarator(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration)(statement)), typeReference)) {
                    return false;
                }
            }
            statement.EndOffset = base.Token.EndOffset;
            return true;
        }
        
        /// <summary>
        /// Matches a local constant declarator AST node.
        /// </summary>
        protected virtual bool MatchLocalConstantDeclarator(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LocalVariableDeclaration statement, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference) {
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
            int startOffset = base.LookAheadToken.StartOffset;
            if (!this.MatchIdentifier(out name)) {
                return false;
            }
            
            // Match an initializer
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer = null;
            // The initializer is optional, and unlike the variable declarator any failure in the
            // expression discards the declarator entirely.
            if (base.TokenIs(base.LookAheadToken, 143)) {
                if (!base.Match(143)) {
                        return false;
                }
                if (!this.MatchExpression(out initializer)) {
                    return false;
                }
            }
            
            // Add the constant declarator
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator declarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator(typeReference, name, true, true);
            declarator.Initializer = initializer;
            declarator.StartOffset = startOffset;
            declarator.EndOffset = base.Token.EndOffset;
            statement.Variables.Add(declarator);
            return true;
        }
        
        /// <summary>
        /// Matches a statement expression AST node.
        /// </summary>
        /// <param name="statement">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchStatementExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
            statement = null;
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
            // The success flag and the node are separate: a partly matched expression that comes
            // back non-null is still wrapped, so callers may receive a statement together with
            // false.
            bool success = this.MatchExpression(out expression);
            if (expression != null) {
                statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.StatementExpression(expression);
            }
            return success;
        }
        
        /// <summary>
        /// Matches a switch section AST node.
        /// </summary>
        /// <param name="switchSection">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchSwitchSection(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SwitchSection switchSection) {
            switchSection = null;
            // The section is created up front and returned through the out parameter even when a
            // later step fails.
            switchSection = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SwitchSection();
            switchSection.StartOffset = base.LookAheadToken.StartOffset;
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement;
            // Reads any number of labels in a row; tokens 44 and 52 each begin one label, and
            // every label must end with token 130.
            while ((base.TokenIs(base.LookAheadToken, 52))
                || (base.TokenIs(base.LookAheadToken, 44))) {
                int labelStartOffset = base.LookAheadToken.StartOffset;
                // Stays null for a token 52 label, so a null expression is how a SwitchLabel of
                // that kind is recognised.
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression = null;
                if (base.TokenIs(base.LookAheadToken, 44)) {
                    // Match the keyword
                    if (!base.Match(44)) {
                        return false;
                    }
                    
                    // Match the expression
                    if (!this.MatchExpression(out expression)) {
                        return false;
                    }
                }
                else if (base.TokenIs(base.LookAheadToken, 52)) {
                    // Match the keyword
                    if (!base.Match(52)) {
                        return false;
                    }
                }
                else {
                    return false;
                }
                
                // Match ':'
                if (!base.Match(130)) {
                    return false;
                }
                
                // Add the switch label
                switchSection.Labels.Add(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SwitchLabel(expression, new TextRange(labelStartOffset, base.Token.EndOffset)));
            }
            // Statements are read until the lookahead can no longer start one, which is how the
            // section ends at the next label or closing token; a single failed statement aborts
            // the whole section.
            while (base.TokenIs(base.LookAheadToken, 21)
                || base.IsInMultiMatchSet(16, base.LookAheadToken)
                || this.IsLambdaExpressionStart()
                || this.IsQueryExpressionStart()
                || this.IsDefaultValueExpressionStart()) {
                if (!this.MatchStatement(out statement)) {
                    return false;
                }
                switchSection.Statements.Add(statement);
            }
            // The end offset is fixed before comments are attached, so attached comments do not
            // widen the section's range.
            switchSection.EndOffset = base.Token.EndOffset;
            
            // Match Comments
            this.AttachComments(switchSection.Comments, false);
            return true;
        }
        
        /// <summary>
        /// Matches a catch clause AST node.
        /// </summary>
        /// <param name="catchClause">The matched syntax element.</param>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchCatchClause(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CatchClause catchClause) {
            catchClause = null;
            // Taken before token 45 is consumed so the clause's range includes the keyword.
            int startOffset = base.LookAheadToken.StartOffset;
            // Match the keyword
            if (!base.Match(45)) {
                return false;
            }
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator exceptionVariable = null;
            // The part between tokens 126 and 127 is optional; without it exceptionVariable stays
            // null.
            if (base.TokenIs(base.LookAheadToken, 126)) {
                if (!base.Match(126)) {
                    return false;
                }
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference exceptionType = null;
                QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier exceptionVariableQualifiedIdentifier = null;
                {
                    int _startOffset = base.LookAheadToken.StartOffset;
                    if (!this.MatchType(out exceptionType)) {
                        return false;
                    }
                    // The variable name is optional, so a declarator can be built with a type and
                    // a null name.
                    if (base.IsInMultiMatchSet(17, base.LookAheadToken)) {
                        if (!this.MatchIdentifier(out exceptionVariableQualifiedIdentifier)) {
                            return false;
                        }
                    }
                    // The declarator's range runs from the start of the type to the last consumed
                    // token, covering the name when present.
                    exceptionVariable = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator(exceptionType, exceptionVariableQualifiedIdentifier, false, true);
                    exceptionVariable.TextRange = new TextRange(_startOffset, base.Token.EndOffset);
                }
                if (!base.Match(127)) {
                    return false;
                }
            }
            
            // Match the block
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement body;
            // A catch clause needs a body; MatchBlock always produces a BlockStatement, so the
            // cast below holds whenever this call succeeds.
            if (!this.MatchBlock(out body)) {
                return false;
            }
            QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CatchClause result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CatchClause(exceptionVariable, ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement)(body)), new TextRange(startOffset, base.Token.EndOffset));
            catchClause = result;
            return true;
        }
        
        /// <summary>
        /// Matches a compilation unit AST node.
        /// </summary>
        /// <returns>
        ///     <see langword="true"/> if the syntax element was matched; otherwise <see langword="false"/>.
        /// </returns>
        protected virtual bool MatchCompilationUnit() {
            // Resets the shared parser state so one instance can parse again from token zero with
            // a fresh node stack.
            this.nodeStack = new System.Collections.Stack();
            this.tokenIndex = 0;
            
            this.compilationUnit = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CompilationUnit();
            this.compilationUnit.SourceLanguage = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DotNetLanguage.CSharp;
            this.compilationUnit.StartOffset = base.LookAheadToken.StartOffset;
            // Process extern alias directives
            while (base.TokenIs(base.LookAheadToken, 60)) {
                if (!this.MatchExternAliasDirective()) {
                    while (!base.IsAtEnd) {
                        if ((base.TokenIs(base.LookAheadToken, 60))
                            || (base.TokenIs(base.LookAheadToken, 114))
                            || this.IsGlobalAttributeSectionStart()
                            || base.IsInMultiMatchSet(18, base.LookAheadToken)) {
                            break;
                        }
                        this.AdvanceToNext();
                    }
                }
            }
            // Using directives are recovered the same way, except that token 60 no longer stops
            // the skip.
            while (base.TokenIs(base.LookAheadToken, 114)) {
                if (!this.MatchUsingDirective(compilationUnit)) {
                    while (!base.IsAtEnd) {
                        if ((base.TokenIs(base.LookAheadToken, 114))
                            || this.IsGlobalAttributeSectionStart()
                            || base.IsInMultiMatchSet(18, base.LookAheadToken)) {
                            break;
                        }
                        this.AdvanceToNext();
                    }
                }
            }
            // Comments gathered so far are attached to the unit before global attributes are read.
            this.AttachComments(compilationUnit.Comments, false);
            // A failed global attribute section aborts the whole parse with false, with no
            // recovery.
            while (this.IsGlobalAttributeSectionStart()) {
                if (!this.MatchGlobalAttributeSection()) {
                    return false;
                }
            }
            bool _skipError = false;
            while (!base.IsAtEnd) {
                // Tokens 60 or 114 met after declarations are out of place: an error is reported
                // at that token's range, then tokens are skipped up to token 132 and one more
                // token is consumed.
                if (base.TokenIs(base.LookAheadToken, 60)) {
                    this.ReportSyntaxError(base.LookAheadToken.TextRange, StringDecoder.ep(""));
                    base.AdvanceToNext(132);
                    AdvanceToNext();
                    continue;
                }
                if (base.TokenIs(base.LookAheadToken, 114)) {
                    this.ReportSyntaxError(base.LookAheadToken.TextRange, StringDecoder.ep(""));
                    base.AdvanceToNext(132);
                    AdvanceToNext();
                    continue;
                }
                // Member declarations are matched while the lookahead is in set 19, and any failed
                // member aborts the parse; reaching this branch also resets the one-error-per-run
                // flag.
                if (base.IsInMultiMatchSet(18, base.LookAheadToken)) {
                    _skipError = false;
                    while (base.IsInMultiMatchSet(19, base.LookAheadToken)) {
                        if (!this.MatchNamespaceMemberDeclaration()) {
                            return false;
                        }
                    }
                    continue;
                }
                // Any other token is skipped; only the first of a consecutive run is reported, as
                // in MatchBlock.
                if (!_skipError) {
                    this.ReportSyntaxError(StringDecoder.ep(""));
                    _skipError = true;
                }
                this.AdvanceToNext();
            }
            // Taken from the lookahead token rather than the last consumed one, since the loop
            // above stops only at the end of input.
            this.compilationUnit.EndOffset = base.LookAheadToken.EndOffset;
            
            // The node stack is dropped once parsing is done, and the next call to this method
            // recreates it.
            this.nodeStack = null;
            
            // Match any left over comments
            this.AttachComments(compilationUnit.Comments, false);
            
            // The extra comment and region ranges exist only on CSharpLexicalParser; with any
            // other lexical parser these unit properties are not set.
            CSharpLexicalParser concreteLexicalParser = (base.LexicalParser as CSharpLexicalParser);
            if (concreteLexicalParser != null) {
                this.compilationUnit.DocumentationCommentTextRanges = ((CSharpLexicalParser)(base.LexicalParser)).DocumentationCommentTextRanges;
                compilationUnit.MultiLineCommentTextRanges = ((CSharpLexicalParser)(base.LexicalParser)).MultiLineCommentTextRanges;
                compilationUnit.RegionTextRanges = ((CSharpLexicalParser)(base.LexicalParser)).RegionTextRanges;
            }
            return true;
        }
    }
}
