namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies how much detail display text holds.
	/// </summary>
	public enum DisplayTextDetailLevel {

		/// <summary>Default.</summary>
		Default,

		/// <summary>Full.</summary>
		Full
	}
}
