using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query ordering node.
	/// </summary>
	public class Ordering : AstNode {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		private OrderingDirection direction;

		/// <summary>
		/// Initializes a new instance of the <see cref="Ordering"/> class.
		/// </summary>
		public Ordering() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the direction.
		/// </summary>
		public OrderingDirection Direction {
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets the key expression.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.Ordering; }
		}
	}
}
