using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an <c>Aggregate</c> query operator.
	/// </summary>
	public class AggregateQueryOperator : AstNode {

		/// <summary>
		/// A context ID representing the <see cref="CollectionRangeVariableDeclaration"/> child nodes.
		/// </summary>
		public const byte CollectionRangeVariableDeclarationContextID = 5;

		/// <summary>
		/// A context ID representing the inner query operator child nodes.
		/// </summary>
		public const byte QueryOperatorContextID = 6;

		/// <summary>
		/// A context ID representing the target expression child nodes that follow <c>Into</c>.
		/// </summary>
		public const byte TargetExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="AggregateQueryOperator"/> class.
		/// </summary>
		public AggregateQueryOperator() {}

		/// <summary>
		/// Accepts the visit of the specified <see cref="AstVisitor"/>.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> that will visit the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);

			if (childVisit)
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the list of collection range variable declarations.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the <see cref="CollectionRangeVariableDeclaration"/> nodes.</value>
		public IAstNodeList CollectionRangeVariableDeclarations {
			get { return new AstNodeListWrapper(this, AggregateQueryOperator.CollectionRangeVariableDeclarationContextID); }
		}

		/// <summary>
		/// Gets the list of inner query operators.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the query operator nodes.</value>
		public IAstNodeList QueryOperators {
			get { return new AstNodeListWrapper(this, AggregateQueryOperator.QueryOperatorContextID); }
		}

		/// <summary>
		/// Gets the list of target expressions that follow <c>Into</c>.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the <see cref="VariableDeclarator"/> nodes.</value>
		public IAstNodeList TargetExpressions {
			get { return new AstNodeListWrapper(this, AggregateQueryOperator.TargetExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AggregateQueryOperator; }
		}
	}
}
