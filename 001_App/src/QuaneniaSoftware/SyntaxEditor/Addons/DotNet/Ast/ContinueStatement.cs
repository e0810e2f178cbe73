using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an AST continue statement node.
	/// </summary>
	public class ContinueStatement : BranchStatement {

		/// <summary>
		/// Initializes a new instance of the <c>ContinueStatement</c> class.
		/// </summary>
		/// <param name="position">The <c>TextRange</c> source position of the node.</param>
		public ContinueStatement(TextRange position) : base(BranchStatementType.Continue, position) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);
			if (childVisit) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <c>DotNetNodeType</c> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ContinueStatement; }
		}
	}
}
