using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST statement node that has one child statement.
	/// </summary>
	public abstract class ChildStatementStatement : Statement {

		/// <summary>
		/// A context ID representing the child <c>Statement</c> node.
		/// </summary>
		public const byte StatementContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildStatementStatement"/> class.
		/// </summary>
		protected ChildStatementStatement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChildStatementStatement"/> class.
		/// </summary>
		/// <param name="statement">The child <see cref="Statement"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		protected ChildStatementStatement(Statement statement, TextRange textRange) : base(textRange) {
			this.Statement = statement;
		}

		/// <summary>
		/// Gets or sets the child statement.
		/// </summary>
		public Statement Statement {
			get { return this.GetChildNode(StatementContextID) as Statement; }
			set { this.ChildNodes.Replace(value, StatementContextID); }
		}
	}
}
