namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an extern alias directive section.
	/// </summary>
	public class ExternAliasDirectiveSection : AstNode, ICollapsibleNode, IOutliningNodeParseData {
		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte DirectiveContextID = 5;

		/// <summary>
		/// Gets the end offset of the node.
		/// </summary>
		/// <value>The end offset of the node.</value>
		int ICollapsibleNode.EndOffset {
			get {
				return this.EndOffset;
			}
		}

		/// <summary>
		/// Gets or sets whether the node may be collapsed.
		/// </summary>
		/// <value>
		/// <c>true</c> if the node may be collapsed; otherwise, <c>false</c>.
		/// </value>
		bool ICollapsibleNode.IsCollapsible {
			get {
				return this.Directives.Count > 1;
			}
		}

		/// <summary>
		/// Gets the start offset of the node.
		/// </summary>
		/// <value>The start offset of the node.</value>
		int ICollapsibleNode.StartOffset {
			get {
				return this.StartOffset;
			}
		}

		/// <summary>
		/// Gets or sets whether the node element has an indicator visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if the node element has an indicator visible; otherwise, <c>false</c>.
		/// </value>
		bool IOutliningNodeParseData.IndicatorVisible {
			get {
				return true;
			}
		}

		/// <summary>
		/// Gets or sets whether the node element represents a language transition.
		/// </summary>
		/// <value>
		/// <c>true</c> if the node element represents a language transition; otherwise, <c>false</c>.
		/// </value>
		bool IOutliningNodeParseData.IsLanguageTransition {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Accepts and performs processing on a node visitor.
		/// </summary>
		/// <param name="visitor">The object visiting the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}
			visitor.OnVisited(this);
		}
		
		/// <summary>
		/// Gets the list of child extern alias directives.
		/// </summary>
		/// <value>An <see cref="IAstNodeList" /> containing the list of child extern alias directives.</value>
		public IAstNodeList Directives {
			get { return new AstNodeListWrapper(this, DirectiveContextID); }
		}
		
		/// <summary>
		/// Returns the text associated with the current node for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage" /> that should be used for highlighting purposes.</param>
		/// <param name="detailLevel">A <see cref="DisplayTextDetailLevel" /> indicating which level of detail to display.</param>
		/// <returns>The text associated with the current node for display purposes.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return string.Empty;
		}

		/// <summary>
		/// Gets the index of the image in an associated list of images that should be displayed for the node.
		/// Nodes in an outlining region may use this to display an icon for an outline entry in an outlining
		/// display element.
		/// </summary>
		/// <value>The index of the image in an associated list of images that should be displayed for the node.</value>
		public override int ImageIndex {
			get {
				return 51;
			}
		}

		/// <summary>
		/// Gets an object that can be used to quickly identify the element.
		/// </summary>
		public override string Key {
			get {
				string key = string.Empty;
				NamespaceDeclaration namespaceDeclaration = this.ParentNode as NamespaceDeclaration;
				if (namespaceDeclaration != null)
					key += ((NamespaceDeclaration)this.ParentNode).Name.Text;
				key += "";
				return key;
			}
		}

		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ExternAliasDirectiveSection; }
		}
	}
}
