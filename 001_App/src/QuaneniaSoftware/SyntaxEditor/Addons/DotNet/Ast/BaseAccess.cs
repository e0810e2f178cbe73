using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>base</c> / <c>MyBase</c> access expression node.
	/// </summary>
	public class BaseAccess : Expression {

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseAccess"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public BaseAccess(TextRange textRange) : base(textRange) {}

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
			get { return DotNetNodeType.BaseAccess; }
		}
	}
}
