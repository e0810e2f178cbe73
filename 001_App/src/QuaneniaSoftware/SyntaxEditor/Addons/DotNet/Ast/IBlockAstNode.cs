namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Provides the requirements for a node that has a block (for instance <c>{ ... }</c>).
	/// </summary>
	public interface IBlockAstNode {

		/// <summary>
		/// Gets or sets the end offset of the block.
		/// </summary>
		int BlockEndOffset { get; set; }

		/// <summary>
		/// Gets or sets the start offset of the block.
		/// </summary>
		int BlockStartOffset { get; set; }
	}
}
