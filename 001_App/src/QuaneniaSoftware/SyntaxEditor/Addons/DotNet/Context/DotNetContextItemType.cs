using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context {

	/// <summary>
	/// Specifies the kind of a <see cref="DotNetContextItem"/>.
	/// </summary>
	public enum DotNetContextItemType {
		/// <summary>Not known yet.</summary>
		Unknown,
		/// <summary>A number literal.</summary>
		Number,
		/// <summary>A string literal.</summary>
		StringLiteral,
		/// <summary>The <c>this</c> (<c>Me</c>) keyword.</summary>
		This,
		/// <summary>The <c>base</c> (<c>MyBase</c>) keyword.</summary>
		Base,
		/// <summary>A namespace.</summary>
		Namespace,
		/// <summary>A namespace alias.</summary>
		NamespaceAlias,
		/// <summary>A native type keyword.</summary>
		NativeType,
		/// <summary>A type.</summary>
		Type,
		/// <summary>A type member.</summary>
		Member,
		/// <summary>A constant.</summary>
		Constant,
		/// <summary>A variable.</summary>
		Variable,
		/// <summary>A parameter.</summary>
		Parameter,
		/// <summary>An array item.</summary>
		ArrayItem,
		/// <summary>The parent tag of a documentation comment.</summary>
		DocumentationCommentParentTag,
	}
}
