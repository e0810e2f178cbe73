/*
 * Wraps a generic method definition together with its type arguments and substitutes by parameter
 * name. The constructor records the definition's generic parameter names in order. Substitute maps
 * a generic-parameter reference with a matching name to the argument at the same index, and
 * rebuilds constructed generic references with their arguments substituted recursively. ReturnType
 * and Parameters are recomputed on each access; every other member forwards to the definition.
 */
using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace Code.Resolution {

	/// <summary>
	/// Represents a generic method with its type arguments given or inferred: return and parameter types have the
	/// method's generic parameters replaced.
	/// </summary>
	public class ConstructedGenericMember : IDomMember {

		private IDomMember member;
		private IDomTypeReference[] typeArguments;
		private string[] parameterNames;

		/// <summary>Initializes a new instance of the <see cref="ConstructedGenericMember"/> class.</summary>
		/// <param name="member">The generic method definition.</param>
		/// <param name="typeArguments">The type arguments, in the order of the method's generic parameters.</param>
		public ConstructedGenericMember(IDomMember member, IDomTypeReference[] typeArguments) {
			this.member = member;
			this.typeArguments = typeArguments;
			ICollection parameters = member.GenericTypeArguments;
			// Names are paired by index with typeArguments; a definition with no generic arguments
			// gives an empty array.
			parameterNames = new string[(parameters != null ? parameters.Count : 0)];
			int index = 0;
			if (parameters != null) {
				foreach (IDomTypeReference parameter in parameters)
					parameterNames[index++] = parameter.Name;
			}
		}

		/// <summary>Gets the generic method definition.</summary>
		public IDomMember GenericDefinitionMember {
			get { return member; }
		}

		private IDomTypeReference Substitute(IDomTypeReference reference) {
			if (reference == null)
				return null;
			if (reference.IsGenericParameter) {
				string name = DotNetProjectResolver.StripArraySuffix(reference.Name);
				// The loop stops at the shorter of the two arrays. A name with no match returns
				// the reference unchanged.
				for (int index = 0; (index < parameterNames.Length) && (index < typeArguments.Length); index++) {
					if (parameterNames[index] == name) {
						IDomType argumentType = typeArguments[index] as IDomType;
						// With parameters [T] and arguments [String], a reference "T" becomes
						// String. If the reference carries array ranks and the argument is an
						// IDomType, the result is an ArrayDomType over String with those ranks.
						// Otherwise the argument itself is returned.
						if ((reference.ArrayRanks != null) && (argumentType != null))
							return new ArrayDomType(argumentType, reference.ArrayRanks);
						return typeArguments[index];
					}
				}
				return reference;
			}
			// A constructed non-array reference such as List`1 of T is rebuilt under the same full
			// name with each argument substituted, giving List`1 of String. Nested arguments
			// recurse the same way.
			if (reference.IsGenericType && (reference.GenericTypeArguments != null) && (reference.ArrayRanks == null)) {
				IDomTypeReference[] arguments = new IDomTypeReference[reference.GenericTypeArguments.Count];
				reference.GenericTypeArguments.CopyTo(arguments, 0);
				for (int index = 0; index < arguments.Length; index++)
					arguments[index] = this.Substitute(arguments[index]);
				return new DomTypeReference(reference.FullName, arguments);
			}
			return reference;
		}

		/// <inheritdoc/>
		public string Name {
			get { return member.Name; }
		}

		/// <inheritdoc/>
		public DomMemberType MemberType {
			get { return member.MemberType; }
		}

		/// <inheritdoc/>
		public IDomTypeReference DeclaringType {
			get { return member.DeclaringType; }
		}

		/// <inheritdoc/>
		public IDomTypeReference ReturnType {
			// Substituted on every access, so no state is cached.
			get { return this.Substitute(member.ReturnType); }
		}

		/// <inheritdoc/>
		public IDomParameter[] Parameters {
			get {
				IDomParameter[] parameters = member.Parameters;
				if (parameters == null)
					return null;
				// Each call builds new wrappers that keep the original name and by-ref/out flags
				// but carry the substituted type; a null parameter array stays null.
				IDomParameter[] result = new IDomParameter[parameters.Length];
				for (int index = 0; index < parameters.Length; index++)
					result[index] = new ConstructedParameter(parameters[index], this.Substitute(parameters[index].ParameterType));
				return result;
			}
		}

		/// <summary>Gets the type arguments.</summary>
		public ICollection GenericTypeArguments {
			// Returns the supplied arguments, not the definition's generic parameters.
			get { return typeArguments; }
		}

		/// <inheritdoc/>
		public bool IsGenericMethod {
			get { return true; }
		}

		/// <inheritdoc/>
		public bool IsGenericMethodDefinition {
			get { return false; }
		}

		/// <inheritdoc/>
		public bool IsStatic {
			get { return member.IsStatic; }
		}

		/// <inheritdoc/>
		public bool IsExtension {
			get { return member.IsExtension; }
		}

		/// <inheritdoc/>
		public bool IsEditorBrowsableNever {
			get { return member.IsEditorBrowsableNever; }
		}

		/// <inheritdoc/>
		public int ImageIndex {
			get { return member.ImageIndex; }
		}

		/// <inheritdoc/>
		public DomDocumentationProvider DocumentationProvider {
			get { return member.DocumentationProvider; }
		}

		/// <summary>
		/// Pairs an original parameter with its substituted type; every other property reads from
		/// the original.
		/// </summary>
		private class ConstructedParameter : IDomParameter {
			private IDomParameter parameter;
			private IDomTypeReference parameterType;

			public ConstructedParameter(IDomParameter parameter, IDomTypeReference parameterType) {
				this.parameter = parameter;
				this.parameterType = parameterType;
			}

			public string Name {
				get { return parameter.Name; }
			}

			public IDomTypeReference ParameterType {
				get { return parameterType; }
			}

			public bool IsByReference {
				get { return parameter.IsByReference; }
			}

			public bool IsOutput {
				get { return parameter.IsOutput; }
			}
		}
	}
}
