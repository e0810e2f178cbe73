using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST conditional (ternary) expression node.
	/// </summary>
	public class ConditionalExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>TrueExpression</c> child node.
		/// </summary>
		public const byte TrueExpressionContextID = 7;

		/// <summary>
		/// A context ID representing the <c>FalseExpression</c> child node.
		/// </summary>
		public const byte FalseExpressionContextID = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionalExpression"/> class.
		/// </summary>
		/// <param name="condition">The condition.</param>
		/// <param name="trueExpression">The true expression.</param>
		/// <param name="falseExpression">The false expression.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ConditionalExpression(Expression condition, Expression trueExpression, Expression falseExpression, TextRange textRange) : base(textRange) {
			this.Condition = condition;
			this.TrueExpression = trueExpression;
			this.FalseExpression = falseExpression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the condition.
		/// </summary>
		public Expression Condition {
			get { return this.GetChildNode(ConditionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ConditionContextID); }
		}

		/// <summary>
		/// Gets or sets the expression whose value is taken when the condition is false.
		/// </summary>
		public Expression FalseExpression {
			get { return this.GetChildNode(FalseExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, FalseExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ConditionalExpression; }
		}

		/// <summary>
		/// Gets or sets the expression whose value is taken when the condition is true.
		/// </summary>
		public Expression TrueExpression {
			get { return this.GetChildNode(TrueExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, TrueExpressionContextID); }
		}
	}
}
