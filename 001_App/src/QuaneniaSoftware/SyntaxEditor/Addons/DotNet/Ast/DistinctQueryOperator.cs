using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	public class DistinctQueryOperator : AstNode {

		/// <summary>
		/// Initializes a new instance of the <see cref="DistinctQueryOperator"/> class.
		/// </summary>
		public DistinctQueryOperator() {}

		/// <summary>
		/// Accepts the visit of the specified <see cref="AstVisitor"/>.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> that will visit the node.</param>
		/// <remarks>
		/// Consumers of <see cref="AstNode"/> objects should not call
		/// this method directly.  This method is a callback method
		/// that is used in conjunction with the double-dispatch architecture
		/// of the <see cref="AstVisitor"/> mechanism.
		/// </remarks>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);

			if (childVisit)
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DistinctQueryOperator; }
		}
	}
}
