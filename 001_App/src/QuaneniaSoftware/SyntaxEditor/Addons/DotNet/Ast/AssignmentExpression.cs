using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST assignment expression node (the operator is <c>None</c> for a plain assignment).
	/// </summary>
	public class AssignmentExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>LeftExpression</c> child node.
		/// </summary>
		public const byte LeftExpressionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>RightExpression</c> child node.
		/// </summary>
		public const byte RightExpressionContextID = 7;

		/// <summary>
		/// A context ID representing the <c>StartIndexExpression</c> child node.
		/// </summary>
		public const byte StartIndexExpressionContextID = 8;

		/// <summary>
		/// A context ID representing the <c>LengthExpression</c> child node.
		/// </summary>
		public const byte LengthExpressionContextID = 9;

		private OperatorType operatorType;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssignmentExpression"/> class.
		/// </summary>
		/// <param name="operatorType">The operator type.</param>
		/// <param name="leftExpression">The left expression.</param>
		/// <param name="rightExpression">The right expression.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public AssignmentExpression(OperatorType operatorType, Expression leftExpression, Expression rightExpression, TextRange textRange) : base(textRange) {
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
		/// Gets or sets the length expression of a <c>Mid</c> assignment.
		/// </summary>
		public Expression LengthExpression {
			get { return this.GetChildNode(LengthExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LengthExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AssignmentExpression; }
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

		/// <summary>
		/// Gets or sets the start index expression of a <c>Mid</c> assignment.
		/// </summary>
		public Expression StartIndexExpression {
			get { return this.GetChildNode(StartIndexExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, StartIndexExpressionContextID); }
		}
	}
}
