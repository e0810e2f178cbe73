/*
 * Recursive-descent matchers for C# unary and binary operator expressions, from unary operators up
 * to conditional AND, each building expression nodes for the syntax tree. Every binary level first
 * matches its operand from the next tighter level, then loops over its own operators and matches
 * the right operand by calling itself. A level fails if one of its own operators is still next
 * after the loop. Each method reads LookAheadToken to pick a branch and calls Match to consume
 * tokens. Node ranges run from the start offset captured on entry to Token.EndOffset at the moment
 * the node is built.
 */
using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

#pragma warning disable 162
#pragma warning disable 219


namespace App.Parsing.CSharp {

	/// <summary>
	/// Represents a semantic parser that returns an abstract syntax tree for a description of the C#
	/// language on MSDN available at http://msdn.microsoft.com/library/default.asp?url=/library/en-us/csspec/html/vclrfcsharpspec_Start.asp.
	/// </summary>
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser {

		/// <summary>
		/// Picks one branch from the next token and recurses for every prefix operator, so "- - x"
		/// becomes two nested unary minus nodes. The cast test runs before the primary-expression
		/// test, so a parenthesised type followed by an operand is treated as a cast rather than a
		/// parenthesised expression.
		/// </summary>
		protected virtual bool MatchUnaryExpression(out Expression result) {
			result = null;
			int startOffset = LookAheadToken.StartOffset;
			
			// The try/finally lets every branch return early while still stamping the node's range
			// on the way out.
			try {
				// Unary plus
				if (TokenIs(LookAheadToken, DotNetTokenType.Plus)) {
					if (!Match(DotNetTokenType.Plus)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.Addition, result);
				}			// Unary minus
				else if (TokenIs(LookAheadToken, DotNetTokenType.Minus)) {
					if (!Match(DotNetTokenType.Minus)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.Subtraction, result);
				}			// Negation
				else if (TokenIs(LookAheadToken, DotNetTokenType.Negation)) {
					if (!Match(DotNetTokenType.Negation)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.Negation, result);
				}			// Ones Complement
				else if (TokenIs(LookAheadToken, DotNetTokenType.OnesComplement)) {
					if (!Match(DotNetTokenType.OnesComplement)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.OnesComplement, result);
				}			// Pointer indirection
				else if (TokenIs(LookAheadToken, DotNetTokenType.Multiply)) {
					// The same token is binary multiply in MatchMultiplicativeExpression; here it
					// can only be a prefix because no left operand has been matched yet.
					if (!Match(DotNetTokenType.Multiply)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.PointerIndirection, result);
				}			// Address of
				else if (TokenIs(LookAheadToken, DotNetTokenType.Ampersand)) {
					// The same token is bitwise AND in MatchAndExpression.
					if (!Match(DotNetTokenType.Ampersand)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.AddressOf, result);
				}			// Pre-increment
				else if (TokenIs(LookAheadToken, DotNetTokenType.Increment)) {
					if (!Match(DotNetTokenType.Increment)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.PreIncrement, result);
				}			// Pre-decrement
				else if (TokenIs(LookAheadToken, DotNetTokenType.Decrement)) {
					if (!Match(DotNetTokenType.Decrement)) return false;
					if (!MatchUnaryExpression(out result)) return false;
					result = new UnaryExpression(OperatorType.PreDecrement, result);
				}			// Cast
				else if (IsParenthesizedCastAhead()) {
					// MatchCastExpression consumes the parentheses, the type and the operand, and
					// builds the node itself.
					if (!MatchCastExpression(out result)) return false;
				}
				else if (TokenIs(LookAheadToken, DotNetTokenType.Await)) {
					// No node is created for await: result is the operand node, and the finally
					// block widens its range back to the await token.
					if (!Match(DotNetTokenType.Await)) return false;
					if (!MatchUnaryExpression(out result)) return false;
				}			// Primary expression
				else if (this.IsInMultiMatchSet(9, LookAheadToken) || IsDefaultValueExpressionStart()) {
					if (!MatchPrimaryExpression(out result)) return false;
				}
				else {
					// Fails with result still null, so the finally block leaves offsets untouched.
					return false;
				}			return true;
			}
			finally {
				// Runs on success and on any failure after a node was built, overwriting ranges
				// set by constructors with the full span, prefix tokens included.
				if (result != null) {
					result.StartOffset = startOffset;
					result.EndOffset = Token.EndOffset;
				}
			}		}
		
		/// <summary>
		/// Expects "(", a type, ")" and then a unary operand, so "(int)-x" casts the negated x.
		/// </summary>
		protected virtual bool MatchCastExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			result = null;
			if (!Match(DotNetTokenType.LeftParenthesis)) return false;
			TypeReference typeRef;
			if (!MatchType(out typeRef)) return false;
			if (!Match(DotNetTokenType.RightParenthesis)) return false;
			// The operand is matched from the unary level, so a cast binds tighter than every
			// binary operator handled in this file.
			bool unaryMatched = this.MatchUnaryExpression(out result);
			// The cast node is built whether or not the operand matched; when the operand failed
			// it holds a null operand and false is returned.
			result = new CastExpression(typeRef, result, new TextRange(startOffset, Token.EndOffset)); return unaryMatched;		}
		
