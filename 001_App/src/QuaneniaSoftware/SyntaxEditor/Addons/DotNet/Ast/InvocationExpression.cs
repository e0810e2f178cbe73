using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST invocation (or indexer access) expression node.
	/// </summary>
	public class InvocationExpression : ChildExpressionExpression {

		/// <summary>
		/// A context ID representing a <c>Argument</c> child node.
		/// </summary>
		public const byte ArgumentContextID = 7;

		private bool isIndexerInvocation;

		/// <summary>
		/// Initializes a new instance of the <see cref="InvocationExpression"/> class; the node takes the text range of the expression.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		public InvocationExpression(Expression expression) : base(expression) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the arguments.
		/// </summary>
		public IAstNodeList Arguments {
			get { return new AstNodeListWrapper(this, ArgumentContextID); }
		}

		/// <summary>
		/// Gets or sets whether the invocation is an indexer access (<c>[...]</c>).
		/// </summary>
		public bool IsIndexerInvocation {
			get { return isIndexerInvocation; }
			set { isIndexerInvocation = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.InvocationExpression; }
		}
	}
}
