using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the base of the <see cref="IDomType"/> implementations that are not source declarations: their
	/// <see cref="BaseType"/> reference carries the generic arguments given to the base type.
	/// </summary>
	public abstract class TypeWithBaseType : IDomType {

		/// <inheritdoc/>
		public abstract string Name { get; }
		/// <inheritdoc/>
		public abstract string FullName { get; }
		/// <inheritdoc/>
		public abstract string RawFullName { get; }
		/// <inheritdoc/>
		public abstract string Namespace { get; }
		/// <inheritdoc/>
		public abstract ICollection GenericTypeArguments { get; }
		/// <inheritdoc/>
		public abstract bool IsGenericType { get; }
		/// <inheritdoc/>
		public abstract bool IsGenericParameter { get; }
		/// <inheritdoc/>
		public abstract bool IsGenericTypeDefinition { get; }
		/// <inheritdoc/>
		public abstract int[] ArrayRanks { get; }
		/// <inheritdoc/>
		public abstract int PointerLevel { get; }
		/// <inheritdoc/>
		public abstract IDomType Resolve(DotNetProjectResolver projectResolver);

		/// <summary>Gets the base type reference, with the generic arguments given to the base type.</summary>
		public abstract IDomTypeReference BaseType { get; }
		/// <inheritdoc/>
		public abstract IDomTypeReference DeclaringType { get; }
		/// <inheritdoc/>
		public abstract DomTypeType Type { get; }
		/// <inheritdoc/>
		public abstract int ImageIndex { get; }
		/// <inheritdoc/>
		public abstract bool IsEditorBrowsableNever { get; }
		/// <inheritdoc/>
		public abstract bool IsExtension { get; }
		/// <inheritdoc/>
		public abstract IProjectContent ProjectContent { get; }
		/// <inheritdoc/>
		public abstract DomDocumentationProvider DocumentationProvider { get; }
		/// <inheritdoc/>
		public abstract IDomTypeReference[] GetInterfaces();
		/// <inheritdoc/>
		public abstract IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags);
		/// <inheritdoc/>
		public abstract IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags);
		/// <inheritdoc/>
		public abstract IDomMember[] GetMembers();
	}
}
