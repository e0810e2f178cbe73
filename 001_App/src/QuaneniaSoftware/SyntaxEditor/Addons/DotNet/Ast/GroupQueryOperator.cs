using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>group</c> operator node.
	/// </summary>
	public class GroupQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing a <c>Grouping</c> child node.
		/// </summary>
		public const byte GroupingContextID = 5;

		/// <summary>
		/// A context ID representing a <c>GroupBy</c> child node.
		/// </summary>
		public const byte GroupByContextID = 6;

		/// <summary>
		/// A context ID representing a <c>TargetExpression</c> child node.
		/// </summary>
		public const byte TargetExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupQueryOperator"/> class.
		/// </summary>
		public GroupQueryOperator() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the key expressions.
		/// </summary>
		public IAstNodeList GroupBys {
			get { return new AstNodeListWrapper(this, GroupByContextID); }
		}

		/// <summary>
		/// Gets the grouped expressions.
		/// </summary>
		public IAstNodeList Groupings {
			get { return new AstNodeListWrapper(this, GroupingContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.GroupQueryOperator; }
		}

		/// <summary>
		/// Gets the target (<c>into</c>) expressions.
		/// </summary>
		public IAstNodeList TargetExpressions {
			get { return new AstNodeListWrapper(this, TargetExpressionContextID); }
		}
	}
}
