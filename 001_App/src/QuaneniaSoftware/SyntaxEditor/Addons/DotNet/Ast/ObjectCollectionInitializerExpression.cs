using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST object, collection or array initializer expression node (<c>{ ... }</c>).
	/// </summary>
	public class ObjectCollectionInitializerExpression : Expression {

		/// <summary>
		/// A context ID representing a <c>Initializer</c> child node.
		/// </summary>
		public const byte InitializerContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectCollectionInitializerExpression"/> class.
		/// </summary>
		public ObjectCollectionInitializerExpression() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectCollectionInitializerExpression"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ObjectCollectionInitializerExpression(TextRange textRange) : base(textRange) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the initializer expressions.
		/// </summary>
		public IAstNodeList Initializers {
			get { return new AstNodeListWrapper(this, InitializerContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ObjectCollectionInitializerExpression; }
		}
	}
}
