using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>catch</c> clause node.
	/// </summary>
	public class CatchClause : AstNode {

		/// <summary>
		/// A context ID representing the <c>VariableDeclarator</c> child node.
		/// </summary>
		public const byte VariableDeclaratorContextID = 5;

		/// <summary>
		/// A context ID representing the <c>BlockStatement</c> child node.
		/// </summary>
		public const byte BlockStatementContextID = 6;

		/// <summary>
		/// A context ID representing the <c>EvaluationExpression</c> child node.
		/// </summary>
		public const byte EvaluationExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="CatchClause"/> class.
		/// </summary>
		/// <param name="variableDeclarator">The variable declarator.</param>
		/// <param name="blockStatement">The block statement.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public CatchClause(VariableDeclarator variableDeclarator, BlockStatement blockStatement, TextRange textRange) : base(textRange) {
			this.VariableDeclarator = variableDeclarator;
			this.BlockStatement = blockStatement;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the block.
		/// </summary>
		public BlockStatement BlockStatement {
			get { return this.GetChildNode(BlockStatementContextID) as BlockStatement; }
			set { this.ChildNodes.Replace(value, BlockStatementContextID); }
		}

		/// <summary>
		/// Gets or sets the filter (<c>When</c>) expression.
		/// </summary>
		public Expression EvaluationExpression {
			get { return this.GetChildNode(EvaluationExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, EvaluationExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.CatchClause; }
		}

		/// <summary>
		/// Gets or sets the exception variable.
		/// </summary>
		public VariableDeclarator VariableDeclarator {
			get { return this.GetChildNode(VariableDeclaratorContextID) as VariableDeclarator; }
			set { this.ChildNodes.Replace(value, VariableDeclaratorContextID); }
		}
	}
}
