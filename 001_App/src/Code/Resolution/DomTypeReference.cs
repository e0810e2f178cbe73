using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace Code.Resolution {

	/// <summary>
	/// Represents a reference to a type by full name, with type arguments (a generic type constructed by resolution).
	/// </summary>
	public class DomTypeReference : IDomTypeReference {

		private string fullName;
		private IDomTypeReference[] typeArguments;

		/// <summary>Initializes a new instance of the <see cref="DomTypeReference"/> class.</summary>
		/// <param name="fullName">The full name of the type (of the definition, with the arity).</param>
		/// <param name="typeArguments">The type arguments, or <c>null</c>.</param>
		public DomTypeReference(string fullName, IDomTypeReference[] typeArguments) {
			this.fullName = fullName;
			this.typeArguments = typeArguments;
		}

		/// <inheritdoc/>
		public string Name {
			get { return DotNetProjectResolver.GetShortName(fullName); }
		}

		/// <inheritdoc/>
		public string FullName {
			get { return fullName; }
		}

		/// <inheritdoc/>
		public string RawFullName {
			get { return fullName; }
		}

		/// <inheritdoc/>
		public string Namespace {
			get { return DotNetProjectResolver.GetParentName(fullName); }
		}

		/// <inheritdoc/>
		public ICollection GenericTypeArguments {
			get { return typeArguments; }
		}

		/// <inheritdoc/>
		public bool IsGenericType {
			get { return ((typeArguments != null) && (typeArguments.Length > 0)); }
		}

		/// <inheritdoc/>
		public bool IsGenericParameter {
			get { return false; }
		}

		/// <inheritdoc/>
		public bool IsGenericTypeDefinition {
			get { return false; }
		}

		/// <inheritdoc/>
		public int[] ArrayRanks {
			get { return null; }
		}

		/// <inheritdoc/>
		public int PointerLevel {
			get { return 0; }
		}

		/// <summary>Resolves the reference to the type definition.</summary>
		public IDomType Resolve(DotNetProjectResolver projectResolver) {
			return (projectResolver != null ? projectResolver.GetType(null, null, fullName, DomBindingFlags.Default) : null);
		}

		/// <summary>Returns the full name.</summary>
		public override string ToString() {
			return fullName;
		}
	}
}
