using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>goto</c> statement node (<c>goto label</c>, <c>goto case expression</c>, <c>goto default</c>).
	/// </summary>
	public class GotoStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>LabelName</c> child node.
		/// </summary>
		public const byte LabelNameContextID = 6;

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="GotoStatement"/> class.
		/// </summary>
		/// <param name="labelName">The label name.</param>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public GotoStatement(QualifiedIdentifier labelName, Expression expression, TextRange textRange) : base(textRange) {
			this.LabelName = labelName;
			this.Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the case expression or label expression.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets or sets the label name.
		/// </summary>
		public QualifiedIdentifier LabelName {
			get { return this.GetChildNode(LabelNameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, LabelNameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.GotoStatement; }
		}
	}
}
