using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST object (or array) creation expression node.
	/// </summary>
	public class ObjectCreationExpression : Expression {

		/// <summary>
		/// A context ID representing the <c>ObjectType</c> child node.
		/// </summary>
		public const byte ObjectTypeContextID = 6;

		/// <summary>
		/// A context ID representing a <c>Argument</c> child node.
		/// </summary>
		public const byte ArgumentContextID = 7;

		/// <summary>
		/// A context ID representing the <c>Initializer</c> child node.
		/// </summary>
		public const byte InitializerContextID = 8;

		private bool isArray;
		private bool isImplicitlyTyped;

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectCreationExpression"/> class; the node takes the text range of the type.
		/// </summary>
		/// <param name="objectType">The object type.</param>
		public ObjectCreationExpression(TypeReference objectType) {
			if (objectType != null)
				this.TextRange = objectType.TextRange;
			this.ObjectType = objectType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectCreationExpression"/> class.
		/// </summary>
		/// <param name="objectType">The object type.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ObjectCreationExpression(TypeReference objectType, TextRange textRange) : base(textRange) {
			this.ObjectType = objectType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the constructor arguments (or array sizes).
		/// </summary>
		public IAstNodeList Arguments {
			get { return new AstNodeListWrapper(this, ArgumentContextID); }
		}

		/// <summary>
		/// Gets or sets the object, collection or array initializer.
		/// </summary>
		public ObjectCollectionInitializerExpression Initializer {
			get { return this.GetChildNode(InitializerContextID) as ObjectCollectionInitializerExpression; }
			set { this.ChildNodes.Replace(value, InitializerContextID); }
		}

		/// <summary>
		/// Gets or sets whether an array is created.
		/// </summary>
		public bool IsArray {
			get { return isArray; }
			set { isArray = value; }
		}

		/// <summary>
		/// Gets or sets whether the type is implied (<c>new[]</c>, <c>new { }</c>).
		/// </summary>
		public bool IsImplicitlyTyped {
			get { return isImplicitlyTyped; }
			set { isImplicitlyTyped = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ObjectCreationExpression; }
		}

		/// <summary>
		/// Gets or sets the type of the created object.
		/// </summary>
		public TypeReference ObjectType {
			get { return this.GetChildNode(ObjectTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ObjectTypeContextID); }
		}
	}
}
