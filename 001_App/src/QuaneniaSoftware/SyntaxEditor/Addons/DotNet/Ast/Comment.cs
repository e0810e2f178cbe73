using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST comment node.
	/// </summary>
	public class Comment : AstNode {

		private CommentType	commentType;
		private string		text;

		/// <summary>
		/// Initializes a new instance of the <see cref="Comment"/> class.
		/// </summary>
		/// <param name="commentType">The <see cref="CommentType"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		/// <param name="text">The comment text.</param>
		public Comment(CommentType commentType, TextRange textRange, string text) : base(textRange) {
			this.commentType = commentType;
			this.text = text;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the type of the comment.
		/// </summary>
		public CommentType CommentType {
			get { return commentType; }
			set { commentType = value; }
		}

		/// <summary>
		/// Returns the comment text.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The comment text.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return text;
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.Comment; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.Comment; }
		}

		/// <summary>
		/// Gets or sets the comment text.
		/// </summary>
		public string Text {
			get { return text; }
			set { text = value; }
		}
	}
}
