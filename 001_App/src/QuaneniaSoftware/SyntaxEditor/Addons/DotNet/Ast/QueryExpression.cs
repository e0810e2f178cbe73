using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query expression node.
	/// </summary>
	public class QueryExpression : Expression {

		/// <summary>
		/// A context ID representing a <c>QueryOperator</c> child node.
		/// </summary>
		public const byte QueryOperatorContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="QueryExpression"/> class.
		/// </summary>
		public QueryExpression() {}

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
			get { return DotNetNodeType.QueryExpression; }
		}

		/// <summary>
		/// Gets the query operators (clauses).
		/// </summary>
		public IAstNodeList QueryOperators {
			get { return new AstNodeListWrapper(this, QueryOperatorContextID); }
		}
	}
}
