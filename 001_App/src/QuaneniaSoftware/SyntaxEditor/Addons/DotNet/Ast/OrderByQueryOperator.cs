using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>orderby</c> operator node.
	/// </summary>
	public class OrderByQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing a <c>Ordering</c> child node.
		/// </summary>
		public const byte OrderingContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="OrderByQueryOperator"/> class.
		/// </summary>
		public OrderByQueryOperator() {}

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
			get { return DotNetNodeType.OrderByQueryOperator; }
		}

		/// <summary>
		/// Gets the orderings.
		/// </summary>
		public IAstNodeList Orderings {
			get { return new AstNodeListWrapper(this, OrderingContextID); }
		}
	}
}
