/*
 * Builds syntax-tree nodes for Visual Basic call arguments, cast target types and the arithmetic,
 * concatenation and XML-descendant operator levels of a recursive descent parser. Each Match
 * method reads the lookahead token to choose a branch, consumes tokens with Match, and returns
 * false as soon as a required token or sub-rule fails. The operator levels form a chain:
 * concatenation calls additive, which calls modulo, then integer division, multiplicative, unary,
 * exponent, XML descendant and finally primary expressions, so deeper levels bind tighter. Node
 * ranges start at the lookahead token's start, captured before anything is consumed, and end at
 * the last consumed token.
 */
using System.Windows.Forms;

using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.DotNetParsing {
	/// <summary>
	/// Provides a recursive descent semantic parser.
	/// </summary>
	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser {
		// Methods
		protected virtual bool MatchInvocationExpression(ref QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression invocationExpression) {
			// OpenParenthesis ( ArgumentList )? CloseParenthesis
			var startOffset = invocationExpression.StartOffset;
			// The incoming expression becomes the callee inside a new InvocationExpression; its
			// start offset is copied back so the call's range begins where the callee began.
			// Because the parameter is passed by ref, the caller holds this new node even when the
			// method later returns false.
			invocationExpression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression(invocationExpression);
			invocationExpression.StartOffset = startOffset;
			QuaneniaSoftware.SyntaxEditor.AstNodeList arguments1 = null;
			// The grammar comment names token 199 OpenParenthesis; without it nothing is consumed
			// beyond this point and the result is false.
			if (!(this.Match(199))) {
				return false;
			}
			// Decides whether an argument list follows. Tokens 22 and 28 start one only when the
			// token after them is not 205 or 200, the tokens the grammar calls Comma and
			// CloseParenthesis; otherwise the parentheses are treated as empty.
			if ((this.IsInMultiMatchSet(24, this.LookAheadToken)) || (this.IsKeywordAhead()) || (this.IsMemberAccessAhead(true)) || (this.IsIfOperatorAhead())
				|| ((this.TokenIs(this.LookAheadToken, new int[] { 22, 28 })) && (!(this.TokenIs(this.GetLookAheadToken(2), new int[] { 205, 200 }))))) {
				// The arguments are attached and the end offset moved before the failure check, so
				// a partly matched list still shows up in the node the caller receives.
				bool matched = this.MatchArgumentList(out arguments1);
				((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression)(invocationExpression)).Arguments.AddRange(arguments1.ToArray());
				invocationExpression.EndOffset = this.Token.EndOffset;
				if (!matched) {
					return false;
				}
			}
			// Token 200 is the CloseParenthesis of the grammar comment; on success the end offset
			// moves to it.
			if (!(this.Match(200))) {
				return false;
			}
			{
				invocationExpression.EndOffset = this.Token.EndOffset;
				return true;
			}
		}

		/// <summary>
		/// Returns a list that is always created, even on failure, so callers can read it without a
		/// null check. Each entry is an ArgumentExpression with no parameter modifiers, an optional
		/// name and a range running from the start of its name, or of its value when unnamed, to
		/// the end of its value.
		/// </summary>
		protected virtual bool MatchArgumentList(out QuaneniaSoftware.SyntaxEditor.AstNodeList arguments) {
			// Expression ( Comma Expression )*
			arguments = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
			var startOffset = this.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier refParameterName = null;
			// A keyword followed two tokens later by token 208 is read as a named argument: the
			// keyword becomes refParameterName and 208 is consumed before the value.
			if ((this.IsKeywordAhead() && this.TokenIs(this.GetLookAheadToken(2), 208))) {
				if (!(this.MatchIdentifierOrKeyword(out refParameterName))) {
					return false;
				}
				if (!(this.Match(208))) {
					return false;
				}
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
			bool matched = this.MatchExpression(out expression);
			// The first argument is added whenever an expression was produced, even if
			// MatchExpression reported failure; the loop below then does not run and the failure
			// is returned.
			if (expression != null) {
				arguments.Add(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArgumentExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ParameterModifiers.None, refParameterName, expression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset)));
			}
			// Token 205 separates arguments. Each pass resets the start offset and the name so one
			// argument's name never carries over to the next.
			while (matched && this.TokenIs(this.LookAheadToken, 205)) {
				startOffset = this.LookAheadToken.StartOffset;
				refParameterName = null;
				if (!(this.Match(205))) {
					return false;
				}
				if ((this.IsKeywordAhead() && this.TokenIs(this.GetLookAheadToken(2), 208))) {
					if (!(this.MatchIdentifierOrKeyword(out refParameterName))) {
						return false;
					}
					if (!(this.Match(208))) {
						return false;
					}
				}
				// Unlike the first argument, a failed value here ends the method at once without
				// adding anything for this argument.
				if (!(this.MatchExpression(out expression))) {
					return false;
				}
				{
					arguments.Add(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArgumentExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ParameterModifiers.None, refParameterName, expression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset)));
				}
			}
			return matched;
		}

		/// <summary>
		/// Accepts exactly one token from sixteen kinds and wraps it in a TypeReference whose range
		/// is that token's text range. Any other lookahead returns false with dataType left null
		/// and nothing consumed.
		/// </summary>
		protected virtual bool MatchCastTarget(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference dataType) {
			dataType = null;
			if (this.TokenIs(this.LookAheadToken, 51)) {
				if (!(this.Match(51))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 52)) {
				if (!(this.Match(52))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 53)) {
				if (!(this.Match(53))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 54)) {
				if (!(this.Match(54))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 56)) {
				if (!(this.Match(56))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 55)) {
				if (!(this.Match(55))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 58)) {
				if (!(this.Match(58))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 60)) {
				if (!(this.Match(60))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 61)) {
				if (!(this.Match(61))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 64)) {
				if (!(this.Match(64))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 65)) {
				if (!(this.Match(65))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 66)) {
				if (!(this.Match(66))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 67)) {
				if (!(this.Match(67))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 69)) {
				if (!(this.Match(69))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 70)) {
				if (!(this.Match(70))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else if (this.TokenIs(this.LookAheadToken, 71)) {
				if (!(this.Match(71))) {
					return false;
				}
				dataType = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), this.Token.TextRange);
			} else {
				// No branch matched, so the lookahead is not a cast target.
				return false;
			}
			return true;
		}

		/// <summary>
		/// An optional leading Addition or Subtraction token wraps the whole exponent-level
		/// operand. Example: for -2 ^ 3 the sign is consumed first, MatchExponentOperatorExpression
		/// builds Exponentiation(2, 3), and the result is a Subtraction UnaryExpression around that
		/// node.
		/// </summary>
		protected virtual bool MatchUnaryExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// ( Addition | Subtraction )? ExponentOperatorExpression
			var unaryOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.None;
			expression = null;
			if (this.TokenIs(this.LookAheadToken, 215)) {
				if (!(this.Match(215))) {
					return false;
				}
				unaryOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Addition;
			} else if (this.TokenIs(this.LookAheadToken, 216)) {
				if (!(this.Match(216))) {
					return false;
				}
				unaryOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Subtraction;
			} else {
				// just epsilon
			}
			if (!(this.MatchExponentOperatorExpression(out expression))) {
				return false;
			}
			{
				// With no sign the operand is returned unchanged, so no UnaryExpression is
				// created.
				if ((unaryOperator != (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.None))) {
					var unaryOperatorCopy = unaryOperator;
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.UnaryExpression(unaryOperatorCopy, expression);
				}
				return true;
			}
		}

		/// <summary>
		/// Addition and subtraction sit above modulo. Example: for a + b * c the first call ends
		/// after a because the lookahead is +, then the recursive call below builds Multiply(b, c),
		/// giving Addition(a, Multiply(b, c)).
		/// </summary>
		protected virtual bool MatchAdditiveExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// ModuloOperatorExpression ( (Addition | Subtraction) AdditiveExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchModuloOperatorExpression(out expression))) {
				return false;
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
			while ((this.TokenIs(this.LookAheadToken, 215) || this.TokenIs(this.LookAheadToken, 216))) {
				var additiveOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.None;
				if (this.TokenIs(this.LookAheadToken, 215)) {
					if (!(this.Match(215))) {
						return false;
					}
					additiveOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Addition;
				} else if (this.TokenIs(this.LookAheadToken, 216)) {
					if (!(this.Match(216))) {
						return false;
					}
					additiveOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Subtraction;
				} else {
					return false;
				}
				// The right operand is parsed by this same method, so it absorbs any further + or
				// - tokens of the chain before control returns here.
				if (!(this.MatchAdditiveExpression(out operandExpression))) {
					return false;
				}
				{
					// The new node's range runs from the captured start offset to the last
					// consumed token, covering the left operand, operator and right operand.
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(additiveOperator, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// Multiply (token 214) and Division (token 217) sit above unary expressions, so signed
		/// operands such as a * -b are accepted.
		/// </summary>
		protected virtual bool MatchMultiplicativeExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// UnaryExpression ( (Multiply | Divide) MultiplicativeExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchUnaryExpression(out expression))) {
				return false;
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
			while ((this.TokenIs(this.LookAheadToken, 214) || this.TokenIs(this.LookAheadToken, 217))) {
				var multiplicativeOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.None;
				if (this.TokenIs(this.LookAheadToken, 214)) {
					if (!(this.Match(214))) {
						return false;
					}
					multiplicativeOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Multiply;
				} else if (this.TokenIs(this.LookAheadToken, 217)) {
					if (!(this.Match(217))) {
						return false;
					}
					multiplicativeOperator = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Division;
				} else {
					return false;
				}
				// Recursing into the same level makes the right operand take all following * and /
				// tokens.
				if (!(this.MatchMultiplicativeExpression(out operandExpression))) {
					return false;
				}
				{
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(multiplicativeOperator, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// Token 218 produces IntegerDivision nodes; operands come from the multiplicative level,
		/// so a * b \ c groups the product before the integer division.
		/// </summary>
		protected virtual bool MatchIntegerDivisionOperatorExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// MultiplicativeExpression ( IntegerDivide IntegerDivisionOperatorExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchMultiplicativeExpression(out expression))) {
				return false;
			}
			while (this.TokenIs(this.LookAheadToken, 218)) {
				if (!(this.Match(218))) {
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
				if (!(this.MatchIntegerDivisionOperatorExpression(out operandExpression))) {
					return false;
				}
				{
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.IntegerDivision, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// Token 123 produces Modulus nodes over integer-division operands, making this the
		/// tightest level that additive expressions call directly.
		/// </summary>
		protected virtual bool MatchModuloOperatorExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// IntegerDivisionOperatorExpression ( Modulo ModuloOperatorExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchIntegerDivisionOperatorExpression(out expression))) {
				return false;
			}
			while (this.TokenIs(this.LookAheadToken, 123)) {
				if (!(this.Match(123))) {
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
				if (!(this.MatchModuloOperatorExpression(out operandExpression))) {
					return false;
				}
				{
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Modulus, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// At most one token 212 is handled here; a chain such as a 212 b 212 c is built by
		/// recursion as ColonColon(a, ColonColon(b, c)). Primary expressions are requested with
		/// true as their first argument.
		/// </summary>
		protected virtual bool MatchXmlDescendantExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// PrimaryExpression ( XmlDescendant XmlDescendantExpression )?
			expression = null;
			if (!(this.MatchPrimaryExpression(true, out expression))) {
				return false;
			}
			if (this.TokenIs(this.LookAheadToken, 212)) {
				if (!(this.Match(212))) {
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression rightExpression;
				if (!(this.MatchXmlDescendantExpression(out rightExpression))) {
					return false;
				}
				{
					// The range starts at the left operand's own start offset rather than at a
					// captured lookahead offset.
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.ColonColon, expression, rightExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(expression.StartOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// Token 219 produces Exponentiation nodes. This level sits below unary, so a sign before
		/// the base applies to the whole power, as traced in MatchUnaryExpression.
		/// </summary>
		protected virtual bool MatchExponentOperatorExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// XmlDescendantExpression ( Caret ExponentOperatorExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchXmlDescendantExpression(out expression))) {
				return false;
			}
			while (this.TokenIs(this.LookAheadToken, 219)) {
				if (!(this.Match(219))) {
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
				if (!(this.MatchExponentOperatorExpression(out operandExpression))) {
					return false;
				}
				{
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Exponentiation, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}

		/// <summary>
		/// Token 213 produces StringConcatenation nodes over additive operands, so a + b &amp; c
		/// concatenates the sum with c. Recursion nests to the right: a &amp; b &amp; c becomes
		/// StringConcatenation(a, StringConcatenation(b, c)).
		/// </summary>
		protected virtual bool MatchConcatenationOperatorExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
			// AdditiveExpression ( Ampersand ConcatenationOperatorExpression )*
			var startOffset = this.LookAheadToken.StartOffset;
			if (!(this.MatchAdditiveExpression(out expression))) {
				return false;
			}
			while (this.TokenIs(this.LookAheadToken, 213)) {
				if (!(this.Match(213))) {
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression operandExpression;
				// A failure inside the right operand is returned directly and the partly built
				// node is discarded, though the out parameter still holds the left operand.
				if (!(this.MatchConcatenationOperatorExpression(out operandExpression))) {
					return false;
				}
				{
					expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.StringConcatenation, expression, operandExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				}
			}
			return true;
		}
	}
}
