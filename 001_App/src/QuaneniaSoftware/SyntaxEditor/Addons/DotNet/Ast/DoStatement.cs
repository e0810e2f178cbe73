using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST do statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class DoStatement : ChildStatementStatement {

		/// <summary>
		/// Initializes a new instance of the <see cref="DoStatement"/> class.
		/// </summary>
		/// <param name="statement">The child <see cref="Statement"/> node that is part of the statement.</param>
		/// <param name="expression">The <see cref="Expression"/> node that constitutes the condition.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public DoStatement(Statement statement, Expression expression, TextRange position) : base(statement, position) {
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
		/// Gets or sets the condition expression.
		/// </summary>
		/// <value>The condition expression.</value>
		public Expression Expression { 
			get { return GetChildNode(DoStatement.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, DoStatement.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DoStatement; }
		}

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 7;
	}
}
