using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents a query operator that takes a given count of elements (<c>Take</c>).
	/// </summary>
	public class TakeQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="TakeQueryOperator"/> class.
		/// </summary>
		public TakeQueryOperator() {}

		/// <summary>
		/// Accepts the visit of the specified <see cref="AstVisitor"/>.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> that will visit the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);

			if (childVisit)
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the expression that gives the count of elements to take.
		/// </summary>
		/// <value>The count expression.</value>
		public Expression Expression {
			get { return GetChildNode(TakeQueryOperator.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, TakeQueryOperator.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.TakeQueryOperator; }
		}
	}
}
