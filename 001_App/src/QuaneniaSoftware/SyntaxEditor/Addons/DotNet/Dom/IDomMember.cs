using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the members of a type member (field, property, event, method, constructor).
	/// </summary>
	public interface IDomMember {

		/// <summary>Gets the member name.</summary>
		string Name { get; }

		/// <summary>Gets the kind of member.</summary>
		DomMemberType MemberType { get; }

		/// <summary>Gets the type that declares the member.</summary>
		IDomTypeReference DeclaringType { get; }

		/// <summary>Gets the return type (or field, property, event type).</summary>
		IDomTypeReference ReturnType { get; }

		/// <summary>Gets the parameters, or <c>null</c>.</summary>
		IDomParameter[] Parameters { get; }

		/// <summary>Gets the generic type arguments of a generic method, or <c>null</c>.</summary>
		ICollection GenericTypeArguments { get; }

		/// <summary>Gets whether the member is a generic method.</summary>
		bool IsGenericMethod { get; }

		/// <summary>Gets whether the member is a generic method definition.</summary>
		bool IsGenericMethodDefinition { get; }

		/// <summary>Gets whether the member is static.</summary>
		bool IsStatic { get; }

		/// <summary>Gets whether the member is an extension method.</summary>
		bool IsExtension { get; }

		/// <summary>Gets whether the member is marked as never browsable in the editor.</summary>
		bool IsEditorBrowsableNever { get; }

		/// <summary>Gets the image index, or <c>-1</c>.</summary>
		int ImageIndex { get; }

		/// <summary>Gets the documentation provider, or <c>null</c>.</summary>
		DomDocumentationProvider DocumentationProvider { get; }

	}
}
