using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST literal expression node.
	/// </summary>
	public class LiteralExpression : Expression {

		private LiteralType literalType;
		private string text;

		/// <summary>
		/// Initializes a new instance of the <see cref="LiteralExpression"/> class.
		/// </summary>
		/// <param name="literalType">The literal type.</param>
		/// <param name="text">The text.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public LiteralExpression(LiteralType literalType, string text, TextRange textRange) : base(textRange) {
			this.literalType = literalType;
			this.text = text;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Returns the literal text as written.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The literal text.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return (text ?? this.literalType.ToString());
		}

		/// <summary>
		/// Gets or sets the type of the literal.
		/// </summary>
		public LiteralType LiteralType {
			get { return literalType; }
			set { literalType = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.LiteralExpression; }
		}

		/// <summary>
		/// Gets or sets the literal text as written.
		/// </summary>
		public string Text {
			get { return text; }
			set { text = value; }
		}
	}
}
