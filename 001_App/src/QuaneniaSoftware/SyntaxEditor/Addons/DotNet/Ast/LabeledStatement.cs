using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST labeled statement node.
	/// </summary>
	public class LabeledStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>Label</c> child node.
		/// </summary>
		public const byte LabelContextID = 6;

		/// <summary>
		/// A context ID representing the <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="LabeledStatement"/> class.
		/// </summary>
		/// <param name="label">The label.</param>
		/// <param name="statement">The child <see cref="Statement"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public LabeledStatement(Expression label, Statement statement, TextRange textRange) : base(textRange) {
			this.Label = label;
			this.Statement = statement;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the label (a simple name, or a line number in Visual Basic).
		/// </summary>
		public Expression Label {
			get { return this.GetChildNode(LabelContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LabelContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.LabeledStatement; }
		}

		/// <summary>
		/// Gets or sets the labeled statement.
		/// </summary>
		public Statement Statement {
			get { return this.GetChildNode(StatementContextID) as Statement; }
			set { this.ChildNodes.Replace(value, StatementContextID); }
		}
	}
}
