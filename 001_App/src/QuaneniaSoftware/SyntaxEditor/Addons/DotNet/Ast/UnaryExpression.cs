namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents the return of a unary operation on one expression.
    /// </summary>
    public class UnaryExpression : ChildExpressionExpression {
        private OperatorType operationType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnaryExpression"/> class.
        /// </summary>
        /// <param name="operationType">The type of operation being performed.</param>
        /// <param name="expression">The expression.</param>
        public UnaryExpression(OperatorType operationType, Expression expression) : base(expression) {
            this.operationType = operationType;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && ChildNodeCount > 0)
				AcceptChildren(visitor, ChildNodes);
			visitor.OnVisited(this);
		}
        
        public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UnaryExpression; }
		}
        
        /// <summary>
        /// Gets or sets the operator type.
        /// </summary>
        public OperatorType OperatorType {
			get { return operationType; }
			set { operationType = value; }
		}

    }

}
