using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>foreach</c> / <c>For Each</c> statement node.
	/// </summary>
	public class ForEachStatement : ChildStatementStatement {

		/// <summary>
		/// A context ID representing the <c>Variable</c> child node.
		/// </summary>
		public const byte VariableContextID = 7;

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="ForEachStatement"/> class.
		/// </summary>
		/// <param name="variable">The variable.</param>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="statement">The child <see cref="Statement"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ForEachStatement(IAstNode variable, Expression expression, Statement statement, TextRange textRange) : base(statement, textRange) {
			this.Variable = variable;
			this.Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the collection.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ForEachStatement; }
		}

		/// <summary>
		/// Gets or sets the loop variable (a local variable declaration, or an expression naming the variable).
		/// </summary>
		public IAstNode Variable {
			get { return this.GetChildNode(VariableContextID); }
			set { this.ChildNodes.Replace(value, VariableContextID); }
		}
	}
}
