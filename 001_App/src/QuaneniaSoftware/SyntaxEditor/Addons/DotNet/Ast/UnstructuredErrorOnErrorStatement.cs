using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents an On Error statement.
    /// </summary>
    public class UnstructuredErrorOnErrorStatement : Statement {
        // IDs
        /// <summary>Identifies the LabelName context for the dictionary of child nodes.</summary>
        public const byte LabelNameContextID = 6;
        private UnstructuredErrorOnErrorStatementType actionType;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnstructuredErrorOnErrorStatement"/> class.
        /// </summary>
        /// <param name="actionType">The type of error action to take.</param>
        /// <param name="labelName">Name of the label to go to if an error is raised.</param>
        /// <param name="textRange">The text range of this statement.</param>
        public UnstructuredErrorOnErrorStatement(UnstructuredErrorOnErrorStatementType actionType, Expression labelName, TextRange textRange) : base(textRange) {
            this.actionType = actionType;
            LabelName = labelName;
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
        /// Gets or sets the type of action to take.
        /// </summary>
        public UnstructuredErrorOnErrorStatementType ActionType {
			get { return actionType; }
			set { actionType = value; }
		}
        
        /// <summary>
        /// Gets or sets the label name.
        /// </summary>
        public Expression LabelName {
			get { return GetChildNode(LabelNameContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LabelNameContextID); }
		}

        public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UnstructuredErrorOnErrorStatement; }
		}
    }

}
