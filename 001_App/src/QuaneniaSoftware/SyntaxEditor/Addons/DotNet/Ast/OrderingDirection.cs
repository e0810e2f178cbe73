namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the direction of a query ordering.
	/// </summary>
	public enum OrderingDirection {

		/// <summary>Default.</summary>
		Default,

		/// <summary>Ascending.</summary>
		Ascending,

		/// <summary>Descending.</summary>
		Descending
	}
}
