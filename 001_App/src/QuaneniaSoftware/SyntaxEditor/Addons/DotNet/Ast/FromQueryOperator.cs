using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>from</c> operator node.
	/// </summary>
	public class FromQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing a <c>CollectionRangeVariableDeclaration</c> child node.
		/// </summary>
		public const byte CollectionRangeVariableDeclarationContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="FromQueryOperator"/> class.
		/// </summary>
		public FromQueryOperator() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the range variable declarations.
		/// </summary>
		public IAstNodeList CollectionRangeVariableDeclarations {
			get { return new AstNodeListWrapper(this, CollectionRangeVariableDeclarationContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.FromQueryOperator; }
		}
	}
}
