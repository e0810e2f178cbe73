using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents an Error statement.
    /// </summary>
    public class UnstructuredErrorErrorStatement : Statement {
        // IDs
        /// <summary>Identifies the Expression context for the dictionary of child nodes.</summary>
        public const byte ExpressionContextID = 6;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnstructuredErrorErrorStatement"/> class.
        /// </summary>
        /// <param name="expression">The error to raise.</param>
        /// <param name="textRange">The text range of this statement.</param>
		public UnstructuredErrorErrorStatement(Expression expression, TextRange textRange) : base(textRange) {
			Expression = expression;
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
        
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        public Expression Expression {
			get { return GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

        public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UnstructuredErrorErrorStatement; }
		}
        
    }

}
