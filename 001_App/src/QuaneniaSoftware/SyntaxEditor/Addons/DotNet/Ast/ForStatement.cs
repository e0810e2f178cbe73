using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>for</c> statement node.
	/// </summary>
	public class ForStatement : ChildStatementStatement {

		/// <summary>
		/// A context ID representing a <c>Initializer</c> child node.
		/// </summary>
		public const byte InitializerContextID = 7;

		/// <summary>
		/// A context ID representing the <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 8;

		/// <summary>
		/// A context ID representing a <c>Iterator</c> child node.
		/// </summary>
		public const byte IteratorContextID = 9;

		/// <summary>
		/// Initializes a new instance of the <see cref="ForStatement"/> class.
		/// </summary>
		public ForStatement() {}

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
		/// Gets the initializers.
		/// </summary>
		public IAstNodeList Initializers {
			get { return new AstNodeListWrapper(this, InitializerContextID); }
		}

		/// <summary>
		/// Gets the iterators.
		/// </summary>
		public IAstNodeList Iterators {
			get { return new AstNodeListWrapper(this, IteratorContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ForStatement; }
		}
	}
}
