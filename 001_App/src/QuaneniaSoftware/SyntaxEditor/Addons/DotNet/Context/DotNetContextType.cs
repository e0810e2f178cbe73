using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context {

	/// <summary>
	/// Specifies the kind of code found at a document offset.
	/// </summary>
	public enum DotNetContextType {
		/// <summary>No context.</summary>
		None,
		/// <summary>Any code (nothing typed yet).</summary>
		AnyCode,
		/// <summary>A namespace, type or member expression.</summary>
		NamespaceTypeOrMember,
		/// <summary>A decimal integer literal.</summary>
		DecimalIntegerLiteral,
		/// <summary>A hexadecimal integer literal.</summary>
		HexadecimalIntegerLiteral,
		/// <summary>A string literal.</summary>
		StringLiteral,
		/// <summary>The type after <c>As</c>.</summary>
		AsType,
		/// <summary>A using (imports) declaration.</summary>
		UsingDeclaration,
		/// <summary>The <c>this</c> (<c>Me</c>) access.</summary>
		ThisAccess,
		/// <summary>The <c>base</c> (<c>MyBase</c>) access.</summary>
		BaseAccess,
		/// <summary>The type of an object creation.</summary>
		NewObjectDeclaration,
		/// <summary>A native type keyword.</summary>
		NativeType,
		/// <summary>A member access on <c>this</c>.</summary>
		ThisMemberAccess,
		/// <summary>A member access on <c>base</c>.</summary>
		BaseMemberAccess,
		/// <summary>A documentation comment tag.</summary>
		DocumentationCommentTag,
		/// <summary>The type after <c>is</c>.</summary>
		IsType,
		/// <summary>The type after <c>TypeOf ... Is</c>.</summary>
		IsTypeOfType,
		/// <summary>The type of a <c>TryCast</c>.</summary>
		TryCastType,
		/// <summary>A type declaration.</summary>
		TypeDeclaration,
		/// <summary>The type in <c>typeof</c> (<c>GetType</c>).</summary>
		TypeOfType,
	}
}
