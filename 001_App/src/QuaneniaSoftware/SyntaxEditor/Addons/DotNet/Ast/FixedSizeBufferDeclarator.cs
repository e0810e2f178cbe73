using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST fixed size buffer declarator node.
	/// </summary>
	public class FixedSizeBufferDeclarator : VariableDeclarator {

		/// <summary>
		/// A context ID representing the <c>SizeExpression</c> child node.
		/// </summary>
		public const byte SizeExpressionContextID = 9;

		/// <summary>
		/// Initializes a new instance of the <see cref="FixedSizeBufferDeclarator"/> class.
		/// </summary>
		/// <param name="returnType">The return type.</param>
		/// <param name="name">The name.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public FixedSizeBufferDeclarator(TypeReference returnType, QualifiedIdentifier name, TextRange textRange) : base(returnType, name, false, false) {
			this.TextRange = textRange;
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
			get { return DotNetNodeType.FixedSizeBufferDeclarator; }
		}

		/// <summary>
		/// Gets or sets the buffer size.
		/// </summary>
		public Expression SizeExpression {
			get { return this.GetChildNode(SizeExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, SizeExpressionContextID); }
		}
	}
}