		/// <summary>
		/// Handles *, / and %, with unary expressions as operands.
		/// </summary>
		protected virtual bool MatchMultiplicativeExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchUnaryExpression(out result)) return false;
			Expression node;
			OperatorType op = OperatorType.None;
			while (true) {
				// Multiply
				if (TokenIs(LookAheadToken, DotNetTokenType.Multiply)) {
					if (!Match(DotNetTokenType.Multiply)) break;
					op = OperatorType.Multiply;
				}			// Division
				else if (TokenIs(LookAheadToken, DotNetTokenType.Divide)) {
					if (!Match(DotNetTokenType.Divide)) break;
					op = OperatorType.Division;
				}			// Modulus
				else if (TokenIs(LookAheadToken, DotNetTokenType.Modulo)) {
					if (!Match(DotNetTokenType.Modulo)) break;
					op = OperatorType.Modulus;
				}			else {
					break;
				}			
				// The right operand is matched at this same level, so "a * b / c" is built as
				// Multiply(a, Division(b, c)), and the recursive call consumes the rest of the
				// operator chain before the loop checks again.
				if (!MatchMultiplicativeExpression(out node)) return false;
				result = new BinaryExpression(op, result, node, new TextRange(startOffset, Token.EndOffset));			}
			if (TokenIs(LookAheadToken, DotNetTokenType.Multiply)
				|| TokenIs(LookAheadToken, DotNetTokenType.Divide)
				|| TokenIs(LookAheadToken, DotNetTokenType.Modulo)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles binary + and -, with multiplicative expressions as operands.
		/// </summary>
		protected virtual bool MatchAdditiveExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;
			if (!this.MatchMultiplicativeExpression(out result)) return false;
			Expression node;
			OperatorType op = OperatorType.None;
			while (true) {
				// Addition
				if (TokenIs(LookAheadToken, DotNetTokenType.Plus)) {
					if (!Match(DotNetTokenType.Plus)) break;
					op = OperatorType.Addition;
				}			// Subtraction
				else if (TokenIs(LookAheadToken, DotNetTokenType.Minus)) {
					if (!Match(DotNetTokenType.Minus)) break;
					op = OperatorType.Subtraction;
				}			else {
					break;
				}			if (!MatchAdditiveExpression(out node)) return false;
				result = new BinaryExpression(op, result, node, new TextRange(startOffset, Token.EndOffset));			}
			if (TokenIs(LookAheadToken, DotNetTokenType.Plus)
				|| TokenIs(LookAheadToken, DotNetTokenType.Minus)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles &lt;&lt; and &gt;&gt;, with additive expressions as operands.
		/// </summary>
		protected virtual bool MatchShiftExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchAdditiveExpression(out result)) return false;
			Expression node;
			OperatorType op = OperatorType.None;
			while (true) {
				// Left Shift
				if (TokenIs(LookAheadToken, DotNetTokenType.LeftShift)) {
					if (!Match(DotNetTokenType.LeftShift)) break;
					op = OperatorType.LeftShift;
				}			// Right shift
				else if (IsRightShiftAhead()) {
					// ">>" is not a single token here: it is matched as two consecutive
					// GreaterThan tokens, after IsRightShiftAhead has confirmed the pair.
					if (!Match(DotNetTokenType.GreaterThan)) return false;
					if (!Match(DotNetTokenType.GreaterThan)) return false;
					op = OperatorType.RightShift;
				}			else {
					break;
				}			
				if (!MatchShiftExpression(out node)) return false;
				result = new BinaryExpression(op, result, node, new TextRange(startOffset, Token.EndOffset));			}
			
			if (TokenIs(LookAheadToken, DotNetTokenType.LeftShift)
				|| IsRightShiftAhead()) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles &lt;, &lt;=, &gt;, &gt;=, "is" and "as", with shift expressions as operands.
		/// </summary>
		protected virtual bool MatchRelationalExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchShiftExpression(out result)) return false;
			Expression node;
			OperatorType op = OperatorType.None;
			while (true) {
				// Less Than
				if (TokenIs(LookAheadToken, DotNetTokenType.LessThan)) {
					if (!Match(DotNetTokenType.LessThan)) break;
					op = OperatorType.LessThan;
				}			// Less Than or Equal
				else if (TokenIs(LookAheadToken, DotNetTokenType.LessThanOrEqual)) {
					if (!Match(DotNetTokenType.LessThanOrEqual)) break;
					op = OperatorType.LessThanOrEqual;
				}			// Greater Than or Equal
				else if (TokenIs(LookAheadToken, DotNetTokenType.GreaterThanOrEqual)) {
					if (!Match(DotNetTokenType.GreaterThanOrEqual)) break;
					op = OperatorType.GreaterThanOrEqual;
				}			// Not a right shift
				else if (TokenIs(LookAheadToken, DotNetTokenType.GreaterThan) && !IsRightShiftAssignmentAhead()) {
					if (!Match(DotNetTokenType.GreaterThan)) break;
					op = OperatorType.GreaterThan;
				}			// Type Check
				else if (TokenIs(LookAheadToken, DotNetTokenType.Is)) {
					if (!Match(DotNetTokenType.Is)) break;
					TypeReference type;
					// "is" and "as" take a type on the right, not an expression.
					if (!MatchTypeCore(false, true, out type)) return false;
					result = new IsTypeOfExpression(result, type, new TextRange(startOffset, Token.EndOffset));
					// Skips the shared right-operand step, so "x is A is B" nests to the left: the
					// second test wraps the first IsTypeOfExpression.
					continue;
				}			// TryCast
				else if (TokenIs(LookAheadToken, DotNetTokenType.As)) {
					if (!Match(DotNetTokenType.As)) break;
					TypeReference type;
					if (!MatchTypeCore(false, true, out type)) return false;
					result = new TryCastExpression(result, type, new TextRange(startOffset, Token.EndOffset));
					continue;
				}			else {
					break;
				}			
				// Comparison operators recurse at this level, so the right operand may itself
				// contain further comparisons.
				if (!MatchRelationalExpression(out node)) return false;
				result = new BinaryExpression(op, result, node, new TextRange(startOffset, Token.EndOffset));			}
			
			// Applies the same guards as the loop, so a trailing ">" that begins a right-shift
			// assignment does not fail the rule.
			if (TokenIs(LookAheadToken, DotNetTokenType.LessThan, DotNetTokenType.LessThanOrEqual, DotNetTokenType.GreaterThanOrEqual, DotNetTokenType.Is, DotNetTokenType.As)
				|| TokenIs(LookAheadToken, DotNetTokenType.GreaterThan) && !IsRightShiftAssignmentAhead()) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles == and !=, with relational expressions as operands; "a == b != c" becomes
		/// Equality(a, Inequality(b, c)).
		/// </summary>
		protected virtual bool MatchEqualityExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchRelationalExpression(out result)) return false;
			Expression node;
			OperatorType op = OperatorType.None;
			while (true) {
				// Equality
				if (TokenIs(LookAheadToken, DotNetTokenType.Equality)) {
					if (!Match(DotNetTokenType.Equality)) break;
					op = OperatorType.Equality;
				}			// Inequality
				else if (TokenIs(LookAheadToken, DotNetTokenType.Inequality)) {
					if (!Match(DotNetTokenType.Inequality)) break;
					op = OperatorType.Inequality;
				}			else {
					break;
				}			if (!MatchEqualityExpression(out node)) return false;
				result = new BinaryExpression(op, result, node, new TextRange(startOffset, Token.EndOffset));			}
			if (TokenIs(LookAheadToken, DotNetTokenType.Equality)
				|| TokenIs(LookAheadToken, DotNetTokenType.Inequality)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles bitwise &amp;, with equality expressions as operands.
		/// </summary>
		protected virtual bool MatchAndExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchEqualityExpression(out result)) return false;
			// TokenIs is checked first so Match is only attempted when an ampersand is actually
			// next; if Match still fails, the loop ends and the check below fails the rule.
			while (TokenIs(LookAheadToken, DotNetTokenType.Ampersand) && Match(DotNetTokenType.Ampersand)) {
				Expression node;				if (!this.MatchAndExpression(out node)) return false;
				result = new BinaryExpression(OperatorType.BitwiseAnd, result, node, new TextRange(startOffset, Token.EndOffset));			}
			if (TokenIs(LookAheadToken, DotNetTokenType.Ampersand)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles ^ the same way, with bitwise AND expressions as operands.
		/// </summary>
		protected virtual bool MatchExclusiveOrExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchAndExpression(out result)) return false;
			while (TokenIs(LookAheadToken, DotNetTokenType.Caret) && Match(DotNetTokenType.Caret)) {
				Expression node;				if (!MatchExclusiveOrExpression(out node)) return false;
				result = new BinaryExpression(OperatorType.ExclusiveOr, result, node, new TextRange(startOffset, Token.EndOffset));			}
			
			if (TokenIs(LookAheadToken, DotNetTokenType.Caret)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles single | the same way, with exclusive-or expressions as operands.
		/// </summary>
		protected virtual bool MatchInclusiveOrExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchExclusiveOrExpression(out result)) return false;
			while (TokenIs(LookAheadToken, DotNetTokenType.OrSymbol) && Match(DotNetTokenType.OrSymbol)) {
				Expression node;				if (!MatchInclusiveOrExpression(out node)) return false;
				result = new BinaryExpression(OperatorType.BitwiseOr, result, node, new TextRange(startOffset, Token.EndOffset));			}
			
			if (TokenIs(LookAheadToken, DotNetTokenType.OrSymbol)) return false; // Rule is not greedy enough

			return true;
		}
		
		/// <summary>
		/// Handles &amp;&amp;, with bitwise OR expressions as operands; it is the widest level
		/// matched in this file.
		/// </summary>
		protected virtual bool MatchConditionalAndExpression(out Expression result) {
			int startOffset = LookAheadToken.StartOffset;			if (!MatchInclusiveOrExpression(out result)) return false;
			while (TokenIs(LookAheadToken, DotNetTokenType.And) && Match(DotNetTokenType.And)) {
				Expression node;				if (!MatchConditionalAndExpression(out node)) return false;
				result = new BinaryExpression(OperatorType.ConditionalAnd, result, node, new TextRange(startOffset, Token.EndOffset));			}
			if (TokenIs(LookAheadToken, DotNetTokenType.And)) return false; // Rule is not greedy enough

			return true;
		}		
		
	}

}
