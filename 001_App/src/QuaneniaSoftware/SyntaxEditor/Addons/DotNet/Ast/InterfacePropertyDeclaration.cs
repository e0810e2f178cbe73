using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST interface property (or indexer) declaration node.
	/// </summary>
	public class InterfacePropertyDeclaration : TypeMemberDeclaration, IDomMember {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 8;

		/// <summary>
		/// A context ID representing the <c>GetAccessor</c> child node.
		/// </summary>
		public const byte GetAccessorContextID = 9;

		/// <summary>
		/// A context ID representing the <c>SetAccessor</c> child node.
		/// </summary>
		public const byte SetAccessorContextID = 10;

		/// <summary>
		/// Initializes a new instance of the <see cref="InterfacePropertyDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public InterfacePropertyDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the <c>get</c> accessor.
		/// </summary>
		public InterfaceAccessor GetAccessor {
			get { return this.GetChildNode(GetAccessorContextID) as InterfaceAccessor; }
			set { this.ChildNodes.Replace(value, GetAccessorContextID); }
		}

		/// <summary>
		/// Returns the text that represents the member for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the member.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return DomMemberHelper.GetDisplayText((this.Name != null ? this.Name.Text : "this"), (this.Parameters.Count > 0 ? this.Parameters : null), this.ReturnType, language, detailLevel);
		}

		IDomTypeReference IDomMember.DeclaringType {
			get { return this.ParentTypeDeclaration; }
		}

		ICollection IDomMember.GenericTypeArguments {
			get { return null; }
		}

		bool IDomMember.IsGenericMethod {
			get { return false; }
		}

		bool IDomMember.IsGenericMethodDefinition {
			get { return false; }
		}

		DomMemberType IDomMember.MemberType {
			get { return DomMemberType.Property; }
		}

		string IDomMember.Name {
			get { return (this.Name != null ? this.Name.Text : "Item"); }
		}

		IDomParameter[] IDomMember.Parameters {
			get { return DomMemberHelper.GetParameters(this.Parameters); }
		}

		IDomTypeReference IDomMember.ReturnType {
			get { return this.ReturnType; }
		}

		/// <summary>
		/// Gets the index of the image that represents the member.
		/// </summary>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(DomMemberType.Property, this.AccessModifiers, this.IsExtension); }
		}

		/// <summary>
		/// Gets whether the member is static.
		/// </summary>
		public bool IsStatic {
			get { return false; }
		}

		/// <summary>
		/// Gets a key that identifies the member (its documentation ID).
		/// </summary>
		public override string Key {
			get { return DomDocumentationProvider.BuildMemberDocId(this); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.InterfacePropertyDeclaration; }
		}

		/// <summary>
		/// Gets the parameters (of an indexer).
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}

		/// <summary>
		/// Gets or sets the property type.
		/// </summary>
		public TypeReference ReturnType {
			get { return this.GetChildNode(ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ReturnTypeContextID); }
		}

		/// <summary>
		/// Gets or sets the <c>set</c> accessor.
		/// </summary>
		public InterfaceAccessor SetAccessor {
			get { return this.GetChildNode(SetAccessorContextID) as InterfaceAccessor; }
			set { this.ChildNodes.Replace(value, SetAccessorContextID); }
		}
	}
}
