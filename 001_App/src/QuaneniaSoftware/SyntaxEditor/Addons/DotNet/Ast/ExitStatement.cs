namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an exit statement.
	/// </summary>
	public class ExitStatement : BranchStatement {
		/// <summary>
		/// Initializes a new instance of the <see cref="ExitStatement" /> class.
		/// </summary>
		/// <param name="textRange">The text range.</param>
		public ExitStatement(TextRange textRange) : base(BranchStatementType.Exit, textRange) {
		}

		/// <summary>
		/// Accepts and performs processing on a node visitor.
		/// </summary>
		/// <param name="visitor">The object visiting the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ExitStatement; }
		}
	}
}
