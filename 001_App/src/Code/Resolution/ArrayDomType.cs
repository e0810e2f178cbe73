using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation;

namespace Code.Resolution {

	/// <summary>
	/// Represents an array type: its members are those of <see cref="System.Array"/> (its base type), and indexing gives <see cref="ElementType"/>.
	/// </summary>
	public class ArrayDomType : DomTypeInfo {

		private IDomType elementType;
		private int[] ranks;

		/// <summary>Initializes a new instance of the <see cref="ArrayDomType"/> class.</summary>
		/// <param name="elementType">The type of the innermost elements.</param>
		/// <param name="ranks">The ranks, outermost first.</param>
		public ArrayDomType(IDomType elementType, int[] ranks) {
			this.elementType = elementType;
			this.ranks = ranks;
		}

		/// <summary>Gets the type of an element (an array type while ranks remain).</summary>
		public IDomType ElementType {
			get {
				if (ranks.Length <= 1)
					return elementType;
				int[] innerRanks = new int[ranks.Length - 1];
				Array.Copy(ranks, 1, innerRanks, 0, innerRanks.Length);
				return new ArrayDomType(elementType, innerRanks);
			}
		}

		private string Suffix {
			get {
				string suffix = string.Empty;
				foreach (int rank in ranks)
					suffix += "[" + new string(',', Math.Max(0, rank - 1)) + "]";
				return suffix;
			}
		}

		/// <inheritdoc/>
		public override string Name {
			get { return elementType.Name + this.Suffix; }
		}

		/// <inheritdoc/>
		public override string FullName {
			get { return elementType.FullName + this.Suffix; }
		}

		/// <inheritdoc/>
		public override string RawFullName {
			get { return this.FullName; }
		}

		/// <inheritdoc/>
		public override string Namespace {
			get { return elementType.Namespace; }
		}

		/// <inheritdoc/>
		public override ICollection GenericTypeArguments {
			get { return null; }
		}

		/// <inheritdoc/>
		public override bool IsGenericType {
			get { return false; }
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
			get { return ranks; }
		}

		/// <inheritdoc/>
		public override int PointerLevel {
			get { return 0; }
		}

		/// <inheritdoc/>
		public override IDomType Resolve(DotNetProjectResolver projectResolver) {
			return this;
		}

		/// <inheritdoc/>
		public override IDomTypeReference BaseType {
			get { return new ReflectionTypeReference(typeof(Array)); }
		}

		/// <inheritdoc/>
		public override IDomTypeReference DeclaringType {
			get { return null; }
		}

		/// <inheritdoc/>
		public override DomTypeType Type {
			get { return DomTypeType.Class; }
		}

		/// <inheritdoc/>
		public override int ImageIndex {
			get { return elementType.ImageIndex; }
		}

		/// <inheritdoc/>
		public override bool IsEditorBrowsableNever {
			get { return false; }
		}

		/// <inheritdoc/>
		public override bool IsExtension {
			get { return false; }
		}

		/// <inheritdoc/>
		public override IProjectContent ProjectContent {
			get { return elementType.ProjectContent; }
		}

		/// <inheritdoc/>
		public override DomDocumentationProvider DocumentationProvider {
			get { return elementType.DocumentationProvider; }
		}

		/// <summary>Gets the generic collection interfaces of the element type.</summary>
		public override IDomTypeReference[] GetInterfaces() {
			IDomType element = this.ElementType;
			return new IDomTypeReference[] {
				new DomTypeReference("System.Collections.Generic.IList`1", new IDomTypeReference[] { element }),
				new DomTypeReference("System.Collections.Generic.ICollection`1", new IDomTypeReference[] { element }),
				new DomTypeReference("System.Collections.Generic.IEnumerable`1", new IDomTypeReference[] { element }),
			};
		}

		/// <inheritdoc/>
		public override IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			return null;
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			return new IDomMember[0];
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers() {
			return new IDomMember[0];
		}
	}
}
