using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST variable declarator node: a field, constant, local variable or range variable.
	/// </summary>
	public class VariableDeclarator : TypeMemberDeclaration, IDomMember {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// A context ID representing the <c>Initializer</c> child node.
		/// </summary>
		public const byte InitializerContextID = 8;

		private bool isConstant;
		private bool isImplicitlyTyped;
		private bool isLocal;

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableDeclarator"/> class.
		/// </summary>
		/// <param name="returnType">The return type.</param>
		/// <param name="name">The name.</param>
		/// <param name="isConstant">The is constant.</param>
		/// <param name="isLocal">The is local.</param>
		public VariableDeclarator(TypeReference returnType, QualifiedIdentifier name, bool isConstant, bool isLocal) : base(Modifiers.None, name) {
			this.ReturnType = returnType;
			this.isConstant = isConstant;
			this.isLocal = isLocal;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Returns the text that represents the member for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the member.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return DomMemberHelper.GetDisplayText((this.Name != null ? this.Name.Text : null), null, this.ReturnType, language, detailLevel);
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
			get { return (isConstant ? DomMemberType.Constant : DomMemberType.Field); }
		}

		string IDomMember.Name {
			get { return (this.Name != null ? this.Name.Text : null); }
		}

		IDomParameter[] IDomMember.Parameters {
			get { return null; }
		}

		IDomTypeReference IDomMember.ReturnType {
			get { return this.ReturnType; }
		}

		/// <summary>
		/// Gets the access modifiers: those of its field declaration, where it has one.
		/// </summary>
		public override Modifiers AccessModifiers {
			get {
				TypeMemberDeclaration section = this.ParentNode as TypeMemberDeclaration;
				return (section != null ? section.AccessModifiers : base.AccessModifiers);
			}
		}

		/// <summary>
		/// Gets the index of the image that represents the variable.
		/// </summary>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex((isConstant ? DomMemberType.Constant : DomMemberType.Field), this.AccessModifiers, false); }
		}

		/// <summary>
		/// Gets or sets the initializer.
		/// </summary>
		public Expression Initializer {
			get { return this.GetChildNode(InitializerContextID) as Expression; }
			set { this.ChildNodes.Replace(value, InitializerContextID); }
		}

		/// <summary>
		/// Gets or sets whether the variable is a constant.
		/// </summary>
		public bool IsConstant {
			get { return isConstant; }
			set { isConstant = value; }
		}

		/// <summary>
		/// Gets or sets whether the type is implied by the initializer (<c>var</c>).
		/// </summary>
		public bool IsImplicitlyTyped {
			get { return isImplicitlyTyped; }
			set { isImplicitlyTyped = value; }
		}

		/// <summary>
		/// Gets or sets whether the variable is a local variable.
		/// </summary>
		public bool IsLocal {
			get { return isLocal; }
			set { isLocal = value; }
		}

		/// <summary>
		/// Gets whether the member is static.
		/// </summary>
		public bool IsStatic {
			get { return isConstant || ((this.ParentNode is TypeMemberDeclaration) && DomMemberHelper.IsStatic(((TypeMemberDeclaration)this.ParentNode).Modifiers)); }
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
			get { return DotNetNodeType.VariableDeclarator; }
		}

		/// <summary>
		/// Gets or sets the declared type.
		/// </summary>
		public TypeReference ReturnType {
			get { return this.GetChildNode(ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ReturnTypeContextID); }
		}
	}
}
