using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>select</c> operator node.
	/// </summary>
	public class SelectQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing a <c>VariableDeclarator</c> child node.
		/// </summary>
		public const byte VariableDeclaratorContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectQueryOperator"/> class.
		/// </summary>
		public SelectQueryOperator() {}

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
			get { return DotNetNodeType.SelectQueryOperator; }
		}

		/// <summary>
		/// Gets the selected variables (expressions).
		/// </summary>
		public IAstNodeList VariableDeclarators {
			get { return new AstNodeListWrapper(this, VariableDeclaratorContextID); }
		}
	}
}
