namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Specifies the type of a <see cref="Comment"/>.
	/// </summary>
	public enum CommentType {
		/// <summary>A comment that ends with its line.</summary>
		SingleLine,
	}
}
