using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the members of a type declaration (from an assembly or from source code).
	/// </summary>
	public interface IDomType : IDomTypeReference {

		/// <summary>Gets the base type, or <c>null</c>.</summary>
		IDomTypeReference BaseType { get; }

		/// <summary>Gets the declaring type of a nested type, or <c>null</c>.</summary>
		IDomTypeReference DeclaringType { get; }

		/// <summary>Gets the kind of type.</summary>
		DomTypeType Type { get; }

		/// <summary>Gets the image index, or <c>-1</c>.</summary>
		int ImageIndex { get; }

		/// <summary>Gets whether the type is marked as never browsable in the editor.</summary>
		bool IsEditorBrowsableNever { get; }

		/// <summary>Gets whether the type contains extension methods.</summary>
		bool IsExtension { get; }

		/// <summary>Gets the project content that holds the type.</summary>
		IProjectContent ProjectContent { get; }

		/// <summary>Gets the documentation provider (never <c>null</c>).</summary>
		DomDocumentationProvider DocumentationProvider { get; }

		/// <summary>Gets the interfaces the type implements directly.</summary>
		IDomTypeReference[] GetInterfaces();

		/// <summary>Gets the first member with the name that the binding flags allow.</summary>
		/// <param name="contextTypes">The inheritance hierarchy of the context type (may be <c>null</c>).</param>
		/// <param name="name">The member name.</param>
		/// <param name="flags">The binding flags.</param>
		IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags);

		/// <summary>Gets the members with the name (any name if <c>null</c>) that the binding flags allow.</summary>
		/// <param name="contextTypes">The inheritance hierarchy of the context type (may be <c>null</c>).</param>
		/// <param name="name">The member name, or <c>null</c>.</param>
		/// <param name="flags">The binding flags.</param>
		IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags);

		/// <summary>Gets all members declared by the type.</summary>
		IDomMember[] GetMembers();

	}
}
