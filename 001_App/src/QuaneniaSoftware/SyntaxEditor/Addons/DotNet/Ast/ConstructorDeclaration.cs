using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST constructor declaration node.
	/// </summary>
	public class ConstructorDeclaration : TypeMemberDeclaration, IDomMember, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData {

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 7;

		/// <summary>
		/// A context ID representing a <c>InitializerArgument</c> child node.
		/// </summary>
		public const byte InitializerArgumentContextID = 8;

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 9;

		private int blockEndOffset = -1;
		private int blockStartOffset = -1;
		private ConstructorInitializerType initializerType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConstructorDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public ConstructorDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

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
		/// Returns the text that represents the member for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the member.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return DomMemberHelper.GetDisplayText(((IDomMember)this).Name, this.Parameters, null, language, detailLevel);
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
			get { return null; }
		}

		bool IDomMember.IsGenericMethod {
			get { return false; }
		}

		bool IDomMember.IsGenericMethodDefinition {
			get { return false; }
		}

		DomMemberType IDomMember.MemberType {
			get { return (this.IsStatic ? DomMemberType.ClassConstructor : DomMemberType.Constructor); }
		}

		string IDomMember.Name {
			get { return (this.Name != null ? this.Name.Text : (this.ParentTypeDeclaration != null && this.ParentTypeDeclaration.Name != null ? this.ParentTypeDeclaration.Name.Text : null)); }
		}

		IDomParameter[] IDomMember.Parameters {
			get { return DomMemberHelper.GetParameters(this.Parameters); }
		}

		IDomTypeReference IDomMember.ReturnType {
			get { return null; }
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
		/// Gets the arguments of the constructor initializer.
		/// </summary>
		public IAstNodeList InitializerArguments {
			get { return new AstNodeListWrapper(this, InitializerArgumentContextID); }
		}

		/// <summary>
		/// Gets or sets the constructor initializer (<c>base(...)</c> / <c>this(...)</c>).
		/// </summary>
		public ConstructorInitializerType InitializerType {
			get { return initializerType; }
			set { initializerType = value; }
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
			get { return DotNetNodeType.ConstructorDeclaration; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}

		/// <summary>
		/// Gets the statements of the body.
		/// </summary>
		public IAstNodeList Statements {
			get { return new AstNodeListWrapper(this, StatementContextID); }
		}
	}
}
