using System;
using System.Collections;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation {

	/// <summary>
	/// Represents a reference to a type of a referenced assembly (possibly constructed, an array, a pointer or a generic parameter).
	/// </summary>
	/// <remarks>
	/// The full name of a constructed type is that of its definition (the arguments are in <see cref="GenericTypeArguments"/>);
	/// arrays and pointers keep their suffix (<c>[]</c>, <c>*</c>) in <see cref="Name"/> and <see cref="FullName"/>.
	/// </remarks>
	public class ReflectionTypeReference : IDomTypeReference {

		private Type coreType;
		private int[] arrayRanks;
		private int pointerLevel;
		private string suffix = string.Empty;
		private IDomTypeReference[] genericTypeArguments;

		/// <summary>Initializes a new instance of the <see cref="ReflectionTypeReference"/> class.</summary>
		/// <param name="type">The referenced type.</param>
		public ReflectionTypeReference(Type type) {
			if (type.IsByRef)
				type = type.GetElementType();
			ArrayList ranks = new ArrayList();
			StringBuilder suffixText = new StringBuilder();
			while (type.HasElementType) {
				if (type.IsArray) {
					ranks.Insert(0, type.GetArrayRank());
					suffixText.Insert(0, "[" + new string(',', type.GetArrayRank() - 1) + "]");
				}
				else if (type.IsPointer) {
					pointerLevel++;
					suffixText.Insert(0, "*");
				}
				type = type.GetElementType();
			}
			this.coreType = type;
			this.suffix = suffixText.ToString();
			if (ranks.Count > 0)
				this.arrayRanks = (int[])ranks.ToArray(typeof(int));
		}

		/// <summary>Gets the referenced type without array, pointer and by-reference parts.</summary>
		public Type CoreType {
			get { return coreType; }
		}

		/// <summary>Gets the full name of the core type (of its definition when constructed).</summary>
		internal static string GetCoreFullName(Type type) {
			if (type.IsGenericParameter)
				return type.Name;
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
				type = type.GetGenericTypeDefinition();
			return (type.FullName ?? ((type.Namespace != null ? type.Namespace + "." : string.Empty) + type.Name));
		}

		/// <inheritdoc/>
		public string Name {
			get { return coreType.Name + suffix; }
		}

		/// <inheritdoc/>
		public string FullName {
			get { return GetCoreFullName(coreType) + suffix; }
		}

		/// <inheritdoc/>
		public string RawFullName {
			get { return this.FullName; }
		}

		/// <inheritdoc/>
		public string Namespace {
			get { return (coreType.IsGenericParameter ? null : coreType.Namespace); }
		}

		/// <inheritdoc/>
		public ICollection GenericTypeArguments {
			get {
				if (!coreType.IsGenericType || coreType.IsGenericParameter)
					return null;
				if (genericTypeArguments == null) {
					Type[] arguments = coreType.GetGenericArguments();
					IDomTypeReference[] references = new IDomTypeReference[arguments.Length];
					for (int index = 0; index < arguments.Length; index++)
						references[index] = new ReflectionTypeReference(arguments[index]);
					genericTypeArguments = references;
				}
				return genericTypeArguments;
			}
		}

		/// <inheritdoc/>
		public bool IsGenericType {
			get { return coreType.IsGenericType; }
		}

		/// <inheritdoc/>
		public bool IsGenericParameter {
			get { return coreType.IsGenericParameter; }
		}

		/// <inheritdoc/>
		public bool IsGenericTypeDefinition {
			get { return coreType.IsGenericTypeDefinition; }
		}

		/// <inheritdoc/>
		public int[] ArrayRanks {
			get { return arrayRanks; }
		}

		/// <inheritdoc/>
		public int PointerLevel {
			get { return pointerLevel; }
		}

		/// <summary>
		/// Resolves the reference to the <see cref="IDomType"/> of the type's definition (an array type for arrays);
		/// <c>null</c> for a generic parameter.
		/// </summary>
		public IDomType Resolve(DotNetProjectResolver projectResolver) {
			if (coreType.IsGenericParameter)
				return null;
			Type definition = (coreType.IsGenericType ? coreType.GetGenericTypeDefinition() : coreType);
			IDomType type = null;
			ReflectionProjectContent content = AssemblyCodeRepository.GetProjectContent(definition.Assembly);
			if (content != null)
				type = content.GetDomType(definition);
			if ((type == null) && (projectResolver != null))
				type = projectResolver.GetType((IDomType)null, null, GetCoreFullName(definition), DomBindingFlags.Default);
			if ((type != null) && (arrayRanks != null))
				type = new Code.Resolution.ArrayDomType(type, arrayRanks);
			return type;
		}

		/// <summary>Returns the full name.</summary>
		public override string ToString() {
			return this.FullName;
		}
	}
}
