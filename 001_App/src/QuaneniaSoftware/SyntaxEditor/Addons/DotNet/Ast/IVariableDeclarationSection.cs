namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Provides the members of a node that declares one or more variables.
	/// </summary>
	public interface IVariableDeclarationSection {

		/// <summary>
		/// Gets the list of declared variables.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the <see cref="VariableDeclarator"/> nodes.</value>
		IAstNodeList Variables { get; }
	}
}
