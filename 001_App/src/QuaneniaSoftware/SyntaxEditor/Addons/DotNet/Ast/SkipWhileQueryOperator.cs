using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents a query operator that skips elements while a condition holds (<c>Skip While</c>).
	/// </summary>
	public class SkipWhileQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="SkipWhileQueryOperator"/> class.
		/// </summary>
		public SkipWhileQueryOperator() {}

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
		/// Gets or sets the expression that gives the condition.
		/// </summary>
		/// <value>The condition expression.</value>
		public Expression Expression {
			get { return GetChildNode(SkipWhileQueryOperator.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, SkipWhileQueryOperator.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.SkipWhileQueryOperator; }
		}
	}
}
