/*
 * Parses one Visual Basic statement at the current token into an AST node, as one part of a
 * recursive-descent semantic parser. MatchStatement skips trivia and records where the statement
 * starts. It then tests the lookahead token against a fixed sequence of statement forms and hands
 * each form to shared helpers such as MatchExpression, MatchBlock, MatchVariableDeclarator,
 * MatchStatementTerminator and SkipToEndOfBlock, all of which advance the same token stream. On
 * success it stores the node in the out parameter and returns true. A failed match returns false,
 * in a few branches after a partial node has already been stored.
 */
namespace App.DotNetParsing
{
	using System;
	using System.Collections.Generic;
	using QuaneniaSoftware.SyntaxEditor;
	using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
	using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
{
	/// <summary>
	/// Tries each statement form in order, and the first branch whose lookahead test passes owns
	/// the parse. A failing match inside that branch returns false at once; no later form is tried.
	/// Every node's text range runs from startOffset to Token.EndOffset, the end of the last
	/// matched token. That makes it matter whether the range is built before or after
	/// MatchStatementTerminator.
	/// </summary>
	protected virtual bool MatchStatement(out Statement statement)
	{
		// Cleared first so that an early return leaves null unless a branch has already stored a
		// partial node.
		statement = null;

		SkipTrivia();
		// Offset of the first real token after trivia; each branch uses it as the start of its
		// node's range.
		int startOffset = LookAheadToken.StartOffset;

		if (IsEndStatementAhead())
		{
			// The lookahead test above guards this match, so its result is not checked.
			Match(85);
			MatchStatementTerminator();
			// The End form becomes a BranchStatement of type End whose range ends after the
			// terminator has been matched.
			statement = new BranchStatement(BranchStatementType.End, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Label form: an identifier followed by token 207, or token 11 followed by token 207.
		if (IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207))
		{
			Expression labelName;
			if (!MatchLabelName(out labelName))
			{
				return false;
			}
			if (!Match(207))
			{
				return false;
			}
			// The label gets an empty statement placed at the end of token 207, so it does not
			// take in any following code. No statement terminator is matched in this branch.
			statement = new LabeledStatement(labelName, new EmptyStatement(new TextRange(Token.EndOffset)), new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Local declaration introduced by token 78, 168 or 62, which become the Dim, Static or
		// Const modifier respectively.
		if (TokenIs(LookAheadToken, 78) || TokenIs(LookAheadToken, 168) || TokenIs(LookAheadToken, 62))
		{
			Modifiers modifiers = Modifiers.None;

			// The node is created before any declarator is parsed, so MatchVariableDeclarator can
			// add variables into it directly. Its start is the modifier token.
			statement = new LocalVariableDeclaration();
			statement.StartOffset = LookAheadToken.StartOffset;

			if (TokenIs(LookAheadToken, 78))
			{
				if (Match(78))
				{
					modifiers = Modifiers.Dim;
				}
			}
			else if (TokenIs(LookAheadToken, 168))
			{
				if (Match(168))
				{
					modifiers = Modifiers.Static;
				}
			}
			else if (TokenIs(LookAheadToken, 62))
			{
				if (Match(62))
				{
					modifiers = Modifiers.Const;
				}
			}
			else
			{
				return false;
			}

			((LocalVariableDeclaration)statement).Modifiers = modifiers;

			// MatchVariableDeclarator receives the declaration and fills it in place.
			if (!MatchVariableDeclarator(null, (LocalVariableDeclaration)statement))
			{
				// On a failed first declarator the end offset is still set, so the partial node
				// left in the out parameter has a usable range.
				statement.EndOffset = Token.EndOffset;
				return false;
			}
			// Each token 205 introduces another declarator in the same declaration node. For
			// example, three declarators separated by two 205 tokens produce one declaration
			// holding all of them.
			while (TokenIs(LookAheadToken, 205))
			{
				if (!Match(205))
				{
					return false;
				}
				if (!MatchVariableDeclarator(null, (LocalVariableDeclaration)statement))
				{
					return false;
				}
			}

			// The end offset is taken before the terminator, so the range stops at the last
			// declarator.
			statement.EndOffset = Token.EndOffset;
			MatchStatementTerminator();
			return true;
		}

		// Token 192 begins a With block made of an expression, a terminator, an optional body and
		// the end of the block.
		if (TokenIs(LookAheadToken, 192))
		{
			Statement withBody = null;
			Expression withExpression;

			if (!Match(192))
			{
				return false;
			}
			if (!MatchExpression(out withExpression))
			{
				return false;
			}
			// The body is parsed only when the next token can start a statement. Otherwise the
			// body stays null, as for an empty block. The same compound test guards every block
			// body below.
			MatchStatementTerminator();
			// Can start a statement when: the token is in set 16, an End statement or a label is
			// ahead, a member access or an If operator is ahead, or the token is 22 or 28 and the
			// second lookahead is neither 205 nor 200.
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out withBody))
				{
					return false;
				}
			}

			// Called before the node is built, so the range ends at the last token this call
			// leaves matched.
			SkipToEndOfBlock(192);
			statement = new WithStatement(withExpression, withBody, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Token 174 has the same shape as the With branch (expression, optional body, end of
		// block) and builds a LockStatement.
		if (TokenIs(LookAheadToken, 174))
		{
			Statement lockBody = null;
			Expression lockExpression;

			if (!Match(174))
			{
				return false;
			}
			if (!MatchExpression(out lockExpression))
			{
				return false;
			}
			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out lockBody))
				{
					return false;
				}
			}

			SkipToEndOfBlock(174);
			statement = new LockStatement(lockExpression, lockBody, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Token 154 raises an event. The event name may be an identifier or a keyword, and a
		// parenthesized argument list between tokens 199 and 200 is optional.
		if (TokenIs(LookAheadToken, 154))
		{
			QualifiedIdentifier eventName;
			AstNodeList arguments = null;

			if (!Match(154))
			{
				return false;
			}
			if (!MatchIdentifierOrKeyword(out eventName))
			{
				return false;
			}

			if (TokenIs(LookAheadToken, 199))
			{
				if (!Match(199))
				{
					return false;
				}
				// The argument list is parsed only when something expression-like follows token
				// 199. Empty parentheses therefore leave arguments null, but token 200 is still
				// required.
				if (IsInMultiMatchSet(24, LookAheadToken) || IsKeywordAhead() || IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchArgumentList(out arguments))
					{
						return false;
					}
				}
				if (!Match(200))
				{
					return false;
				}
			}

			// The range is built before the terminator is matched, so it ends at the name or at
			// token 200.
			statement = new RaiseEventStatement(eventName, arguments, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 38: event expression, token 205, handler expression. This builds an Add-type
		// ModifyEventHandlerStatement.
		if (TokenIs(LookAheadToken, 38))
		{
			Expression eventExpression, handlerExpression;
			if (!Match(38))
			{
				return false;
			}
			if (!MatchExpression(out eventExpression))
			{
				return false;
			}
			if (!Match(205))
			{
				return false;
			}
			if (!MatchExpression(out handlerExpression))
			{
				return false;
			}

			statement = new ModifyEventHandlerStatement(ModifyEventHandlerStatementType.Add, eventExpression, handlerExpression, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Mirrors the token 38 branch, but token 158 produces a Remove-type
		// ModifyEventHandlerStatement.
		if (TokenIs(LookAheadToken, 158))
		{
			Expression eventExpression, handlerExpression;
			if (!Match(158))
			{
				return false;
			}
			if (!MatchExpression(out eventExpression))
			{
				return false;
			}
			if (!Match(205))
			{
				return false;
			}
			if (!MatchExpression(out handlerExpression))
			{
				return false;
			}

			statement = new ModifyEventHandlerStatement(ModifyEventHandlerStatementType.Remove, eventExpression, handlerExpression, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Assignment into part of a string: token 122 immediately followed by 199, then target,
		// start index, an optional length, token 200, token 221 and the value.
		if (IsTokenPairAhead(122, 199))
		{
			Expression targetExpression, startIndexExpression, lengthExpression, valueExpression;
			AssignmentExpression midAssignment;

			// Stays null unless a second 205 follows the start index. With two arguments
			// LengthExpression is null; with three it holds the third.
			lengthExpression = null;
			if (!Match(122))
			{
				return false;
			}
			if (!Match(199))
			{
				return false;
			}
			if (!MatchExpression(out targetExpression))
			{
				return false;
			}
			if (!Match(205))
			{
				return false;
			}
			if (!MatchExpression(out startIndexExpression))
			{
				return false;
			}
			if (TokenIs(LookAheadToken, 205))
			{
				if (!Match(205))
				{
					return false;
				}
				if (!MatchExpression(out lengthExpression))
				{
					return false;
				}
			}

			if (!Match(200))
			{
				return false;
			}
			if (!Match(221))
			{
				return false;
			}
			if (!MatchExpression(out valueExpression))
			{
				return false;
			}

			// A Mid-type AssignmentExpression carries the start and length as extra properties. It
			// is wrapped in a StatementExpression so it can stand as a statement.
			midAssignment = new AssignmentExpression(OperatorType.Mid, targetExpression, valueExpression, new TextRange(startOffset, Token.EndOffset));
			midAssignment.StartIndexExpression = startIndexExpression;
			midAssignment.LengthExpression = lengthExpression;

			statement = new StatementExpression(midAssignment);
			MatchStatementTerminator();
			return true;
		}

		// General expression statement or assignment. It is tried after the keyword-led forms
		// above that come earlier in the sequence.
		if (IsInMultiMatchSet(25, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead()
			|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
		{
			Expression leftExpression, rightExpression;
			OperatorType operatorType = OperatorType.None;

			// An optional leading token 48 is consumed and not recorded in the tree.
			if (TokenIs(LookAheadToken, 48))
			{
				Match(48);
			}

			// The primary expression is parsed with true passed in. If that fails but an
			// invocation was produced, the invocation is still placed in the out parameter, yet
			// the method reports failure.
			if (!MatchPrimaryExpression(true, out leftExpression))
			{
				if (leftExpression is InvocationExpression)
					statement = new StatementExpression(leftExpression, new TextRange(startOffset, Token.EndOffset));
				return false;
			}

			// Set 26 holds the assignment operators. Token 221 is plain assignment and leaves
			// OperatorType.None. Each other token maps to one compound operator, such as 230 to
			// Addition or 228 to StringConcatenation.
			if (IsInMultiMatchSet(26, LookAheadToken))
			{
				if (TokenIs(LookAheadToken, 221))
				{
					if (!Match(221))
					{
						return false;
					}
				}
				else if (TokenIs(LookAheadToken, 230))
				{
					if (!Match(230))
					{
						return false;
					}
					operatorType = OperatorType.Addition;
				}
				else if (TokenIs(LookAheadToken, 231))
				{
					if (!Match(231))
					{
						return false;
					}
					operatorType = OperatorType.Subtraction;
				}
				else if (TokenIs(LookAheadToken, 229))
				{
					if (!Match(229))
					{
						return false;
					}
					operatorType = OperatorType.Multiply;
				}
				else if (TokenIs(LookAheadToken, 232))
				{
					if (!Match(232))
					{
						return false;
					}
					operatorType = OperatorType.Division;
				}
				else if (TokenIs(LookAheadToken, 233))
				{
					if (!Match(233))
					{
						return false;
					}
					operatorType = OperatorType.IntegerDivision;
				}
				else if (TokenIs(LookAheadToken, 228))
				{
					if (!Match(228))
					{
						return false;
					}
					operatorType = OperatorType.StringConcatenation;
				}
				else if (TokenIs(LookAheadToken, 234))
				{
					if (!Match(234))
					{
						return false;
					}
					operatorType = OperatorType.Exponentiation;
				}
				else if (TokenIs(LookAheadToken, 235))
				{
					if (!Match(235))
					{
						return false;
					}
					operatorType = OperatorType.LeftShift;
				}
				else if (TokenIs(LookAheadToken, 236))
				{
					if (!Match(236))
					{
						return false;
					}
					operatorType = OperatorType.RightShift;
				}
				else
				{
					return false;
				}

				// A missing right-hand side only reports an error. The assignment is still built
				// from whatever MatchExpression left in rightExpression, and the method returns
				// true.
				if (!MatchExpression(out rightExpression))
				{
					ReportSyntaxError(StringDecoder.ep(""));
				}

				statement = new StatementExpression(new AssignmentExpression(operatorType, leftExpression, rightExpression, new TextRange(startOffset, Token.EndOffset)));
				MatchStatementTerminator();
				return true;
			}

			// Without an assignment operator, only an invocation is accepted as a statement. Any
			// other expression reports a syntax error and returns false.
			if (leftExpression is InvocationExpression)
			{
				statement = new StatementExpression(leftExpression, new TextRange(startOffset, Token.EndOffset));
				return true;
			}
			ReportSyntaxError(StringDecoder.ep(""));
			return false;
		}

		// Token 104 begins an If statement, in either a single-line or a block form.
		if (TokenIs(LookAheadToken, 104))
		{
			Expression condition;
			Statement thenStatement = null, elseStatement = null;
			// Else-if sections are collected here and copied onto the IfStatement only after it
			// has been built.
			AstNodeList elseIfSections = new AstNodeList(null);
			bool hasThen = false;

			if (!Match(104))
			{
				return false;
			}
			if (!MatchExpression(out condition))
			{
				return false;
			}

			// An optional token 175 after the condition sets hasThen, which is what lets the
			// single-line form be chosen.
			if (TokenIs(LookAheadToken, 175))
			{
				if (Match(175))
				{
					hasThen = true;
				}
			}

			// Single-line form: token 175 directly followed by a statement start. The then-part
			// and the optional else-part after token 83 are read with MatchStatements rather than
			// MatchBlock, and the method returns without calling SkipToEndOfBlock.
			if (hasThen && (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 }))))
			{
				if (!MatchStatements(out thenStatement))
				{
					return false;
				}
				if (TokenIs(LookAheadToken, 83))
				{
					if (!Match(83))
					{
						return false;
					}
					if (!MatchStatements(out elseStatement))
					{
						return false;
					}
				}
				statement = new IfStatement(condition, thenStatement, elseStatement, new TextRange(startOffset, Token.EndOffset));
				return true;
			}

			// Block form, also taken when token 175 is absent: terminator, optional block, any
			// number of else-if sections, an optional else, then the end of the block.
			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out thenStatement))
				{
					return false;
				}
			}

			// A section starts either with token 84 or with the pair 83, 104. Both spellings
			// produce the same ElseIfSection.
			while (TokenIs(LookAheadToken, 84) || IsTokenPairAhead(83, 104))
			{
				Expression elseIfCondition;
				Statement elseIfBlock = null;
				// Each section's range starts at its own leading token, not at the If.
				int sectionStartOffset = LookAheadToken.StartOffset;

				if (TokenIs(LookAheadToken, 84))
				{
					if (!Match(84))
					{
						return false;
					}
				}
				else
				{
					if (!Match(83))
					{
						return false;
					}
					if (!Match(104))
					{
						return false;
					}
				}

				if (!MatchExpression(out elseIfCondition))
				{
					return false;
				}
				// Token 175 is optional after an else-if condition and is not recorded.
				if (TokenIs(LookAheadToken, 175))
				{
					Match(175);
				}

				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchBlock(out elseIfBlock))
					{
						return false;
					}
				}
				elseIfSections.Add(new ElseIfSection(elseIfCondition, elseIfBlock, new TextRange(sectionStartOffset, Token.EndOffset)));
			}

			// A plain else is token 83 not followed by 104, because that pair was already consumed
			// by the loop above.
			if (TokenIs(LookAheadToken, 83))
			{
				if (!Match(83))
				{
					return false;
				}
				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchBlock(out elseStatement))
					{
						return false;
					}
				}
			}

			SkipToEndOfBlock(104);
			statement = new IfStatement(condition, thenStatement, elseStatement, new TextRange(startOffset, Token.EndOffset));
			// Sections are copied only when at least one exists, so an If without else-if parts
			// keeps an untouched collection.
			if (elseIfSections.Count > 0)
			{
				((IfStatement)statement).ElseIfSections.AddRange(elseIfSections.ToArray());
			}
			return true;
		}

		// Token 162 begins a Select statement made of a selector expression and a series of case
		// sections.
		if (TokenIs(LookAheadToken, 162))
		{
			Expression selectExpression;
			AstNodeList sections = new AstNodeList(null);

			if (!Match(162))
			{
				return false;
			}
			// An optional token 49 right after 162 is consumed and dropped.
			if (TokenIs(LookAheadToken, 49))
			{
				Match(49);
			}
			if (!MatchExpression(out selectExpression))
			{
				return false;
			}
			MatchStatementTerminator();

			// Case sections repeat while token 49 is not followed by 83. The 49, 83 pair is left
			// for the else section below.
			while (TokenIs(LookAheadToken, 49) && !TokenIs(GetLookAheadToken(2), 83))
			{
				SwitchSection section = new SwitchSection();
				section.StartOffset = LookAheadToken.StartOffset;
				if (!Match(49))
				{
					return false;
				}
				// One or more case clauses, separated by 205, are added to the same section.
				if (!MatchCaseClause(section))
				{
					return false;
				}
				while (TokenIs(LookAheadToken, 205))
				{
					if (!Match(205))
					{
						return false;
					}
					if (!MatchCaseClause(section))
					{
						return false;
					}
				}

				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					Statement sectionBlock;
					if (!MatchBlock(out sectionBlock))
					{
						return false;
					}
					// The parsed block becomes the section's only statement. A section with no
					// body has none.
					section.Statements.Add(sectionBlock);
				}

				// The section ends at the last token of its body or clauses, before comments are
				// attached to it.
				section.EndOffset = Token.EndOffset;
				sections.Add(section);
				AttachComments(section.Comments, false);
			}

			// The else section is an ordinary SwitchSection with no case clauses, added after all
			// the case sections.
			if (IsTokenPairAhead(49, 83))
			{
				SwitchSection elseSection = new SwitchSection();
				elseSection.StartOffset = LookAheadToken.StartOffset;
				if (!Match(49))
				{
					return false;
				}
				if (!Match(83))
				{
					return false;
				}

				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					Statement elseBlock;
					if (!MatchBlock(out elseBlock))
					{
						return false;
					}
					elseSection.Statements.Add(elseBlock);
				}

				elseSection.EndOffset = Token.EndOffset;
				sections.Add(elseSection);
				AttachComments(elseSection.Comments, false);
			}

