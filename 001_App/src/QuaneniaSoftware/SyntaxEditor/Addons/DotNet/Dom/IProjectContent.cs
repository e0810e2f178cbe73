using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the types and namespaces of one assembly or of the source files of a project.
	/// </summary>
	public interface IProjectContent {

		/// <summary>Gets the location of the assembly file, or <c>null</c>.</summary>
		string AssemblyLocation { get; }

		/// <summary>Gets the type with the full name (<c>+</c> separates nested types), or <c>null</c>.</summary>
		/// <param name="contextTypes">The inheritance hierarchy of the context type (may be <c>null</c>).</param>
		IDomType GetType(IDomType[] contextTypes, string typeName, DomBindingFlags flags);

		/// <summary>Gets the <see cref="IDomType"/> items declared directly in the namespace.</summary>
		ICollection GetTypes(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags);

		/// <summary>Gets the <see cref="IDomType"/> items nested in the type with the full name.</summary>
		ICollection GetNestedTypes(IDomType[] contextTypes, string typeName, DomBindingFlags flags);

		/// <summary>Gets the <see cref="IDomType"/> standard modules declared in the namespace.</summary>
		ICollection GetStandardModules(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags);

		/// <summary>Gets whether the namespace exists in the content.</summary>
		bool HasNamespace(string namespaceName);

		/// <summary>Gets the full names of the child namespaces of the namespace.</summary>
		ICollection GetChildNamespaceNames(string namespaceName);

		/// <summary>Gets the <see cref="IDomMember"/> extension methods, in the imported namespaces, that apply to one of the target types.</summary>
		ICollection GetExtensionMethods(DotNetProjectResolver projectResolver, IDomType[] contextTypes, string[] importedNamespaces, IDomType[] targetTypes, string name, DomBindingFlags flags);

	}
}
