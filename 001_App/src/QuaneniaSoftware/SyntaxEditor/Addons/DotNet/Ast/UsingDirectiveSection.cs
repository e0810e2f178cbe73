using System;
using System.Collections.Generic;
using System.Resources;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents a section of using (or "Imports") class directives.
    /// </summary>
    public class UsingDirectiveSection : AstNode, ICollapsibleNode, IOutliningNodeParseData {
        // IDs
        /// <summary>Identifies the Directive context for the dictionary of child nodes.</summary>
        public const byte DirectiveContextID = 5;

        int ICollapsibleNode.EndOffset {
			get { return EndOffset; }
		}

		bool ICollapsibleNode.IsCollapsible {
			get { return ((System.Collections.ICollection)Directives).Count > 1; }
		}

		int ICollapsibleNode.StartOffset {
			get { return StartOffset; }
		}

		bool IOutliningNodeParseData.IndicatorVisible {
			get { return true; }
		}

		bool IOutliningNodeParseData.IsLanguageTransition {
			get { return false; }
		}

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && ChildNodeCount > 0)
				AcceptChildren(visitor, ChildNodes);
			visitor.OnVisited(this);
		}
        
        /// <summary>
        /// Gets the using directives.
        /// </summary>
        public IAstNodeList Directives {
			get { return new AstNodeListWrapper(this, DirectiveContextID); }
        }
        
        /// <summary>
        /// Retrieves the text to use for display purposes.
        /// </summary>
        /// <param name="language">The <see cref="DotNetLanguage"/> that performed the parsing.</param>
        /// <param name="detailLevel">The display text detail level.</param>
        /// <returns>The text, which differs depending on the type of node.</returns>
        public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			switch (language) {
				case DotNetLanguage.VisualBasic:
					return "Imports...";
				default:
					return String.Empty;
			}
		}
		
		/// <summary>
		/// Gets the index of the image in the language's IconsImageList.
		/// </summary>
		public override int ImageIndex {
			get { return 51; }
		}
		
        public override string Key {
			get {
				string parent = string.Empty;
				if (ParentNode is NamespaceDeclaration)
					parent = ((NamespaceDeclaration)ParentNode).Name.Text;
				return parent + ".using";
			}
		}
		
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UsingDirectiveSection; }
		}
    }

}
