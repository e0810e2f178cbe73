using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST attribute argument node (positional, or named when it has a name).
	/// </summary>
	public class AttributeArgument : AstNode {

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		private string name;

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeArgument"/> class.
		/// </summary>
		/// <param name="name">The argument name, or <c>null</c> for a positional argument.</param>
		/// <param name="expression">The argument value.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public AttributeArgument(string name, Expression expression, TextRange textRange) : base(textRange) {
			this.name = name;
			this.Expression = expression;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the argument value.
		/// </summary>
		public Expression Expression {
			get { return this.GetChildNode(ExpressionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ExpressionContextID); }
		}

		/// <summary>
		/// Gets or sets the argument name, or <c>null</c> for a positional argument.
		/// </summary>
		public string Name {
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AttributeArgument; }
		}
	}
}
