using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App.Parsing.CSharp {
	/// <summary>
	/// Provides methods to test for the existence of specific grammar within a file.
	/// </summary>
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

		/// <summary>
		/// Returns whether the specified text at the given offset fits a conditional OR expression.
		/// </summary>
		/// <param name="expression">When this method returns, contains the parsed expression or <c>null</c> if the expression was not matched.</param>
		/// <returns><c>true</c> if a conditional OR expression was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchConditionalOrExpression(out Expression expression) {
			// ConditionalOrExpression
			//		ConditionalAndExpression
			//		ConditionalOrExpression || ConditionalAndExpression
			int startOffset = this.LookAheadToken.StartOffset;
			if (!this.MatchConditionalAndExpression(out expression))
				return false;

			while (this.TokenIs(this.LookAheadToken, 150)) {
				if (!this.Match(150))
					return false;

				Expression rightExpression;
				// The right side recurses into the OR rule rather than the AND rule, so "a || b ||
				// c" nests as a || (b || c), and the loop usually runs once because the recursion
				// consumes later operators.
				if (!this.MatchConditionalOrExpression(out rightExpression))
					return false;

				// Each node spans from the offset where the left operand began to the end of the
				// token just consumed, so chained nodes all share one start.
				expression = new BinaryExpression(OperatorType.ConditionalOr, expression, rightExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
			}

			return true;
		}

		/// <summary>
		/// Returns whether the specified text at the given offset fits a conditional expression.
		/// </summary>
		/// <param name="expression">When this method returns, contains the parsed expression or <c>null</c> if the expression was not matched.</param>
		/// <returns><c>true</c> if a conditional expression was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchConditionalExpression(out Expression expression) {
			// ConditionalExpression
			//		ConditionalOrExpression
			//		ConditionalOrExpression ? Expression : Expression
			int startOffset = this.LookAheadToken.StartOffset;
			if (!this.MatchConditionalOrExpression(out expression))
				return false;

			// The coalescing step runs before the conditional check, so "a ?? b ? c : d" takes b
			// as the start of the right side and the conditional is handled inside that recursive
			// expression.
			if (this.TokenIs(this.LookAheadToken, 166)) {
				if (!this.Match(166))
					return false;

				Expression rightExpression;
				bool rightResult = this.MatchExpression(out rightExpression);
				// The partial right operand is still attached when matching fails, so the tree
				// keeps what was parsed for editor features before the failure is reported.
				if (rightExpression != null)
					expression = new BinaryExpression(OperatorType.NullCoalescing, expression, rightExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				if (!rightResult)
					return false;
			}

			if (this.TokenIs(this.LookAheadToken, 146)) {
				if (!this.Match(146))
					return false;

				Expression trueExpression;
				if (!this.MatchExpression(out trueExpression)) {
					if (trueExpression != null)
						expression = new ConditionalExpression(expression, trueExpression, null, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
					return false;
				}

				// The colon is required; without it the method fails and the condition node is not
				// built.
				if (!this.Match(130))
					return false;

				Expression falseExpression;
				bool falseResult = this.MatchExpression(out falseExpression);
				if (falseExpression != null)
					expression = new ConditionalExpression(expression, trueExpression, falseExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
				if (!falseResult)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns whether the specified text at the given offset fits an assignment operator.
		/// </summary>
		/// <param name="type">When this method returns, contains the parsed enumeration token type or <see cref="OperatorType.None"/> if the enumeration was not matched.</param>
		/// <returns><c>true</c> if an assignment operator was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchAssignmentOperator(out OperatorType type) {
			// AssignmentOperator
			//		=
			//		+=
			//		-=
			//		*=
			//		/=
			//		%=
			//		&=
			//		|=
			//		^=
			//		<<=
			//		>>=
			type = OperatorType.None;
			// Plain assignment returns true with the type left as None; callers tell it apart from
			// compound assignment by that value.
			if (this.TokenIs(this.LookAheadToken, 143)) {
				if (!this.Match(143))
					return false;

				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 156)) {
				if (!this.Match(156))
					return false;

				type = OperatorType.Addition;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 157)) {
				if (!this.Match(157))
					return false;

				type = OperatorType.Subtraction;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 158)) {
				if (!this.Match(158))
					return false;

				type = OperatorType.Multiply;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 159)) {
				if (!this.Match(159))
					return false;

				type = OperatorType.Division;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 160)) {
				if (!this.Match(160))
					return false;

				type = OperatorType.Modulus;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 161)) {
				if (!this.Match(161))
					return false;

				type = OperatorType.BitwiseAnd;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 162)) {
				if (!this.Match(162))
					return false;

				type = OperatorType.BitwiseOr;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 163)) {
				if (!this.Match(163))
					return false;

				type = OperatorType.ExclusiveOr;
				return true;
			}
			else if (this.TokenIs(this.LookAheadToken, 164)) {
				if (!this.Match(164))
					return false;

				type = OperatorType.LeftShift;
				return true;
			}
			else if (this.IsRightShiftAssignmentAhead()) {
				if (!this.Match(145))
					return false;

				if (!this.Match(155))
					return false;

				type = OperatorType.RightShift;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns whether the specified text at the given offset fits a non-assignment expression.
		/// </summary>
		/// <param name="expression">When this method returns, contains the parsed expression or <c>null</c> if the expression was not matched.</param>
		/// <returns><c>true</c> if a non-assignment expression was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchNonAssignmentExpression(out Expression expression) {
			// NonAssignmentExpression
			//		LambdaExpression
			//		QueryExpression
			//		ConditionalExpression
			expression = null;
			// These lookahead checks pick the branch before anything is consumed; on a miss
			// nothing is matched and the output stays null.
			if (this.IsLambdaExpressionStart())
				return this.MatchLambdaExpression(out expression);

			if (this.IsQueryExpressionStart())
				return this.MatchQueryExpression(out expression);

			if (this.IsInMultiMatchSet(0, this.LookAheadToken) ||
				this.IsDefaultValueExpressionStart() ||
				this.TokenIs(this.LookAheadToken, 21)) {
				if (!this.MatchConditionalExpression(out expression))
					return false;
			}
			else {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns whether the specified text at the given offset fits an expression.
		/// </summary>
		/// <param name="expression">When this method returns, contains the parsed expression or <c>null</c> if the expression was not matched.</param>
		/// <returns><c>true</c> if an expression was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchExpression(out Expression expression) {
			// Expression
			//		NonAssignmentExpression
			//		Unary AssignmentOperator Expression
			int startOffset = this.LookAheadToken.StartOffset;
			if (!this.MatchNonAssignmentExpression(out expression))
				return false;

			// Only expressions that can be assignment targets go on to look for an assignment
			// operator; conditional, type-test and try-cast results are returned as they are.
			if ((expression != null) &&
				!(expression is ConditionalExpression) &&
				!(expression is IsTypeOfExpression) &&
				!(expression is TryCastExpression)) {
				// The check of set 10 or the pair must cover every token MatchAssignmentOperator
				// accepts, otherwise an operator it knows would be left unconsumed.
				if (this.IsInMultiMatchSet(10, this.LookAheadToken) || this.IsRightShiftAssignmentAhead()) {
					OperatorType type;
					if (!this.MatchAssignmentOperator(out type))
						return false;

					Expression rightExpression;
					// Recursion makes assignment right-associative: "a = b = c" builds a = (b =
					// c).
					bool rightResult = this.MatchExpression(out rightExpression);
					if (rightExpression != null)
						expression = new AssignmentExpression(type, expression, rightExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
					if (!rightResult)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns whether the specified text at the given offset fits a statement.
		/// </summary>
		/// <param name="statement">When this method returns, contains the parsed statement or <c>null</c> if the statement was not matched.</param>
		/// <returns><c>true</c> if a statement was found; otherwise, <c>false</c>.</returns>
		protected virtual bool MatchStatement(out Statement statement) {
			// Statement
			//		LocalVariableDeclaration ;
			//		LocalConstantDeclaration ;
			//		LabeledStatement
			//		EmbeddedStatement
			statement = null;
			if (this.TokenIs(this.LookAheadToken, 49)) {
				if (!this.MatchLocalConstantDeclaration(out statement))
					return false;

				// The trailing token 132 is matched without checking its result, so a missing
				// terminator does not fail the statement; the end offset still moves to the last
				// consumed token.
				this.Match(132);
				statement.EndOffset = this.Token.EndOffset;
			}
			else {
				if (this.IsTypeThenToken(130)) {
					if (!this.MatchLabeledStatement(out statement))
						return false;
				}
				else if (this.IsLocalVariableDeclarationAhead() && !this.TokenIs(this.LookAheadToken, 25) && !this.TokenIs(this.LookAheadToken, 21)) {
					if (!this.MatchLocalVariableDeclaration(out statement)) {
						// A partial declaration still gets its end offset set so its range covers
						// what was read before failing.
						if (statement != null)
							statement.EndOffset = this.Token.EndOffset;
						return false;
					}

					this.Match(132);
					statement.EndOffset = this.Token.EndOffset;
				}
				else if (this.TokenIs(this.LookAheadToken, 21) ||
					this.IsInMultiMatchSet(11, this.LookAheadToken) ||
					this.IsLambdaExpressionStart() ||
					this.IsQueryExpressionStart() ||
					this.IsDefaultValueExpressionStart()) {
					if (!this.MatchEmbeddedStatement(out statement))
						return false;
				}
				else {
					return false;
				}
			}

			return true;
		}
	}

}
