using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST interface property accessor node (<c>get;</c> / <c>set;</c>).
	/// </summary>
	public class InterfaceAccessor : AstNode {

		/// <summary>
		/// A context ID representing a <c>AttributeSection</c> child node.
		/// </summary>
		public const byte AttributeSectionContextID = 5;

		private InterfaceAccessorType accessorType;

		/// <summary>
		/// Initializes a new instance of the <see cref="InterfaceAccessor"/> class.
		/// </summary>
		/// <param name="accessorType">The accessor type.</param>
		public InterfaceAccessor(InterfaceAccessorType accessorType) {
			this.accessorType = accessorType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the accessor type.
		/// </summary>
		public InterfaceAccessorType AccessorType {
			get { return accessorType; }
			set { accessorType = value; }
		}

		/// <summary>
		/// Gets the attribute sections.
		/// </summary>
		public IAstNodeList AttributeSections {
			get { return new AstNodeListWrapper(this, AttributeSectionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.InterfaceAccessor; }
		}
	}
}
