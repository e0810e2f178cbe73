namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents an unchecked statement.
    /// </summary>
    public class UncheckedStatement : ChildStatementStatement {
        /// <summary>
        /// Initializes a new instance of the <see cref="UncheckedStatement"/> class.
        /// </summary>
        /// <param name="statements">The statements.</param>
        /// <param name="textRange">The text range that this node spans.</param>
		public UncheckedStatement(Statement statements, TextRange textRange) : base(statements, textRange) {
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
			get { return DotNetNodeType.UncheckedStatement; }
		}
    }

}
