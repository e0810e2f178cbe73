using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>stackalloc</c> initializer expression node.
	/// </summary>
	public class StackAllocInitializer : Expression {

		/// <summary>
		/// A context ID representing the <c>ElementType</c> child node.
		/// </summary>
		public const byte ElementTypeContextID = 6;

		/// <summary>
		/// A context ID representing the <c>SizeExpression</c> child node.
		/// </summary>
		public const byte SizeExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="StackAllocInitializer"/> class.
		/// </summary>
		/// <param name="elementType">The element type.</param>
		/// <param name="sizeExpression">The size expression.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public StackAllocInitializer(TypeReference elementType, Expression sizeExpression, TextRange textRange) : base(textRange) {
			this.ElementType = elementType;
			this.SizeExpression = sizeExpression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the element type.
		/// </summary>
		public TypeReference ElementType {
			get { return this.GetChildNode(ElementTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ElementTypeContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.StackAllocInitializer; }
		}

		/// <summary>
		/// Gets or sets the number of elements.
		/// </summary>
		public Expression SizeExpression {
			get { return this.GetChildNode(SizeExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, SizeExpressionContextID); }
		}
	}
}
