using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST expression statement node.
	/// </summary>
	public class StatementExpression : Statement {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="StatementExpression"/> class; the node takes the text range of the expression.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		public StatementExpression(Expression expression) {
			if (expression != null)
				this.TextRange = expression.TextRange;
			this.Expression = expression;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatementExpression"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public StatementExpression(Expression expression, TextRange textRange) : base(textRange) {
			this.Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the expression.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.StatementExpression; }
		}
	}
}
