using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST operator declaration node.
	/// </summary>
	public class OperatorDeclaration : TypeMemberDeclaration, IDomMember, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 8;

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 9;

		private int blockEndOffset = -1;
		private int blockStartOffset = -1;
		private OperatorType operatorType;

		/// <summary>
		/// Initializes a new instance of the <see cref="OperatorDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="operatorType">The operator type.</param>
		public OperatorDeclaration(Modifiers modifiers, OperatorType operatorType) : base(modifiers, null) {
			this.operatorType = operatorType;
		}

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
			return DomMemberHelper.GetDisplayText("op_" + this.operatorType.ToString(), this.Parameters, this.ReturnType, language, detailLevel);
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
			get { return DomMemberType.Method; }
		}

		string IDomMember.Name {
			get { return "op_" + this.operatorType.ToString(); }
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
		/// Gets whether the member is static.
		/// </summary>
		public bool IsStatic {
			get { return true; }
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
			get { return DotNetNodeType.OperatorDeclaration; }
		}

		/// <summary>
		/// Gets or sets the declared operator.
		/// </summary>
		public OperatorType OperatorType {
			get { return operatorType; }
			set { operatorType = value; }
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
