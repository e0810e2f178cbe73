using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST lambda expression node.
	/// </summary>
	public class LambdaExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>Body</c> child node.
		/// </summary>
		public const byte BodyContextID = 6;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="LambdaExpression"/> class.
		/// </summary>
		/// <param name="body">The body.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public LambdaExpression(Statement body, TextRange textRange) : base(textRange) {
			this.Body = body;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the body (a block, or a statement expression for an expression body).
		/// </summary>
		public Statement Body {
			get { return this.GetChildNode(BodyContextID) as Statement; }
			set { this.ChildNodes.Replace(value, BodyContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.LambdaExpression; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}
	}
}
