using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the members of a reference to a type (by name, with generic arguments and array ranks).
	/// </summary>
	public interface IDomTypeReference {

		/// <summary>Gets the name of the type without its namespace.</summary>
		string Name { get; }

		/// <summary>Gets the full name of the type (namespace, declaring types and name, with the generic arity).</summary>
		string FullName { get; }

		/// <summary>Gets the full name of the type as written, before resolution.</summary>
		string RawFullName { get; }

		/// <summary>Gets the namespace of the type.</summary>
		string Namespace { get; }

		/// <summary>Gets the generic type arguments (or parameters of a definition) as <see cref="IDomTypeReference"/> items; may be <c>null</c>.</summary>
		ICollection GenericTypeArguments { get; }

		/// <summary>Gets whether the type is generic.</summary>
		bool IsGenericType { get; }

		/// <summary>Gets whether the type is a generic parameter.</summary>
		bool IsGenericParameter { get; }

		/// <summary>Gets whether the type is a generic type definition.</summary>
		bool IsGenericTypeDefinition { get; }

		/// <summary>Gets the array ranks, or <c>null</c> if the type is not an array.</summary>
		int[] ArrayRanks { get; }

		/// <summary>Gets the pointer level.</summary>
		int PointerLevel { get; }

		/// <summary>Resolves the reference to a type.</summary>
		/// <param name="projectResolver">The resolver to use.</param>
		/// <returns>The resolved <see cref="IDomType"/>, or <c>null</c>.</returns>
		IDomType Resolve(DotNetProjectResolver projectResolver);

	}
}
