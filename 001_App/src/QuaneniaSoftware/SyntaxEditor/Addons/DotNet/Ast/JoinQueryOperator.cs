using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query <c>join</c> operator node.
	/// </summary>
	public class JoinQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <c>CollectionRangeVariableDeclaration</c> child node.
		/// </summary>
		public const byte CollectionRangeVariableDeclarationContextID = 5;

		/// <summary>
		/// A context ID representing a <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 6;

		/// <summary>
		/// A context ID representing a <c>TargetExpression</c> child node.
		/// </summary>
		public const byte TargetExpressionContextID = 7;

		/// <summary>
		/// A context ID representing the <c>ChildJoin</c> child node.
		/// </summary>
		public const byte ChildJoinContextID = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="JoinQueryOperator"/> class.
		/// </summary>
		public JoinQueryOperator() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the nested join (Visual Basic).
		/// </summary>
		public JoinQueryOperator ChildJoin {
			get { return this.GetChildNode(ChildJoinContextID) as JoinQueryOperator; }
			set { this.ChildNodes.Replace(value, ChildJoinContextID); }
		}

		/// <summary>
		/// Gets or sets the range variable declaration.
		/// </summary>
		public CollectionRangeVariableDeclaration CollectionRangeVariableDeclaration {
			get { return this.GetChildNode(CollectionRangeVariableDeclarationContextID) as CollectionRangeVariableDeclaration; }
			set { this.ChildNodes.Replace(value, CollectionRangeVariableDeclarationContextID); }
		}

		/// <summary>
		/// Gets the join conditions.
		/// </summary>
		public IAstNodeList Conditions {
			get { return new AstNodeListWrapper(this, ConditionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.JoinQueryOperator; }
		}

		/// <summary>
		/// Gets the target (<c>into</c>) expressions.
		/// </summary>
		public IAstNodeList TargetExpressions {
			get { return new AstNodeListWrapper(this, TargetExpressionContextID); }
		}
	}
}
