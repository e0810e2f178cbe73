using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>switch</c> / <c>Select Case</c> statement node.
	/// </summary>
	public class SwitchStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 6;

		/// <summary>
		/// A context ID representing a <c>Section</c> child node.
		/// </summary>
		public const byte SectionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="SwitchStatement"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public SwitchStatement(Expression expression, TextRange textRange) : base(textRange) {
			this.Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the expression switched on.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.SwitchStatement; }
		}

		/// <summary>
		/// Gets the switch sections.
		/// </summary>
		public IAstNodeList Sections {
			get { return new AstNodeListWrapper(this, SectionContextID); }
		}
	}
}
