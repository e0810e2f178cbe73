using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST binary operator expression node.
	/// </summary>
	public class BinaryExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>LeftExpression</c> child node.
		/// </summary>
		public const byte LeftExpressionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>RightExpression</c> child node.
		/// </summary>
		public const byte RightExpressionContextID = 7;

		private OperatorType operatorType;

		/// <summary>
		/// Initializes a new instance of the <see cref="BinaryExpression"/> class.
		/// </summary>
		/// <param name="operatorType">The operator type.</param>
		/// <param name="leftExpression">The left expression.</param>
		/// <param name="rightExpression">The right expression.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public BinaryExpression(OperatorType operatorType, Expression leftExpression, Expression rightExpression, TextRange textRange) : base(textRange) {
			this.operatorType = operatorType;
			this.LeftExpression = leftExpression;
			this.RightExpression = rightExpression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the left operand.
		/// </summary>
		public Expression LeftExpression {
			get { return this.GetChildNode(LeftExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LeftExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.BinaryExpression; }
		}

		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		public OperatorType OperatorType {
			get { return operatorType; }
			set { operatorType = value; }
		}

		/// <summary>
		/// Gets or sets the right operand.
		/// </summary>
		public Expression RightExpression {
			get { return this.GetChildNode(RightExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, RightExpressionContextID); }
		}
	}
}
