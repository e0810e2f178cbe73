namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents an unchecked statement as an expression.
    /// </summary>
    public class UncheckedExpression : ChildExpressionExpression {
        /// <summary>
        /// Initializes a new instance of the <see cref="UncheckedExpression"/> class.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="textRange">The text range this node spans.</param>
        public UncheckedExpression(Expression expression, TextRange textRange) : base(expression, textRange) {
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
			get { return DotNetNodeType.UncheckedExpression; }
		}
    }

}
