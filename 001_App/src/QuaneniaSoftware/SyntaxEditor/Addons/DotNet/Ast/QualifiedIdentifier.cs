using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST qualified identifier node (a name, possibly with dots).
	/// </summary>
	public class QualifiedIdentifier : AstNode {

		private string text;

		/// <summary>
		/// Initializes a new instance of the <see cref="QualifiedIdentifier"/> class without a position.
		/// </summary>
		/// <param name="text">The identifier text.</param>
		public QualifiedIdentifier(string text) {
			this.text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QualifiedIdentifier"/> class.
		/// </summary>
		/// <param name="text">The identifier text.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public QualifiedIdentifier(string text, TextRange textRange) : base(textRange) {
			this.text = text;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Returns the identifier text.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The identifier text.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return text;
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.QualifiedIdentifier; }
		}

		/// <summary>
		/// Gets or sets the identifier text.
		/// </summary>
		public string Text {
			get { return text; }
			set { text = value; }
		}
	}
}
