using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST expression node.
	/// </summary>
	public abstract class Expression : AstNode {

		/// <summary>
		/// A context ID representing a generic type argument child node.
		/// </summary>
		public const byte GenericTypeArgumentContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="Expression"/> class.
		/// </summary>
		protected Expression() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Expression"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		protected Expression(TextRange textRange) : base(textRange) {}

		/// <summary>
		/// Gets the generic type arguments of the expression (for instance of a simple name or member access).
		/// </summary>
		public IAstNodeList GenericTypeArguments {
			get { return new AstNodeListWrapper(this, GenericTypeArgumentContextID); }
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.Expression; }
		}
	}
}
