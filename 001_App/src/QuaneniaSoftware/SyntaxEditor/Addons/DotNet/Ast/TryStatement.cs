using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>try</c> statement node.
	/// </summary>
	public class TryStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>TryBlock</c> child node.
		/// </summary>
		public const byte TryBlockContextID = 6;

		/// <summary>
		/// A context ID representing the <c>FinallyBlock</c> child node.
		/// </summary>
		public const byte FinallyBlockContextID = 7;

		/// <summary>
		/// A context ID representing a <c>CatchClause</c> child node.
		/// </summary>
		public const byte CatchClauseContextID = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="TryStatement"/> class.
		/// </summary>
		/// <param name="tryStatement">The try statement.</param>
		/// <param name="finallyStatement">The finally statement.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public TryStatement(Statement tryStatement, Statement finallyStatement, TextRange textRange) : base(textRange) {
			this.TryBlock = tryStatement;
			this.FinallyBlock = finallyStatement;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the catch clauses.
		/// </summary>
		public IAstNodeList CatchClauses {
			get { return new AstNodeListWrapper(this, CatchClauseContextID); }
		}

		/// <summary>
		/// Gets or sets the <c>finally</c> block.
		/// </summary>
		public Statement FinallyBlock {
			get { return this.GetChildNode(FinallyBlockContextID) as Statement; }
			set { this.ChildNodes.Replace(value, FinallyBlockContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.TryStatement; }
		}

		/// <summary>
		/// Gets or sets the protected block.
		/// </summary>
		public Statement TryBlock {
			get { return this.GetChildNode(TryBlockContextID) as Statement; }
			set { this.ChildNodes.Replace(value, TryBlockContextID); }
		}
	}
}
