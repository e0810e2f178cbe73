using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST with statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class WithStatement : ChildStatementStatement {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="WithStatement"/> class.
		/// </summary>
		/// <param name="expression">The <see cref="Expression"/> node whose members the block accesses.</param>
		/// <param name="statement">The child <see cref="Statement"/> node that is part of the statement.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public WithStatement(Expression expression, Statement statement, TextRange position) : base(statement, position) {
			Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);
			if (childVisit) {
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);
			}

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the expression whose members the block accesses.
		/// </summary>
		/// <value>The with expression.</value>
		public Expression Expression {
			get { return GetChildNode(WithStatement.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, WithStatement.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.WithStatement; }
		}
	}
}
