using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST anonymous method (<c>delegate { ... }</c>) expression node.
	/// </summary>
	public class AnonymousMethodExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>BlockStatement</c> child node.
		/// </summary>
		public const byte BlockStatementContextID = 6;

		/// <summary>
		/// A context ID representing a <c>GenericTypeParameter</c> child node.
		/// </summary>
		public const byte GenericTypeParameterContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnonymousMethodExpression"/> class.
		/// </summary>
		/// <param name="blockStatement">The block statement.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public AnonymousMethodExpression(BlockStatement blockStatement, TextRange textRange) : base(textRange) {
			this.BlockStatement = blockStatement;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the body.
		/// </summary>
		public BlockStatement BlockStatement {
			get { return this.GetChildNode(BlockStatementContextID) as BlockStatement; }
			set { this.ChildNodes.Replace(value, BlockStatementContextID); }
		}

		/// <summary>
		/// Gets the parameters of the anonymous method (the parser keeps them under this name).
		/// </summary>
		public IAstNodeList GenericTypeParameters {
			get { return new AstNodeListWrapper(this, GenericTypeParameterContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AnonymousMethodExpression; }
		}
	}
}
