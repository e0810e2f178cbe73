namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an AddressOf expression.
	/// </summary>
	public class AddressOfExpression : ChildExpressionExpression {

		/// <summary>
		/// Initializes a new instance of the <see cref="AddressOfExpression" /> class.
		/// </summary>
		/// <param name="childExpression">The expression that names the method.</param>
		/// <param name="textRange">The text range.</param>
		public AddressOfExpression(Expression childExpression, TextRange textRange) : base(childExpression, textRange) {
		}

		/// <summary>
		/// Accepts and performs processing on a node visitor.
		/// </summary>
		/// <param name="visitor">The object visiting the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AddressOfExpression; }
		}
	}
}
