using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents a query operator that skips a given count of elements (<c>Skip</c>).
	/// </summary>
	public class SkipQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="SkipQueryOperator"/> class.
		/// </summary>
		public SkipQueryOperator() {}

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
		/// Gets or sets the expression that gives the count of elements to skip.
		/// </summary>
		/// <value>The count expression.</value>
		public Expression Expression {
			get { return GetChildNode(SkipQueryOperator.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, SkipQueryOperator.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.SkipQueryOperator; }
		}
	}
}
