using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents a Resume Next statement.
    /// </summary>
    public class UnstructuredErrorResumeNextStatement : Statement {
        // IDs
        /// <summary>Identifies the LabelName context for the dictionary of child nodes.</summary>
        public const byte LabelNameContextID = 6;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnstructuredErrorResumeNextStatement"/> class.
        /// </summary>
        /// <param name="labelName">Optionally, the line to resume execution at.</param>
        /// <param name="textRange">The text range of this statement.</param>
		public UnstructuredErrorResumeNextStatement(Expression labelName, TextRange textRange) : base(textRange) {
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
        /// Gets or sets the label name.
        /// </summary>
        public Expression LabelName {
			get { return GetChildNode(LabelNameContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LabelNameContextID); }
		}

        public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UnstructuredErrorResumeNextStatement; }
		}
        
    }

}
