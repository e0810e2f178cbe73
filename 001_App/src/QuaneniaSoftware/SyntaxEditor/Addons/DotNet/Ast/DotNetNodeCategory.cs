namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the category of a .NET language AST node.
	/// </summary>
	public enum DotNetNodeCategory {

		/// <summary>Other.</summary>
		Other,

		/// <summary>Comment.</summary>
		Comment,

		/// <summary>Expression.</summary>
		Expression,

		/// <summary>Statement.</summary>
		Statement,

		/// <summary>TypeDeclaration.</summary>
		TypeDeclaration,

		/// <summary>TypeMemberDeclaration.</summary>
		TypeMemberDeclaration,

		/// <summary>NamespaceDeclaration.</summary>
		NamespaceDeclaration
	}
}
