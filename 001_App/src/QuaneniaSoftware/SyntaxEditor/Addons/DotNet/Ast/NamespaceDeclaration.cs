using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST namespace declaration node.
	/// </summary>
	/// <remarks>
	/// Child context IDs: 5 name, 6 namespace members, 7 using directive section.
	/// </remarks>
	public class NamespaceDeclaration : AstNode, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData {

		/// <summary>
		/// A context ID representing the <c>QualifiedIdentifier</c> name child node.
		/// </summary>
		public const byte NameContextID = 5;

		/// <summary>
		/// A context ID representing a namespace member (namespace or type declaration) child node.
		/// </summary>
		public const byte NamespaceMemberContextID = 6;

		/// <summary>
		/// A context ID representing the <c>UsingDirectiveSection</c> child node.
		/// </summary>
		public const byte UsingDirectiveSectionContextID = 7;

		private int blockEndOffset		= -1;
		private int blockStartOffset	= -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="NamespaceDeclaration"/> class.
		/// </summary>
		public NamespaceDeclaration() {}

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
		/// Returns the namespace name.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The namespace name.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			QualifiedIdentifier name = this.Name;
			return (name != null ? name.Text : string.Empty);
		}

		/// <summary>
		/// Gets a key that identifies the namespace declaration.
		/// </summary>
		public override string Key {
			get { return "N:" + this.GetDisplayText(DotNetLanguage.CSharp, DisplayTextDetailLevel.Default) + "@" + this.StartOffset; }
		}

		/// <summary>
		/// Gets or sets the namespace name.
		/// </summary>
		public QualifiedIdentifier Name {
			get { return this.GetChildNode(NameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, NameContextID); }
		}

		/// <summary>
		/// Gets the namespace and type declarations the namespace declares.
		/// </summary>
		public IAstNodeList NamespaceMembers {
			get { return new AstNodeListWrapper(this, NamespaceMemberContextID); }
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.NamespaceDeclaration; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.NamespaceDeclaration; }
		}

		/// <summary>
		/// Gets or sets the using (Imports) directive section.
		/// </summary>
		public UsingDirectiveSection UsingDirectives {
			get { return this.GetChildNode(UsingDirectiveSectionContextID) as UsingDirectiveSection; }
			set { this.ChildNodes.Replace(value, UsingDirectiveSectionContextID); }
		}
	}
}
