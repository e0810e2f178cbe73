using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>checked</c> statement node.
	/// </summary>
	public class CheckedStatement : ChildStatementStatement {

		/// <summary>
		/// Initializes a new instance of the <see cref="CheckedStatement"/> class.
		/// </summary>
		/// <param name="statement">The child <see cref="Statement"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public CheckedStatement(Statement statement, TextRange textRange) : base(statement, textRange) {}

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
			get { return DotNetNodeType.CheckedStatement; }
		}
	}
}
