using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query join condition node (<c>left equals right</c>).
	/// </summary>
	public class JoinCondition : AstNode {

		/// <summary>
		/// A context ID representing the <c>LeftConditionExpression</c> child node.
		/// </summary>
		public const byte LeftConditionExpressionContextID = 5;

		/// <summary>
		/// A context ID representing the <c>RightConditionExpression</c> child node.
		/// </summary>
		public const byte RightConditionExpressionContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="JoinCondition"/> class.
		/// </summary>
		public JoinCondition() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the left key expression.
		/// </summary>
		public Expression LeftConditionExpression {
			get { return this.GetChildNode(LeftConditionExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, LeftConditionExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.JoinCondition; }
		}

		/// <summary>
		/// Gets or sets the right key expression.
		/// </summary>
		public Expression RightConditionExpression {
			get { return this.GetChildNode(RightConditionExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, RightConditionExpressionContextID); }
		}
	}
}
