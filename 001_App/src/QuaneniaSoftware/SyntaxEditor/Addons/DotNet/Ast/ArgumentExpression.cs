using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST argument expression node (with its <c>ref</c>/<c>out</c> modifier and, in Visual Basic, its name).
	/// </summary>
	public class ArgumentExpression : ChildExpressionExpression {

		/// <summary>
		/// A context ID representing the <c>Name</c> child node.
		/// </summary>
		public const byte NameContextID = 7;

		private ParameterModifiers modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArgumentExpression"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ArgumentExpression(ParameterModifiers modifiers, Expression expression, TextRange textRange) : base(expression, textRange) {
			this.modifiers = modifiers;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ArgumentExpression"/> class for a named argument.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public ArgumentExpression(ParameterModifiers modifiers, QualifiedIdentifier name, Expression expression, TextRange textRange) : base(expression, textRange) {
			this.modifiers = modifiers;
			this.Name = name;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the argument modifiers.
		/// </summary>
		public ParameterModifiers Modifiers {
			get { return modifiers; }
			set { modifiers = value; }
		}

		/// <summary>
		/// Gets or sets the name of a named argument.
		/// </summary>
		public QualifiedIdentifier Name {
			get { return this.GetChildNode(NameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, NameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ArgumentExpression; }
		}
	}
}
