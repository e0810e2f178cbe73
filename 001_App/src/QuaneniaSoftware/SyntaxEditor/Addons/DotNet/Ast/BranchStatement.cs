using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST branch statement node (<c>break</c>, <c>continue</c>, <c>End</c>, <c>Exit</c>, <c>Stop</c>).
	/// </summary>
	public class BranchStatement : Statement {

		private BranchStatementType branchStatementType;

		/// <summary>
		/// Initializes a new instance of the <see cref="BranchStatement"/> class.
		/// </summary>
		/// <param name="branchStatementType">The <see cref="BranchStatementType"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public BranchStatement(BranchStatementType branchStatementType, TextRange textRange) : base(textRange) {
			this.branchStatementType = branchStatementType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the type of the branch.
		/// </summary>
		public BranchStatementType BranchStatementType {
			get { return branchStatementType; }
			set { branchStatementType = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.BranchStatement; }
		}
	}
}
