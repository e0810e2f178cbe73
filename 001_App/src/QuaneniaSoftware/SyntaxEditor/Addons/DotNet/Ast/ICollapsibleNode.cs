namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Provides the requirements for a node that may be collapsed in an outlining display.
	/// </summary>
	public interface ICollapsibleNode {

		/// <summary>
		/// Gets the end offset of the collapsible region.
		/// </summary>
		int EndOffset { get; }

		/// <summary>
		/// Gets whether the node may be collapsed.
		/// </summary>
		bool IsCollapsible { get; }

		/// <summary>
		/// Gets the start offset of the collapsible region.
		/// </summary>
		int StartOffset { get; }
	}
}
