using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>break</c> statement node.
	/// </summary>
	public class BreakStatement : BranchStatement {

		/// <summary>
		/// Initializes a new instance of the <see cref="BreakStatement"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public BreakStatement(TextRange textRange) : base(BranchStatementType.Break, textRange) {}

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
			get { return DotNetNodeType.BreakStatement; }
		}
	}
}
