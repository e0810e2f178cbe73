using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST type test (<c>is</c> / <c>TypeOf ... Is</c>) expression node.
	/// </summary>
	public class IsTypeOfExpression : ChildExpressionExpression {

		/// <summary>
		/// A context ID representing the <c>TypeReference</c> child node.
		/// </summary>
		public const byte TypeReferenceContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="IsTypeOfExpression"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="typeReference">The type reference.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public IsTypeOfExpression(Expression expression, TypeReference typeReference, TextRange textRange) : base(expression, textRange) {
			this.TypeReference = typeReference;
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
			get { return DotNetNodeType.IsTypeOfExpression; }
		}

		/// <summary>
		/// Gets or sets the type tested for.
		/// </summary>
		public TypeReference TypeReference {
			get { return this.GetChildNode(TypeReferenceContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, TypeReferenceContextID); }
		}
	}
}
