using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST method declaration node.
	/// </summary>
	public class MethodDeclaration : TypeMemberDeclaration, IDomMember, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// A context ID representing a <c>ImplementedMember</c> child node.
		/// </summary>
		public const byte ImplementedMemberContextID = 8;

		/// <summary>
		/// A context ID representing a <c>GenericTypeArgument</c> child node.
		/// </summary>
		public const byte GenericTypeArgumentContextID = 9;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 10;

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 11;

		private int blockEndOffset = -1;
		private int blockStartOffset = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="MethodDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public MethodDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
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

		int ICollapsibleNode.EndOffset {
			get { return (blockEndOffset != -1 ? blockEndOffset : this.EndOffset); }
		}

		bool ICollapsibleNode.IsCollapsible {
			get { return (blockStartOffset != -1) && ((blockStartOffset < blockEndOffset) || (blockEndOffset == -1)); }
		}

		int ICollapsibleNode.StartOffset {
			get { return blockStartOffset; }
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

		bool IOutliningNodeParseData.IndicatorVisible {
			get { return true; }
		}

		bool IOutliningNodeParseData.IsLanguageTransition {
			get { return false; }
		}

		/// <summary>
		/// Gets the index of the image that represents the member.
		/// </summary>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(DomMemberType.Method, this.AccessModifiers, this.IsExtension); }
		}

		/// <summary>
		/// Gets the explicitly implemented members.
		/// </summary>
		public IAstNodeList ImplementedMembers {
			get { return new AstNodeListWrapper(this, ImplementedMemberContextID); }
		}

		/// <summary>
		/// Gets whether the member is static.
		/// </summary>
		public bool IsStatic {
			get { return DomMemberHelper.IsStatic(this.Modifiers); }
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
			get { return DotNetNodeType.MethodDeclaration; }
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

		/// <summary>
		/// Gets the statements of the body.
		/// </summary>
		public IAstNodeList Statements {
			get { return new AstNodeListWrapper(this, StatementContextID); }
		}
	}
}
