namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Provides the data an outlining node takes from the parser.
	/// </summary>
	public interface IOutliningNodeParseData {

		/// <summary>
		/// Gets whether the outlining indicator of the node is visible.
		/// </summary>
		bool IndicatorVisible { get; }

		/// <summary>
		/// Gets whether the node represents a language transition.
		/// </summary>
		bool IsLanguageTransition { get; }
	}
}
