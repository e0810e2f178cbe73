using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST type declaration node; it serves as the <see cref="IDomType"/> of a source type.
	/// </summary>
	/// <remarks>
	/// Child context IDs: 8 generic type arguments (type parameters), 9 base types, 10 members; derived classes use 11 and up.
	/// </remarks>
	public abstract class TypeDeclaration : TypeMemberDeclaration, IDomType, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData {

		/// <summary>
		/// A context ID representing a generic type argument (type parameter) child node.
		/// </summary>
		public const byte GenericTypeArgumentContextID = 8;

		/// <summary>
		/// A context ID representing a base type child node.
		/// </summary>
		public const byte BaseTypeContextID = 9;

		/// <summary>
		/// A context ID representing a member child node.
		/// </summary>
		public const byte MemberContextID = 10;

		private int blockEndOffset		= -1;
		private int blockStartOffset	= -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The <see cref="Modifiers"/> of the declaration.</param>
		/// <param name="name">The <see cref="QualifiedIdentifier"/> name of the declaration.</param>
		protected TypeDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/////////////////////////////////////////////////////////////////////////////////////////////////////
		// INTERFACE IMPLEMENTATION
		/////////////////////////////////////////////////////////////////////////////////////////////////////

		int ICollapsibleNode.EndOffset {
			get { return (blockEndOffset != -1 ? blockEndOffset : this.EndOffset); }
		}

		bool ICollapsibleNode.IsCollapsible {
			get { return (blockStartOffset != -1) && ((blockStartOffset < blockEndOffset) || (blockEndOffset == -1)); }
		}

		int ICollapsibleNode.StartOffset {
			get { return blockStartOffset; }
		}

		bool IOutliningNodeParseData.IndicatorVisible {
			get { return true; }
		}

		bool IOutliningNodeParseData.IsLanguageTransition {
			get { return false; }
		}

		int[] IDomTypeReference.ArrayRanks {
			get { return null; }
		}

		IDomTypeReference IDomType.BaseType {
			get { return this.BaseType; }
		}

		IDomTypeReference IDomType.DeclaringType {
			get { return this.ParentTypeDeclaration; }
		}

		ICollection IDomTypeReference.GenericTypeArguments {
			get { return this.GenericTypeArguments; }
		}

		bool IDomTypeReference.IsGenericParameter {
			get { return false; }
		}

		bool IDomTypeReference.IsGenericType {
			get { return (this.GenericTypeArguments.Count > 0); }
		}

		bool IDomTypeReference.IsGenericTypeDefinition {
			get { return (this.GenericTypeArguments.Count > 0); }
		}

		string IDomTypeReference.Name {
			get {
				QualifiedIdentifier name = this.Name;
				return (name != null ? name.Text : null);
			}
		}

		int IDomTypeReference.PointerLevel {
			get { return 0; }
		}

		IProjectContent IDomType.ProjectContent {
			get { return null; }
		}

		string IDomTypeReference.RawFullName {
			get { return this.FullName; }
		}

		IDomType IDomTypeReference.Resolve(DotNetProjectResolver projectResolver) {
			return this;
		}

		DomTypeType IDomType.Type {
			get { return this.DomTypeType; }
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////
		// PUBLIC
		/////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the base type of the type: for a class the first listed base type that is not named like an
		/// interface (<c>I</c> followed by a capital), else <c>System.Object</c>; <c>System.ValueType</c>,
		/// <c>System.Enum</c> and <c>System.MulticastDelegate</c> for structures, enumerations and delegates;
		/// <c>null</c> for interfaces.
		/// </summary>
		public IDomTypeReference BaseType {
			get {
				switch (this.DomTypeType) {
					case DomTypeType.Interface:
						return null;
					case DomTypeType.Structure:
						return new TypeReference("System.ValueType", TextRange.Deleted);
					case DomTypeType.Enumeration:
						return new TypeReference("System.Enum", TextRange.Deleted);
					case DomTypeType.Delegate:
						return new TypeReference("System.MulticastDelegate", TextRange.Deleted);
				}
				TypeReference classBaseType = this.ClassBaseType;
				if (classBaseType != null)
					return classBaseType;
				if (this.FullName == "System.Object")
					return null;
				return new TypeReference("System.Object", TextRange.Deleted);
			}
		}

		/// <summary>
		/// Gets the base types (base class and interfaces, or the underlying type of an enumeration) as written.
		/// </summary>
		public IAstNodeList BaseTypes {
			get { return new AstNodeListWrapper(this, BaseTypeContextID); }
		}

		/// <summary>
		/// Gets or sets the end offset of the block.
		/// </summary>
		public int BlockEndOffset {
			get { return blockEndOffset; }
			set { blockEndOffset = value; }
		}

		/// <summary>
		/// Gets or sets the start offset of the block.
		/// </summary>
		public int BlockStartOffset {
			get { return blockStartOffset; }
			set { blockStartOffset = value; }
		}

		// The listed base type that is taken for the base class (classes and modules only)
		private TypeReference ClassBaseType {
			get {
				DomTypeType type = this.DomTypeType;
				if ((type != DomTypeType.Class) && (type != DomTypeType.StandardModule))
					return null;
				foreach (IAstNode node in this.BaseTypes) {
					TypeReference typeReference = node as TypeReference;
					if ((typeReference != null) && (!IsInterfaceName(typeReference.Name)))
						return typeReference;
					break;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the <see cref="DomTypeType"/> of the declaration, taken from its node type.
		/// </summary>
		protected virtual DomTypeType DomTypeType {
			get {
				switch (this.NodeType) {
					case DotNetNodeType.DelegateDeclaration:
						return DomTypeType.Delegate;
					case DotNetNodeType.EnumerationDeclaration:
						return DomTypeType.Enumeration;
					case DotNetNodeType.InterfaceDeclaration:
						return DomTypeType.Interface;
					case DotNetNodeType.StandardModuleDeclaration:
						return DomTypeType.StandardModule;
					case DotNetNodeType.StructureDeclaration:
						return DomTypeType.Structure;
					default:
						return DomTypeType.Class;
				}
			}
		}

		/// <summary>
		/// Gets the full name of the type: namespace and declaring types (nested types after a <c>+</c>),
		/// with a <c>`</c> and the number of type parameters for generic types.
		/// </summary>
		public string FullName {
			get {
				QualifiedIdentifier name = this.Name;
				string text = (name != null ? name.Text : string.Empty);
				int genericCount = this.GenericTypeArguments.Count;
				if ((genericCount > 0) && (text.IndexOf('`') == -1))
					text += "`" + genericCount;
				TypeDeclaration declaringType = this.ParentTypeDeclaration;
				if (declaringType != null)
					return declaringType.FullName + "+" + text;
				string namespaceName = this.Namespace;
				return (namespaceName.Length > 0 ? namespaceName + "." + text : text);
			}
		}

		/// <summary>
		/// Gets the generic type arguments (type parameters) of the type.
		/// </summary>
		public IAstNodeList GenericTypeArguments {
			get { return new AstNodeListWrapper(this, GenericTypeArgumentContextID); }
		}

		/// <summary>
		/// Returns the interfaces the type lists as base types.
		/// </summary>
		/// <returns>The interfaces of the type.</returns>
		public IDomTypeReference[] GetInterfaces() {
			if (this.DomTypeType == DomTypeType.Enumeration)
				return new IDomTypeReference[0];
			TypeReference classBaseType = this.ClassBaseType;
			ArrayList interfaces = new ArrayList();
			foreach (IAstNode node in this.BaseTypes) {
				TypeReference typeReference = node as TypeReference;
				if ((typeReference != null) && (typeReference != classBaseType))
					interfaces.Add(typeReference);
			}
			return (IDomTypeReference[])interfaces.ToArray(typeof(IDomTypeReference));
		}

		/// <summary>
		/// Returns the first member that meets the criteria.
		/// </summary>
		/// <param name="contextTypes">The inheritance hierarchy of the type from which the member is accessed, or <c>null</c>.</param>
		/// <param name="name">The member name, or <c>null</c> for any name.</param>
		/// <param name="flags">The <see cref="DomBindingFlags"/>.</param>
		/// <returns>The member, or <c>null</c> if there is none.</returns>
		public IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			IDomMember[] members = this.GetMembers(contextTypes, name, flags);
			return (members.Length > 0 ? members[0] : null);
		}

		/// <summary>
		/// Returns all members the type declares (the variables of field declarations count as members).
		/// </summary>
		/// <returns>The members.</returns>
		public IDomMember[] GetMembers() {
			ArrayList members = new ArrayList();
			foreach (IAstNode node in this.Members) {
				IDomMember member = node as IDomMember;
				if (member != null) {
					members.Add(member);
					continue;
				}
				IVariableDeclarationSection section = node as IVariableDeclarationSection;
				if (section != null) {
					foreach (IAstNode variable in section.Variables) {
						if (variable is IDomMember)
							members.Add(variable);
					}
				}
			}
			return (IDomMember[])members.ToArray(typeof(IDomMember));
		}

		/// <summary>
		/// Returns the members that meet the criteria.
		/// </summary>
		/// <param name="contextTypes">The inheritance hierarchy of the type from which the members are accessed, or <c>null</c>.</param>
		/// <param name="name">The member name, or <c>null</c> for any name.</param>
		/// <param name="flags">The <see cref="DomBindingFlags"/>.</param>
		/// <returns>The members.</returns>
		public IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			bool ignoreCase = ((flags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase);
			bool wantStatic = ((flags & DomBindingFlags.Static) == DomBindingFlags.Static);
			bool wantInstance = ((flags & DomBindingFlags.Instance) == DomBindingFlags.Instance);
			ArrayList members = new ArrayList();
			foreach (IDomMember member in this.GetMembers()) {
				if ((name != null) && (string.Compare(member.Name, name, ignoreCase) != 0))
					continue;
				if ((wantStatic || wantInstance) && ((member.IsStatic && !wantStatic) || (!member.IsStatic && !wantInstance)))
					continue;
				if (!this.IsAccessible(member as TypeMemberDeclaration, contextTypes, flags))
					continue;
				bool isIndexer = (member.MemberType == DomMemberType.Property) && (member.Parameters != null) && (member.Parameters.Length > 0);
				if (((flags & DomBindingFlags.ExcludeIndexers) == DomBindingFlags.ExcludeIndexers) && isIndexer)
					continue;
				if (((flags & DomBindingFlags.OnlyIndexers) == DomBindingFlags.OnlyIndexers) && !isIndexer)
					continue;
				if (((flags & DomBindingFlags.ExcludeEditorBrowsableNever) == DomBindingFlags.ExcludeEditorBrowsableNever) && member.IsEditorBrowsableNever)
					continue;
				if (((flags & DomBindingFlags.ExtensionMethod) == DomBindingFlags.ExtensionMethod) && !member.IsExtension)
					continue;
				members.Add(member);
			}
			return (IDomMember[])members.ToArray(typeof(IDomMember));
		}

		/// <summary>
		/// Returns the type name with its type parameters.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the type.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			string text = base.GetDisplayText(language, detailLevel);
			if (this.GenericTypeArguments.Count == 0)
				return text;
			System.Text.StringBuilder builder = new System.Text.StringBuilder(text);
			builder.Append(language == DotNetLanguage.VB ? "(Of " : "<");
			int index = 0;
			foreach (IAstNode node in this.GenericTypeArguments) {
				TypeReference typeParameter = node as TypeReference;
				if (index++ > 0)
					builder.Append(", ");
				if (typeParameter != null)
					builder.Append(typeParameter.Name);
			}
			builder.Append(language == DotNetLanguage.VB ? ")" : ">");
			return builder.ToString();
		}

		/// <summary>
		/// Gets the index of the image that represents the type.
		/// </summary>
		public override int ImageIndex {
			get { return global::Code.Resolution.ImageIndexResolver.GetReflectionImageIndex(this.DomTypeType, this.AccessModifiers); }
		}

		// Returns whether a member is accessible from the context types for the access the flags ask for
		private bool IsAccessible(TypeMemberDeclaration member, IDomType[] contextTypes, DomBindingFlags flags) {
			if ((member == null) || ((flags & DomBindingFlags.AllAccessTypes) == DomBindingFlags.AllAccessTypes))
				return true;
			if ((flags & DomBindingFlags.Public) != DomBindingFlags.Public)
				return true;
			Modifiers access = member.AccessModifiers;
			if ((access == Modifiers.None) && (this.DomTypeType == DomTypeType.Interface || this.DomTypeType == DomTypeType.Enumeration))
				return true;
			if ((access & (Modifiers.Public | Modifiers.Assembly)) != Modifiers.None)
				return true;
			if ((contextTypes == null) || (contextTypes.Length == 0))
				return false;
			string fullName = this.FullName;
			IDomType contextType = contextTypes[0];
			for (IDomTypeReference type = contextType; type != null; type = (type is IDomType ? ((IDomType)type).DeclaringType : null)) {
				if (type.FullName == fullName)
					return true;
			}
			if ((access & Modifiers.Family) == Modifiers.Family) {
				foreach (IDomType type in contextTypes) {
					if ((type != null) && (type.FullName == fullName))
						return true;
				}
			}
			return false;
		}

		// Returns whether a type name follows the naming of interfaces (I followed by a capital)
		private static bool IsInterfaceName(string name) {
			if (name == null)
				return false;
			int index = name.LastIndexOf('.');
			string shortName = (index >= 0 ? name.Substring(index + 1) : name);
			return (shortName.Length > 1) && (shortName[0] == 'I') && char.IsUpper(shortName[1]);
		}

		/// <summary>
		/// Gets a key that identifies the type.
		/// </summary>
		public override string Key {
			get { return DomDocumentationProvider.GetTypeDocId(this); }
		}

		/// <summary>
		/// Gets the members of the type.
		/// </summary>
		public IAstNodeList Members {
			get { return new AstNodeListWrapper(this, MemberContextID); }
		}

		/// <summary>
		/// Gets the namespace that contains the type (the names of the enclosing namespace declarations).
		/// </summary>
		public string Namespace {
			get {
				string namespaceName = string.Empty;
				for (IAstNode node = this.ParentNode; node != null; node = node.ParentNode) {
					NamespaceDeclaration namespaceDeclaration = node as NamespaceDeclaration;
					if ((namespaceDeclaration != null) && (namespaceDeclaration.Name != null) && (!string.IsNullOrEmpty(namespaceDeclaration.Name.Text)))
						namespaceName = (namespaceName.Length > 0 ? namespaceDeclaration.Name.Text + "." + namespaceName : namespaceDeclaration.Name.Text);
				}
				return namespaceName;
			}
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.TypeDeclaration; }
		}
	}
}
