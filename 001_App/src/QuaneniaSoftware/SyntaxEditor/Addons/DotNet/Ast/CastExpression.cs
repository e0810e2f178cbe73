using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST cast expression node.
	/// </summary>
	public class CastExpression : ChildExpressionExpression {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="CastExpression"/> class.
		/// </summary>
		/// <param name="returnType">The return type.</param>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public CastExpression(TypeReference returnType, Expression expression, TextRange textRange) : base(expression, textRange) {
			this.ReturnType = returnType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.CastExpression; }
		}

		/// <summary>
		/// Gets or sets the type to which the expression is cast.
		/// </summary>
		public TypeReference ReturnType {
			get { return this.GetChildNode(ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ReturnTypeContextID); }
		}
	}
}
