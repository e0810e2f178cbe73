using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST using / Imports directive node.
	/// </summary>
	public class UsingDirective : AstNode {

		/// <summary>
		/// A context ID representing the <c>NamespaceName</c> child node.
		/// </summary>
		public const byte NamespaceNameContextID = 5;

		private string alias;

		/// <summary>
		/// Initializes a new instance of the <see cref="UsingDirective"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public UsingDirective(TextRange textRange) : base(textRange) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the alias, or <c>null</c>.
		/// </summary>
		public string Alias {
			get { return alias; }
			set { alias = value; }
		}

		/// <summary>
		/// Returns the imported name, preceded by the alias if there is one.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text of the directive.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			string name = (this.NamespaceName != null ? this.NamespaceName.Text : string.Empty);
			return (alias != null ? alias + " = " + name : name);
		}

		/// <summary>
		/// Gets or sets the imported namespace (or the aliased name).
		/// </summary>
		public QualifiedIdentifier NamespaceName {
			get { return this.GetChildNode(NamespaceNameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, NamespaceNameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UsingDirective; }
		}
	}
}
