using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>where</c> operator node.
	/// </summary>
	public class WhereQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="WhereQueryOperator"/> class.
		/// </summary>
		public WhereQueryOperator() {}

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
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.WhereQueryOperator; }
		}
	}
}
