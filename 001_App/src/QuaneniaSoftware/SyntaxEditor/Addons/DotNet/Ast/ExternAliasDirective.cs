using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>extern alias</c> directive node.
	/// </summary>
	public class ExternAliasDirective : AstNode {

		private string name;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternAliasDirective"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ExternAliasDirective(string name, TextRange textRange) : base(textRange) {
			this.name = name;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Returns the alias name.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The alias name.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return name;
		}

		/// <summary>
		/// Gets or sets the alias name.
		/// </summary>
		public string Name {
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ExternAliasDirective; }
		}
	}
}
