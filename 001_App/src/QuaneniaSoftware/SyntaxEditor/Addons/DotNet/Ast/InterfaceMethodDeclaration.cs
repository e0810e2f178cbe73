using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST interface method declaration node.
	/// </summary>
	public class InterfaceMethodDeclaration : TypeMemberDeclaration, IDomMember {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// A context ID representing a <c>GenericTypeArgument</c> child node.
		/// </summary>
		public const byte GenericTypeArgumentContextID = 8;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 9;

		/// <summary>
		/// Initializes a new instance of the <see cref="InterfaceMethodDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public InterfaceMethodDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the type parameters.
		/// </summary>
		public IAstNodeList GenericTypeArguments {
			get { return new AstNodeListWrapper(this, GenericTypeArgumentContextID); }
		}

		/// <summary>
		/// Returns the text that represents the member for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the member.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return DomMemberHelper.GetDisplayText((this.Name != null ? this.Name.Text : null), this.Parameters, this.ReturnType, language, detailLevel);
		}

		IDomTypeReference IDomMember.DeclaringType {
			get { return this.ParentTypeDeclaration; }
		}

		ICollection IDomMember.GenericTypeArguments {
			get { return DomMemberHelper.GetGenericTypeArguments(this.GenericTypeArguments); }
		}

		bool IDomMember.IsGenericMethod {
			get { return (this.GenericTypeArguments.Count > 0); }
		}

		bool IDomMember.IsGenericMethodDefinition {
			get { return (this.GenericTypeArguments.Count > 0); }
		}

		DomMemberType IDomMember.MemberType {
			get { return DomMemberType.Method; }
		}

		string IDomMember.Name {
			get { return (this.Name != null ? this.Name.Text : null); }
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
			get { return ImageIndexResolver.GetReflectionImageIndex(DomMemberType.Method, this.AccessModifiers, this.IsExtension); }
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
			get { return DotNetNodeType.InterfaceMethodDeclaration; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}

		/// <summary>
		/// Gets or sets the return type.
		/// </summary>
		public TypeReference ReturnType {
			get { return this.GetChildNode(ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ReturnTypeContextID); }
		}
	}
}
