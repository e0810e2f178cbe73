namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents a fixed statement.
	/// </summary>
	public class FixedStatement : ChildStatementStatement {

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte DeclaratorContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="FixedStatement" /> class.
		/// </summary>
		public FixedStatement() {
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
		/// Gets the list of declarators for the fixed statement.
		/// </summary>
		/// <value>An <see cref="IAstNodeList" /> containing the list of declarators for the fixed statement.</value>
		public IAstNodeList Declarators {
			get { return new AstNodeListWrapper(this, DeclaratorContextID); } 
		}
		
		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.FixedStatement; }
		}
	}
}
