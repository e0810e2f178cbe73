using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST attribute section node (<c>[...]</c> / <c>&lt;...&gt;</c>).
	/// </summary>
	public class AttributeSection : AstNode {

		/// <summary>
		/// A context ID representing an <c>Attribute</c> child node.
		/// </summary>
		public const byte AttributeContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeSection"/> class.
		/// </summary>
		public AttributeSection() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the attributes of the section.
		/// </summary>
		public IAstNodeList Attributes {
			get { return new AstNodeListWrapper(this, AttributeContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AttributeSection; }
		}
	}
}
