using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST fixed size buffer declaration node.
	/// </summary>
	public class FixedSizeBufferDeclaration : FieldDeclaration {

		/// <summary>
		/// Initializes a new instance of the <see cref="FixedSizeBufferDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		public FixedSizeBufferDeclaration(Modifiers modifiers) : base(modifiers) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.FixedSizeBufferDeclaration; }
		}
	}
}
