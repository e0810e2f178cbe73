using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>sizeof</c> expression node.
	/// </summary>
	public class SizeOfExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>TypeReference</c> child node.
		/// </summary>
		public const byte TypeReferenceContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="SizeOfExpression"/> class.
		/// </summary>
		/// <param name="typeReference">The type reference.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public SizeOfExpression(TypeReference typeReference, TextRange textRange) : base(textRange) {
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
			get { return DotNetNodeType.SizeOfExpression; }
		}

		/// <summary>
		/// Gets or sets the type operand.
		/// </summary>
		public TypeReference TypeReference {
			get { return this.GetChildNode(TypeReferenceContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, TypeReferenceContextID); }
		}
	}
}
