using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST statement node.
	/// </summary>
	public abstract class Statement : AstNode {

		/// <summary>
		/// Initializes a new instance of the <see cref="Statement"/> class.
		/// </summary>
		protected Statement() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Statement"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		protected Statement(TextRange textRange) : base(textRange) {}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.Statement; }
		}
	}
}
