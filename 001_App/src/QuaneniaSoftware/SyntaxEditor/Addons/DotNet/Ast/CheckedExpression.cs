using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>checked</c> expression node.
	/// </summary>
	public class CheckedExpression : ChildExpressionExpression {

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckedExpression"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public CheckedExpression(Expression expression, TextRange textRange) : base(expression, textRange) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.CheckedExpression; }
		}
	}
}
