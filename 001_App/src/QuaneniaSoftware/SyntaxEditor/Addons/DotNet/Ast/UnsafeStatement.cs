namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents an unsafe statement.
    /// </summary>
    public class UnsafeStatement : ChildStatementStatement {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnsafeStatement"/> class.
        /// </summary>
        /// <param name="statements">The statements.</param>
        /// <param name="textRange">The text range that this node spans.</param>
		public UnsafeStatement(Statement statements, TextRange textRange) : base(statements, textRange) {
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
			get { return DotNetNodeType.UnsafeStatement; }
		}
    }

}
