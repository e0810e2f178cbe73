using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace Code.Resolution {

	/// <summary>
	/// Represents a generic type definition constructed with type arguments (e.g. <c>List`1</c> with <c>System.String</c>).
	/// </summary>
	/// <remarks>
	/// Names, members and kind are those of the definition; the members' generic parameters are substituted by the resolver
	/// from <see cref="GenericTypeArguments"/>.
	/// </remarks>
	public class ConstructedGenericType : DomTypeInfo {

		private IDomType definition;
		private IDomTypeReference[] typeArguments;

		/// <summary>Initializes a new instance of the <see cref="ConstructedGenericType"/> class.</summary>
		/// <param name="definition">The generic type definition.</param>
		/// <param name="typeArguments">The type arguments (<see cref="IDomTypeReference"/> items).</param>
		public ConstructedGenericType(IDomType definition, ICollection typeArguments) {
			this.definition = definition;
			ArrayList arguments = new ArrayList();
			if (typeArguments != null) {
				foreach (object argument in typeArguments)
					arguments.Add(argument as IDomTypeReference);
			}
			this.typeArguments = (IDomTypeReference[])arguments.ToArray(typeof(IDomTypeReference));
		}

		/// <inheritdoc/>
		public override IDomType GenericDefinitionType {
			get { return definition; }
		}

		/// <inheritdoc/>
		public override string Name {
			get { return definition.Name; }
		}

		/// <inheritdoc/>
		public override string FullName {
			get { return definition.FullName; }
		}

		/// <inheritdoc/>
		public override string RawFullName {
			get { return definition.RawFullName; }
		}

		/// <inheritdoc/>
		public override string Namespace {
			get { return definition.Namespace; }
		}

		/// <summary>Gets the type arguments.</summary>
		public override ICollection GenericTypeArguments {
			get { return typeArguments; }
		}

		/// <inheritdoc/>
		public override bool IsGenericType {
			get { return true; }
		}

		/// <inheritdoc/>
		public override bool IsGenericParameter {
			get { return false; }
		}

		/// <inheritdoc/>
		public override bool IsGenericTypeDefinition {
			get { return false; }
		}

		/// <inheritdoc/>
		public override int[] ArrayRanks {
			get { return definition.ArrayRanks; }
		}

		/// <inheritdoc/>
		public override int PointerLevel {
			get { return definition.PointerLevel; }
		}

		/// <inheritdoc/>
		public override IDomType Resolve(DotNetProjectResolver projectResolver) {
			return this;
		}

		/// <inheritdoc/>
		public override IDomTypeReference BaseType {
			get { return definition.BaseType; }
		}

		/// <inheritdoc/>
		public override IDomTypeReference DeclaringType {
			get { return definition.DeclaringType; }
		}

		/// <inheritdoc/>
		public override DomTypeType Type {
			get { return definition.Type; }
		}

		/// <inheritdoc/>
		public override int ImageIndex {
			get { return definition.ImageIndex; }
		}

		/// <inheritdoc/>
		public override bool IsEditorBrowsableNever {
			get { return definition.IsEditorBrowsableNever; }
		}

		/// <inheritdoc/>
		public override bool IsExtension {
			get { return definition.IsExtension; }
		}

		/// <inheritdoc/>
		public override IProjectContent ProjectContent {
			get { return definition.ProjectContent; }
		}

		/// <inheritdoc/>
		public override DomDocumentationProvider DocumentationProvider {
			get { return definition.DocumentationProvider; }
		}

		/// <inheritdoc/>
		public override IDomTypeReference[] GetInterfaces() {
			return definition.GetInterfaces();
		}

		/// <inheritdoc/>
		public override IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			return definition.GetMember(contextTypes, name, flags);
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			return definition.GetMembers(contextTypes, name, flags);
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers() {
			return definition.GetMembers();
		}

		/// <summary>Returns the full name with the type arguments.</summary>
		public override string ToString() {
			string[] names = new string[typeArguments.Length];
			for (int index = 0; index < names.Length; index++)
				names[index] = (typeArguments[index] != null ? typeArguments[index].FullName : "?");
			return definition.FullName + "[" + string.Join(",", names) + "]";
		}
	}
}