			SkipToEndOfBlock(162);
			// Sections are added to the node only after SkipToEndOfBlock has run, so the range
			// covers the whole block.
			statement = new SwitchStatement(selectExpression, new TextRange(startOffset, Token.EndOffset));
			((SwitchStatement)statement).Sections.AddRange(sections.ToArray());
			return true;
		}

		// Token 190 here begins a loop with a condition, an optional body and the end of the
		// block, built as a WhileStatement.
		if (TokenIs(LookAheadToken, 190))
		{
			Expression whileCondition;
			Statement whileBody = null;

			if (!Match(190))
			{
				return false;
			}
			if (!MatchExpression(out whileCondition))
			{
				return false;
			}
			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out whileBody))
				{
					return false;
				}
			}

			SkipToEndOfBlock(190);
			statement = new WhileStatement(whileCondition, whileBody, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Token 80 begins a Do loop. Its condition, introduced by token 190 or 184, may come right
		// after 80 or after the closing token 120.
		if (TokenIs(LookAheadToken, 80))
		{
			Expression doCondition = null;
			Statement doBody = null;
			bool isPreCondition = false;

			if (!Match(80))
			{
				return false;
			}

			// When a condition follows token 80, isPreCondition is set so that a second condition
			// after token 120 is not parsed.
			if (TokenIs(LookAheadToken, 190) || TokenIs(LookAheadToken, 184))
			{
				isPreCondition = true;
				if (TokenIs(LookAheadToken, 190))
				{
					if (!Match(190))
					{
						return false;
					}
				}
				else if (!Match(184))
				{
					return false;
				}
				if (!MatchExpression(out doCondition))
				{
					return false;
				}
			}

			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out doBody))
				{
					return false;
				}
			}

			// Token 120 closes the loop body and is required even when the body is empty.
			if (!Match(120))
			{
				return false;
			}

			if (!isPreCondition && (TokenIs(LookAheadToken, 190) || TokenIs(LookAheadToken, 184)))
			{
				if (TokenIs(LookAheadToken, 190))
				{
					if (!Match(190))
					{
						return false;
					}
				}
				else if (!Match(184))
				{
					return false;
				}
				if (!MatchExpression(out doCondition))
				{
					return false;
				}
			}

			// The node keeps only the condition. It records neither the condition's position nor
			// which of tokens 190 and 184 introduced it.
			statement = new DoStatement(doBody, doCondition, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 94 begins a counted loop, or a for-each loop when token 82 follows.
		if (TokenIs(LookAheadToken, 94))
		{
			Statement forBody = null;
			bool isForEach = false;
			QualifiedIdentifier loopIdentifier;

			if (!Match(94))
			{
				return false;
			}
			if (TokenIs(LookAheadToken, 82))
			{
				if (Match(82))
				{
					isForEach = true;
				}
			}

			// The loop variable starts out as a declaration. It is kept as a declaration only if a
			// type follows token 43; otherwise it is replaced by a SimpleName holding the
			// identifier.
			IAstNode loopVariable = new LocalVariableDeclaration();
			loopVariable.StartOffset = LookAheadToken.StartOffset;
			TypeReference loopType = null;

			if (!MatchIdentifier(out loopIdentifier))
			{
				return false;
			}

			// An optional token 210 after the identifier is consumed and not recorded.
			if (TokenIs(LookAheadToken, 210))
			{
				if (!Match(210))
				{
					return false;
				}
			}

			if (TokenIs(LookAheadToken, 43))
			{
				if (!Match(43))
				{
					return false;
				}
				if (!MatchTypeName(out loopType, false))
				{
					return false;
				}
				// Array ranks are cleared from the loop type, so only the element type reaches the
				// declarator.
				loopType.ArrayRanks = null;
			}

			loopVariable.EndOffset = Token.EndOffset;
			// For example, an identifier followed by token 43 and a type yields a declaration with
			// one declarator, while a bare identifier yields a SimpleName.
			if (loopType != null)
			{
				((LocalVariableDeclaration)loopVariable).Variables.Add(new VariableDeclarator(loopType, loopIdentifier, false, true));
			}
			else
			{
				loopVariable = new SimpleName(loopIdentifier.Text, loopIdentifier.TextRange);
			}

			if (isForEach)
			{
				Expression collectionExpression;

				// Token 108 separates the loop variable from the collection expression.
				if (!Match(108))
				{
					return false;
				}
				if (!MatchExpression(out collectionExpression))
				{
					return false;
				}
				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchBlock(out forBody))
					{
						return false;
					}
				}

				// Token 132 closes the loop. The loop after it consumes any following expressions,
				// with no separators, and does not keep them in the tree.
				if (!Match(132))
				{
					return false;
				}
				while (IsInMultiMatchSet(24, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					Expression nextVariable;
					if (!MatchExpression(out nextVariable))
					{
						return false;
					}
				}

				statement = new ForEachStatement(loopVariable, collectionExpression, forBody, new TextRange(startOffset, Token.EndOffset));
				MatchStatementTerminator();
				return true;
			}

			Expression forExpression;

			// The node is filled in step by step: the variable as initializer, then the limit as
			// Condition, then the optional step as its only iterator.
			statement = new ForStatement();
			statement.StartOffset = startOffset;
			((ForStatement)statement).Initializers.Add(loopVariable);

			if (!Match(221))
			{
				return false;
			}
			if (!MatchExpression(out forExpression))
			{
				return false;
			}
			// The start value after token 221 becomes the declarator's initializer only when the
			// variable was declared with a type. For a SimpleName variable it is matched but not
			// stored.
			if (loopVariable is LocalVariableDeclaration)
			{
				((VariableDeclarator)((LocalVariableDeclaration)loopVariable).Variables[0]).Initializer = forExpression;
			}

			// The expression after token 177 is stored as the ForStatement's Condition.
			if (!Match(177))
			{
				return false;
			}
			if (!MatchExpression(out forExpression))
			{
				return false;
			}
			((ForStatement)statement).Condition = forExpression;

			// The optional expression after token 169 is added as the single iterator.
			if (TokenIs(LookAheadToken, 169))
			{
				if (!Match(169))
				{
					return false;
				}
				if (!MatchExpression(out forExpression))
				{
					return false;
				}
				((ForStatement)statement).Iterators.Add(forExpression);
			}

			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				// The body is set only when a statement start follows. Otherwise the Statement
				// property is left as constructed.
				if (!MatchBlock(out forBody))
				{
					return false;
				}
				((ForStatement)statement).Statement = forBody;
			}

			if (!Match(132))
			{
				return false;
			}
			// After token 132, an optional list of expressions separated by 205 is consumed and
			// not stored.
			if (IsInMultiMatchSet(24, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchExpression(out forExpression))
				{
					return false;
				}
				while (TokenIs(LookAheadToken, 205))
				{
					if (!Match(205))
					{
						return false;
					}
					if (!MatchExpression(out forExpression))
					{
						return false;
					}
				}
			}

			// The end offset is set before the terminator is matched.
			statement.EndOffset = Token.EndOffset;
			MatchStatementTerminator();
			return true;
		}

		// Token 176 takes an optional expression. It stays null when nothing expression-like
		// follows, which gives a bare throw.
		if (TokenIs(LookAheadToken, 176))
		{
			Expression throwExpression = null;

			if (!Match(176))
			{
				return false;
			}
			if (IsInMultiMatchSet(24, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchExpression(out throwExpression))
				{
					return false;
				}
			}

			statement = new ThrowStatement(throwExpression, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 179 begins a try block with any number of catch clauses, an optional finally block
		// and the end of the block.
		if (TokenIs(LookAheadToken, 179))
		{
			Statement tryBlock = null, finallyBlock = null;
			AstNodeList catchClauses = new AstNodeList(null);

			if (!Match(179))
			{
				return false;
			}

			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out tryBlock))
				{
					return false;
				}
			}

			while (TokenIs(LookAheadToken, 50))
			{
				VariableDeclarator catchVariable = null;
				QualifiedIdentifier catchIdentifier = null;
				// Each catch clause starts with a placeholder type whose text range is Deleted. It
				// is replaced only when token 43 and a type follow the catch variable.
				TypeReference catchType = new TypeReference(StringDecoder.ep(""), TextRange.Deleted);
				Expression whenExpression = null;
				Statement catchBlock = null;
				int clauseStartOffset = LookAheadToken.StartOffset;

				if (!Match(50))
				{
					return false;
				}

				// A catch variable is read only when the lookahead is in set 18. Otherwise
				// catchVariable stays null and the clause has no variable.
				if (IsInMultiMatchSet(18, LookAheadToken))
				{
					int variableStartOffset = LookAheadToken.StartOffset;
					if (!MatchIdentifier(out catchIdentifier))
					{
						return false;
					}
					if (TokenIs(LookAheadToken, 43))
					{
						if (!Match(43))
						{
							return false;
						}
						if (!MatchNonArrayTypeName(out catchType, false))
						{
							return false;
						}
					}
					catchVariable = new VariableDeclarator(catchType, catchIdentifier, false, true);
					catchVariable.TextRange = new TextRange(variableStartOffset, Token.EndOffset);
				}

				// An optional filter expression after token 189 is stored as the clause's
				// EvaluationExpression.
				if (TokenIs(LookAheadToken, 189))
				{
					if (!Match(189))
					{
						return false;
					}
					if (!MatchExpression(out whenExpression))
					{
						return false;
					}
				}

				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchBlock(out catchBlock))
					{
						return false;
					}
				}

				// The catch body is passed as a BlockStatement. It is null when no statement start
				// followed.
				CatchClause catchClause = new CatchClause(catchVariable, (BlockStatement)catchBlock, new TextRange(clauseStartOffset, Token.EndOffset));
				catchClause.EvaluationExpression = whenExpression;
				catchClauses.Add(catchClause);
			}

			// Token 93 introduces an optional finally block whose body may be empty.
			if (TokenIs(LookAheadToken, 93))
			{
				if (!Match(93))
				{
					return false;
				}
				MatchStatementTerminator();
				if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
					|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
					|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
				{
					if (!MatchBlock(out finallyBlock))
					{
						return false;
					}
				}
			}

			SkipToEndOfBlock(179);
			statement = new TryStatement(tryBlock, finallyBlock, new TextRange(startOffset, Token.EndOffset));
			// Catch clauses are attached only when at least one was parsed.
			if (catchClauses.Count > 0)
			{
				((TryStatement)statement).CatchClauses.AddRange(catchClauses.ToArray());
			}
			return true;
		}

		// Token 89 with a required expression builds an UnstructuredErrorErrorStatement.
		if (TokenIs(LookAheadToken, 89))
		{
			Expression errorExpression;

			if (!Match(89))
			{
				return false;
			}
			if (!MatchExpression(out errorExpression))
			{
				return false;
			}

			statement = new UnstructuredErrorErrorStatement(errorExpression, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 139 followed by 89. What comes next picks the type: 102 then 216 and 11 gives
		// ResetException; 102 then 11 gives ResetExceptionHandlerLocation; 102 then a label gives
		// EstablishHandlerLocation; 159 then 132 keeps the default ResumeNext.
		if (TokenIs(LookAheadToken, 139))
		{
			Expression handlerLabel = null;
			UnstructuredErrorOnErrorStatementType onErrorType = UnstructuredErrorOnErrorStatementType.ResumeNext;

			if (!Match(139))
			{
				return false;
			}
			if (!Match(89))
			{
				return false;
			}

			if (TokenIs(LookAheadToken, 102))
			{
				if (!Match(102))
				{
					return false;
				}
				if (TokenIs(LookAheadToken, 216))
				{
					if (!Match(216))
					{
						return false;
					}
					if (!Match(11))
					{
						return false;
					}
					onErrorType = UnstructuredErrorOnErrorStatementType.ResetException;
				}
				else if (TokenIs(LookAheadToken, 11))
				{
					if (!Match(11))
					{
						return false;
					}
					onErrorType = UnstructuredErrorOnErrorStatementType.ResetExceptionHandlerLocation;
				}
				else if (IsIdentifierToken(LookAheadToken))
				{
					if (!MatchLabelName(out handlerLabel))
					{
						return false;
					}
					onErrorType = UnstructuredErrorOnErrorStatementType.EstablishHandlerLocation;
				}
				else
				{
					// After token 102, anything other than 216, 11 or an identifier fails the
					// statement.
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 159))
			{
				if (!Match(159))
				{
					return false;
				}
				if (!Match(132))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			statement = new UnstructuredErrorOnErrorStatement(onErrorType, handlerLabel, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 159 may be followed by token 132, by a label (an identifier or token 11), or by
		// nothing. The label stays null in the first and last cases.
		if (TokenIs(LookAheadToken, 159))
		{
			Expression resumeLabel = null;

			if (!Match(159))
			{
				return false;
			}
			if (TokenIs(LookAheadToken, 132))
			{
				if (!Match(132))
				{
					return false;
				}
			}
			else if (IsIdentifierToken(LookAheadToken) || TokenIs(LookAheadToken, 11))
			{
				if (!MatchLabelName(out resumeLabel))
				{
					return false;
				}
			}

			statement = new UnstructuredErrorResumeNextStatement(resumeLabel, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 102 followed by a required label name. The GotoStatement is given null for its
		// first argument.
		if (TokenIs(LookAheadToken, 102))
		{
			Expression gotoLabel;

			if (!Match(102))
			{
				return false;
			}
			if (!MatchLabelName(out gotoLabel))
			{
				return false;
			}

			statement = new GotoStatement(null, gotoLabel, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 91 must be followed by one of eight block tokens. ExitStatement does not record
		// which one.
		if (TokenIs(LookAheadToken, 91))
		{
			if (!Match(91))
			{
				return false;
			}

			if (TokenIs(LookAheadToken, 80))
			{
				if (!Match(80))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 94))
			{
				if (!Match(94))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 190))
			{
				if (!Match(190))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 162))
			{
				if (!Match(162))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 173))
			{
				if (!Match(173))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 96))
			{
				if (!Match(96))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 151))
			{
				if (!Match(151))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 179))
			{
				if (!Match(179))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			statement = new ExitStatement(new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 63 must be followed by token 80, 94 or 190. ContinueStatement does not record
		// which one.
		if (TokenIs(LookAheadToken, 63))
		{
			if (!Match(63))
			{
				return false;
			}

			if (TokenIs(LookAheadToken, 80))
			{
				if (!Match(80))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 94))
			{
				if (!Match(94))
				{
					return false;
				}
			}
			else if (TokenIs(LookAheadToken, 190))
			{
				if (!Match(190))
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			statement = new ContinueStatement(new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 170 alone produces a BranchStatement of type Stop.
		if (TokenIs(LookAheadToken, 170))
		{
			if (!Match(170))
			{
				return false;
			}
			statement = new BranchStatement(BranchStatementType.Stop, new TextRange(startOffset, Token.EndOffset));
			MatchStatementTerminator();
			return true;
		}

		// Token 160 with an optional value. The value stays null when nothing expression-like
		// follows.
		if (TokenIs(LookAheadToken, 160))
		{
			Expression returnExpression = null;

			if (!Match(160))
			{
				return false;
			}
			if (IsInMultiMatchSet(24, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchExpression(out returnExpression))
				{
					return false;
				}
			}

			statement = new ReturnStatement(returnExpression, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// Token 156 begins an array redimension with one or more clauses separated by 205, each
		// added in order.
		if (TokenIs(LookAheadToken, 156))
		{
			ArrayRedimClause redimClause;

			statement = new ArrayRedimStatement();
			statement.StartOffset = startOffset;

			if (!Match(156))
			{
				return false;
			}

			// When the first two lookahead tokens are both 20, one identifier is consumed with
			// MatchSimpleIdentifier before the clauses and is not stored.
			if (TokenIs(LookAheadToken, 20))
			{
				if (TokenIs(GetLookAheadToken(2), 20))
				{
					if (!MatchSimpleIdentifier())
					{
						return false;
					}
				}
			}

			if (!MatchRedimClause(out redimClause))
			{
				return false;
			}
			((ArrayRedimStatement)statement).Clauses.Add(redimClause);

			while (TokenIs(LookAheadToken, 205))
			{
				if (!Match(205))
				{
					return false;
				}
				if (!MatchRedimClause(out redimClause))
				{
					return false;
				}
				((ArrayRedimStatement)statement).Clauses.Add(redimClause);
			}

			statement.EndOffset = Token.EndOffset;
			MatchStatementTerminator();
			return true;
		}

		// Token 88 takes one or more expressions separated by 205, each added in order to an
		// ArrayEraseStatement.
		if (TokenIs(LookAheadToken, 88))
		{
			Expression eraseExpression;

			if (!Match(88))
			{
				return false;
			}

			statement = new ArrayEraseStatement();
			statement.StartOffset = startOffset;

			if (!MatchExpression(out eraseExpression))
			{
				return false;
			}
			((ArrayEraseStatement)statement).Expressions.Add(eraseExpression);

			while (TokenIs(LookAheadToken, 205))
			{
				if (!Match(205))
				{
					return false;
				}
				if (!MatchExpression(out eraseExpression))
				{
					return false;
				}
				((ArrayEraseStatement)statement).Expressions.Add(eraseExpression);
			}

			statement.EndOffset = Token.EndOffset;
			MatchStatementTerminator();
			return true;
		}

		// Token 186 begins a using block. Its single resource is either a variable declaration or
		// a plain expression.
		if (TokenIs(LookAheadToken, 186))
		{
			Statement usingBlock = null;
			Expression usingExpression = null;
			AstNodeList resources = new AstNodeList(null);

			if (!Match(186))
			{
				return false;
			}

			LocalVariableDeclaration usingDeclaration = new LocalVariableDeclaration();
			usingDeclaration.StartOffset = LookAheadToken.StartOffset;

			// When a declarator is ahead, all declarators separated by 205 go into one
			// declaration, and that declaration is the resource. Otherwise the resource is one
			// expression.
			if (IsVariableDeclaratorAhead())
			{
				if (!MatchVariableDeclarator(null, usingDeclaration))
				{
					return false;
				}
				while (TokenIs(LookAheadToken, 205))
				{
					if (!Match(205))
					{
						return false;
					}
					if (!MatchVariableDeclarator(null, usingDeclaration))
					{
						return false;
					}
				}
				usingDeclaration.EndOffset = Token.EndOffset;
				resources.Add(usingDeclaration);
			}
			else
			{
				if (!MatchExpression(out usingExpression))
				{
					return false;
				}
				resources.Add(usingExpression);
			}

			MatchStatementTerminator();
			if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207)
				|| IsMemberAccessAhead(true) || IsIfOperatorAhead()
				|| (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
			{
				if (!MatchBlock(out usingBlock))
				{
					return false;
				}
			}

			SkipToEndOfBlock(186);
			statement = new UsingStatement(resources, usingBlock, new TextRange(startOffset, Token.EndOffset));
			return true;
		}

		// No branch's lookahead test passed. The method returns false having consumed only trivia.
		return false;
	}
}
}
