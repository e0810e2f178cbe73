/*
 * Parses one C# embedded statement from the token stream and builds the matching AST node, or
 * returns false when the lookahead fits no form or a required token is missing.
 * MatchEmbeddedStatement tests the lookahead token (sometimes the next two) to choose a form, then
 * consumes tokens with Match and delegates to MatchBlock, MatchExpression, MatchStatement,
 * MatchType, MatchIdentifier and the other Match helpers. Each node's range runs from its first
 * token's start offset to this.Token's end offset, where this.Token is the last token consumed.
 * Comments are attached to the node only after a successful parse.
 */
using System;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
using QuaneniaSoftware.SyntaxEditor.Resources;
#pragma warning disable 1591

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
	{
	  	/// <summary>
	  	/// Returns true only when a full statement was parsed. On some failures (if, while, do,
	  	/// return) a partial node is still stored in stmnt before false is returned, so a caller
	  	/// that reads stmnt after a false return can find a node without its later parts.
	  	/// </summary>
	  	protected virtual bool MatchEmbeddedStatement(out Statement stmnt)
		{
			// EmbeddedStatement : Block | ';' | ExpressionStatement | SelectionStatement | IterationStatement |
			//                     JumpStatement | TryStatement | CheckedStatement | UncheckedStatement |
			//                     LockStatement | UsingStatement | YieldStatement
			stmnt = null;
			
			// The branches are tested in order, and the first whose lookahead test passes decides
			// the form; no other branch is tried if it then fails.
			if (this.TokenIs(this.LookAheadToken, DotNetTokenType.LCurly)) { // Block
				if (!MatchBlock(out stmnt)) return false;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.SemiColon)) { // ';'
				// After Match succeeds, this.Token is the semicolon just consumed, so the empty
				// statement's range covers exactly that one token.
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				stmnt = new EmptyStatement(this.Token.TextRange);
			} else if (this.MatchesTwoTokens(DotNetTokenType.Checked, DotNetTokenType.LCurly)) { // 'checked' Block
				if (!this.Match(DotNetTokenType.Checked)) return false;
				// The start is read after matching the keyword, so this.Token is the keyword
				// itself; the range then ends at the block's closing brace.
				int startOffset = this.Token.StartOffset;
				Statement block;
				if (!MatchBlock(out block)) return false;
				stmnt = new CheckedStatement(block, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.MatchesTwoTokens(DotNetTokenType.Unchecked, DotNetTokenType.LCurly)) { // 'unchecked' Block
				if (!this.Match(DotNetTokenType.Unchecked)) return false;
				int startOffset = this.Token.StartOffset;
				Statement block;
				if (!MatchBlock(out block)) return false;
				stmnt = new UncheckedStatement(block, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Identifier) || this.TokenIs(this.LookAheadToken, DotNetTokenType.Await) || this.IsInMultiMatchSet(0, this.LookAheadToken) || 
									IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) { // ExpressionStatement
				// The statement expression's node ends before the semicolon, so its end offset is
				// moved to cover the ';' once that token has been matched.
				if (!MatchStatementExpression(out stmnt)) return false;
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				stmnt.EndOffset = this.Token.EndOffset;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.If)) { // SelectionStatement: if '(' Expression ')' EmbeddedStatement ('else' EmbeddedStatement)?
				int startOffset = this.LookAheadToken.StartOffset;
				Expression expr;
				Statement thenStatement = null, elseStatement = null;
				if (!this.Match(DotNetTokenType.If)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				bool matched = MatchExpression(out expr);
				// A false result with a non-null expression means a partial expression was parsed;
				// the code keeps going to build an IfStatement from it, and only a null expression
				// stops the parse at once.
				if (!matched && expr == null) return false;
				matched = matched && this.Match(DotNetTokenType.RParen);
				// The short-circuit '&&' means that after a failure no further tokens are
				// consumed, but the IfStatement below is still built with whatever parts were
				// matched.
				matched = matched && MatchEmbeddedStatement(out thenStatement);
				// A dangling 'else' binds to this, the nearest 'if', because the recursive call
				// for the then-branch tries to take the 'else' first.
				if (matched && this.TokenIs(this.LookAheadToken, DotNetTokenType.Else)) { // Optional 'else' nugget
					matched = this.Match(DotNetTokenType.Else);
					matched = matched && MatchEmbeddedStatement(out elseStatement);
				}
				// The node is built before the failure check so that a partial if statement is
				// returned through stmnt even when false is returned.
				stmnt = new IfStatement(expr, thenStatement, elseStatement, new TextRange(startOffset, this.Token.EndOffset));
				if (!matched) return false;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Switch)) { // SelectionStatement: switch '(' expression ')' '{' switchsection* '}'
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Switch)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				Expression expr;
				if (!MatchExpression(out expr)) return false;
				if (!this.Match(DotNetTokenType.RParen)) return false;
				// The index is recorded before the brace is matched, so openIndex + 1 is the token
				// index just after '{'; a '}' found at that index means the switch body is empty.
				int openIndex = this.tokenIndex;
				if (!this.Match(DotNetTokenType.LCurly)) return false;
				// Sections are collected in a standalone list and copied into the SwitchStatement
				// only after the closing brace, because the node cannot be built until its end
				// offset is known.
				AstNodeList sections = new AstNodeList(null);
				bool failedMatch = false;
				while (!IsAtEnd) {
					if (this.TokenIs(this.LookAheadToken, DotNetTokenType.RCurly) && this.tokenIndex == openIndex + 1)
						break;
					if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Identifier) || this.IsInMultiMatchSet(12, this.LookAheadToken) || 
							IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
						// Resetting the flag lets a later run of unexpected tokens report one new
						// error, while each run reports only once.
						failedMatch = false;
						while (this.IsInMultiMatchSet(13, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
							SwitchSection section;
							// A section that fails to match is skipped one token at a time, unless
							// the lookahead is '}', so the loop keeps moving and can resume at the
							// next label.
							if (MatchSwitchSection(out section))
								sections.Add(section);
							else if (!this.TokenIs(this.LookAheadToken, DotNetTokenType.RCurly))
								this.AdvanceToNext();
						}
					} else {
						if (!failedMatch) {
							// Only the first token of each unexpected run gets an error; the
							// tokens after it are skipped without further reports.
							this.ReportSyntaxError(LanguageResources.ExpectedSwitchSectionErrorText);
							failedMatch = true;
						}
						this.AdvanceToNext();
					}
				}
				// The result of matching the closing brace is not checked, so a switch whose body
				// is cut off still produces a SwitchStatement with the sections found so far.
				this.Match(DotNetTokenType.RCurly);
				stmnt = new SwitchStatement(expr, new TextRange(startOffset, this.Token.EndOffset));
				((SwitchStatement)stmnt).Sections.AddRange(sections.ToArray());
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.While)) { // IterationStatement: while '(' Expression ')' Statement
				int startOffset = this.LookAheadToken.StartOffset;
				Expression expr;
				Statement block;
				if (!this.Match(DotNetTokenType.While)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				bool matched = MatchExpression(out expr);
				// Same partial-expression rule as the if branch: only a null expression aborts at
				// once.
				if (!matched && expr == null) return false;
				matched = matched && this.Match(DotNetTokenType.RParen);
				// The body's result is ignored; whatever MatchStatement produced, even null,
				// becomes the loop body, and success is decided only by the condition and ')'.
				MatchStatement(out block);
				stmnt = new WhileStatement(expr, block, new TextRange(startOffset, this.Token.EndOffset));
				if (!matched) return false;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Do)) { // IterationStatement:  do Statement while '(' Expression ')' ';'
				int startOffset = this.LookAheadToken.StartOffset;
				Statement block;
				Expression expr;
				if (!this.Match(DotNetTokenType.Do)) return false;
				if (!MatchStatement(out block)) return false;
				if (!this.Match(DotNetTokenType.While)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				// On a failed condition the DoStatement is kept in stmnt only when a partial
				// expression exists; otherwise stmnt stays null.
				if (!MatchExpression(out expr)) {
					if (expr != null)
						stmnt = new DoStatement(block, expr, new TextRange(startOffset, this.Token.EndOffset));
					return false;
				}
				if (!this.Match(DotNetTokenType.RParen)) return false;
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				stmnt = new DoStatement(block, expr, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.For)) { // IterationStatement: for '(' forStmnt* ';'? Expression? ';'? forStmnt* ')' Statement
				// The node is created up front and filled in part by part; its start is taken from
				// the 'for' keyword before it is consumed.
				stmnt = new ForStatement();
				stmnt.StartOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.For)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				Statement localVarDecl;
				Expression expr;
				// A declaration initializer (for example 'int i = 0') excludes expression
				// initializers, which is why the next test requires the initializer list to be
				// empty.
				if (IsLocalVariableDeclarationAhead()) {
					if (!MatchLocalVariableDeclaration(out localVarDecl)) return false;
					((ForStatement)stmnt).Initializers.Add(localVarDecl);
				}
				if (((ForStatement)stmnt).Initializers.Count == 0 && 
						(this.IsInMultiMatchSet(14, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart())) {
					if (!MatchExpression(out expr)) return false;
					((ForStatement)stmnt).Initializers.Add(expr);
					// Expression initializers are comma-separated, for example 'i = 0, j = 1' adds
					// two entries in source order.
					while (this.TokenIs(this.LookAheadToken, DotNetTokenType.Comma)) {
						if (!this.Match(DotNetTokenType.Comma)) return false;
						if (!MatchExpression(out expr)) return false;
						((ForStatement)stmnt).Initializers.Add(expr);
					}
				}


				// Both semicolons are required even when the initializer, condition and iterator
				// parts are empty, so 'for (;;)' matches with all three empty.
				if (!this.Match(DotNetTokenType.SemiColon)) return false;

				// The condition is optional; when the lookahead cannot start an expression,
				// Condition is left unset.
				if (this.IsInMultiMatchSet(14, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
					if (!MatchExpression(out expr)) return false;
					((ForStatement)stmnt).Condition = expr;
				}

				if (!this.Match(DotNetTokenType.SemiColon)) return false;

				// Iterators follow the same comma-separated pattern as the expression
				// initializers.
				if (this.IsInMultiMatchSet(14, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
					if (!MatchExpression(out expr)) return false;
					((ForStatement)stmnt).Iterators.Add(expr);

					while (this.TokenIs(this.LookAheadToken, DotNetTokenType.Comma))
					{
						if (!this.Match(DotNetTokenType.Comma)) return false;
						if (!MatchExpression(out expr)) return false;
						((ForStatement)stmnt).Iterators.Add(expr);
					}
				}

				if (!this.Match(DotNetTokenType.RParen)) return false;

				// The initializer variable is reused to receive the body; a failed body match is
				// not checked, and the end offset is set to the last consumed token.
				MatchStatement(out localVarDecl);
				((ForStatement)stmnt).Statement = (Statement)localVarDecl;
				stmnt.EndOffset = this.Token.EndOffset;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Foreach)) { // IterationStatement: foreach '(' lvd 'in' Expression ')' Statement
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Foreach)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				// The loop variable's declaration range covers the type (or 'var') and the
				// identifier, and ends before 'in'.
				LocalVariableDeclaration lvd = new LocalVariableDeclaration();
				lvd.StartOffset = this.LookAheadToken.StartOffset;
				TypeReference type = null;
				// 'var' is consumed without building a type, which leaves type null to signal that
				// it must be inferred from the collection expression.
				if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Var)) {
					AdvanceToNext();
				} else {
					if (!MatchType(out type)) return false;
				}
				QualifiedIdentifier id;
				if (!MatchIdentifier(out id)) return false;
				lvd.EndOffset = this.Token.EndOffset;
				Expression expr;
				Statement body = null;
				if (!this.Match(DotNetTokenType.In)) return false;
				bool matched = MatchExpression(out expr);
				if (!matched && expr == null) return false;
				bool implicitlyTyped = false;
				if (type == null) {
					implicitlyTyped = true;
					// For 'foreach (var x in items)' the type is derived from the expression; if
					// no type can be obtained, the whole statement fails.
					type = GetTypeReferenceOrReport(expr, false);
					if (type == null) return false;
				}
				// A single declarator is added, so the declaration always holds exactly one
				// variable; the implicit-typing flag records whether the type was inferred.
				VariableDeclarator vd = new VariableDeclarator(type, id, false, true);
				vd.IsImplicitlyTyped = implicitlyTyped;
				lvd.Variables.Add(vd);
				matched = matched && this.Match(DotNetTokenType.RParen);
				// The body is parsed only when ')' matched; otherwise the ForEachStatement is
				// built with a null body, and true is still returned.
				if (matched)
					MatchStatement(out body);
				stmnt = new ForEachStatement(lvd, expr, body, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Break)) { // JumpStatement:  break ;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Break)) return false;
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				// For 'break;' with 'break' at offset 10, the range is 10 to 16: from the
				// keyword's start to the end of the semicolon.
				stmnt = new BreakStatement(new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Continue)) { // JumpStatement:  continue ;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Continue)) return false;
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				stmnt = new ContinueStatement(new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Goto)) { // JumpStatement: goto (identifier | 'case' Expression | 'default') ;
				Expression expr = null;
				QualifiedIdentifier id = null;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Goto)) return false;
				// A goto target is an identifier (tested through multi-match set 3), 'case' with
				// an expression, or 'default'; any other token fails after 'goto' has already been
				// consumed.
				if (this.IsInMultiMatchSet(3, this.LookAheadToken)) {
					if (!MatchIdentifier(out id)) return false;
				} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Case)) {
					if (!this.Match(DotNetTokenType.Case)) return false;
					if (!MatchExpression(out expr)) return false;
				} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Default)) {
					if (!this.Match(DotNetTokenType.Default)) return false;
				} else {
					return false;
				}
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				// Only one of id and expr is set; both are null for 'goto default'.
				stmnt = new GotoStatement(id, expr, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Return)) { // JumpStatement: return Expression?;
				Expression expr = null;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Return)) return false;
				bool matchedExpr = true;
				// The expression is optional, so a bare 'return;' leaves expr null.
				if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Identifier) || this.IsInMultiMatchSet(14, this.LookAheadToken) || 
						IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
					// A failed expression with a partial result still yields a ReturnStatement in
					// stmnt; a null result aborts immediately.
					if (!MatchExpression(out expr)) {
						matchedExpr = false;
						if (expr == null) return false;
					}
				}
				matchedExpr = matchedExpr && this.Match(DotNetTokenType.SemiColon);
				stmnt = new ReturnStatement(expr, new TextRange(startOffset, this.Token.EndOffset));
				if (!matchedExpr) return false;
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Throw)) { // JumpStatement: throw Expression? ;
				Expression expr = null;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Throw)) return false;
				// As with return, a bare 'throw;' produces a ThrowStatement with a null
				// expression.
				if (this.IsInMultiMatchSet(14, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
					if (!MatchExpression(out expr)) return false;
				}
				if (!this.Match(DotNetTokenType.SemiColon)) return false;
				stmnt = new ThrowStatement(expr, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Try)) { // TryStatement: try Block ('catch' ('(' 'reserved' identifier? ')')? Block) + finally Block?
				Statement block, finallyBlock;
				CatchClause catchClause;
				AstNodeList catchClauseList = new AstNodeList(null);
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Try)) return false;
				if (!MatchBlock(out block)) return false;
				// At least one catch clause or a finally block must follow the try block;
				// otherwise false is returned with only the try block consumed.
				if (!(this.TokenIs(this.LookAheadToken, DotNetTokenType.Catch) || this.TokenIs(this.LookAheadToken, DotNetTokenType.Finally))) return false;
				// Catch clauses are gathered in source order, and any failing clause aborts the
				// whole statement.
				while (this.TokenIs(this.LookAheadToken, DotNetTokenType.Catch)) {
					if (!MatchCatchClause(out catchClause)) return false;
					catchClauseList.Add(catchClause);
				}
				if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Finally)) {
					if (!this.Match(DotNetTokenType.Finally)) return false;
					if (!MatchBlock(out finallyBlock)) return false;
				} else 
					finallyBlock = null;
				// The catch clauses are copied in after construction, because the TryStatement is
				// built from the try and finally blocks alone.
				stmnt = new TryStatement(block, finallyBlock, new TextRange(startOffset, this.Token.EndOffset));
				((TryStatement)stmnt).CatchClauses.AddRange(catchClauseList.ToArray());
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Lock)) { // LockStatement lock '(' Expression ')' EmbeddedStatement
				Expression expr;
				Statement body;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Lock)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				if (!MatchExpression(out expr)) return false;
				if (!this.Match(DotNetTokenType.RParen)) return false;
				// The lock body's match result is ignored, as in the while branch, so a missing or
				// invalid body still yields a LockStatement.
				MatchStatement(out body);
				stmnt = new LockStatement(expr, body, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Using)) { // UsingStatement: using '(' Resource-Acquisition ')' EmbeddedStatement
				Statement tObjInit = null, objInitStmnt;
				Expression expr = null;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Using)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				// The resource is either a declaration such as 'var s = Open()' or a bare
				// expression; the expression is tried only when no declaration was matched.
				if (IsLocalVariableDeclarationAhead()) {
					if (!MatchLocalVariableDeclaration(out tObjInit)) return false;
				}
				if (tObjInit == null) {
					if (!MatchExpression(out expr)) return false;
				}
				if (!this.Match(DotNetTokenType.RParen)) return false;
				MatchStatement(out objInitStmnt);
				// The resource list always holds exactly one entry, either the declaration or the
				// expression.
				AstNodeList objList = new AstNodeList(null);
				if (tObjInit != null)
					objList.Add(tObjInit);
				else
					objList.Add(expr);
				stmnt = new UsingStatement(objList, objInitStmnt, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Yield)) { // YieldStatement: yield ('return' Expression? | 'break') ';'
				Expression expr = null;
				int startOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Yield)) return false;
				// After 'yield' only 'return' (with an optional value) or 'break' is accepted;
				// anything else fails with 'yield' already consumed.
				if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Return)) {
					if (!this.Match(DotNetTokenType.Return)) return false;
					if (this.IsInMultiMatchSet(14, this.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
						if (!MatchExpression(out expr)) return false;
					}
				} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Break)) {
					if (!this.Match(DotNetTokenType.Break)) return false;
				} else {
					return false;
				}
				if (!this.Match(DotNetTokenType.SemiColon))
					return false;
				// A null expression covers both 'yield break' and a 'yield return' with no value.
				stmnt = new YieldStatement(expr, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Unsafe)) {
				if (!this.Match(DotNetTokenType.Unsafe)) return false;
				// The start is the 'unsafe' keyword just consumed; the inner statement's match
				// result is not checked.
				int startOffset = this.Token.StartOffset;
				Statement embeddedStatement;
				MatchStatement(out embeddedStatement);
				stmnt = new UnsafeStatement(embeddedStatement, new TextRange(startOffset, this.Token.EndOffset));
			} else if (this.TokenIs(this.LookAheadToken, DotNetTokenType.Fixed)) { // FixedStatement: fixed '(' Type identifier '=' Expression (',' identifier '=' Expression)* ')' EmbeddedStatement
				stmnt = new FixedStatement();
				stmnt.StartOffset = this.LookAheadToken.StartOffset;
				if (!this.Match(DotNetTokenType.Fixed)) return false;
				if (!this.Match(DotNetTokenType.LParen)) return false;
				TypeReference type;
				// The type is matched once and shared: for 'fixed (byte* p = a, q = b)' both
				// declarators get the type 'byte*'.
				if (!MatchType(out type)) return false;
				QualifiedIdentifier id;
				if (!MatchIdentifier(out id)) return false;
				if (!this.Match(DotNetTokenType.Assign)) return false;
				Expression expr;
				if (!MatchExpression(out expr)) return false;
				VariableDeclarator vd = new VariableDeclarator(type, id, false, true);
				vd.Initializer = expr;
				((FixedStatement)stmnt).Declarators.Add(vd);
				while (this.TokenIs(this.LookAheadToken, DotNetTokenType.Comma)) {
					if (!this.Match(DotNetTokenType.Comma)) return false;
					if (!MatchIdentifier(out id)) return false;
					if (!this.Match(DotNetTokenType.Assign)) return false;
					if (!MatchExpression(out expr)) return false;
					vd = new VariableDeclarator(type, id, false, true);
					vd.Initializer = expr;
					((FixedStatement)stmnt).Declarators.Add(vd);
				}
				if (!this.Match(DotNetTokenType.RParen)) return false;
				Statement body;
				// The body's result is not checked; the end offset is set after it to the last
				// consumed token.
				MatchStatement(out body);
				((FixedStatement)stmnt).Statement = body;
				stmnt.EndOffset = this.Token.EndOffset;
			} else {
				return false;
			}

			// Add any comments
			if (stmnt is AstNode)
				AttachComments(stmnt.Comments, true);

			// Every branch that reaches this point has consumed its full statement, so true means
			// the statement is complete and its comments have been attached.
			return true;
		}
	}
}
