using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST expression node that has one child expression.
	/// </summary>
	public abstract class ChildExpressionExpression : Expression {

		/// <summary>
		/// A context ID representing the child <c>Expression</c> node.
		/// </summary>
		public const byte ExpressionContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildExpressionExpression"/> class; the node takes the text range of the expression.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		protected ChildExpressionExpression(Expression expression) {
			if (expression != null)
				this.TextRange = expression.TextRange;
			this.Expression = expression;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildExpressionExpression"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		protected ChildExpressionExpression(Expression expression, TextRange textRange) : base(textRange) {
			this.Expression = expression;
		}

		/// <summary>
		/// Gets or sets the child expression.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}
	}
}
