namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the type of an interface accessor.
	/// </summary>
	public enum InterfaceAccessorType {

		/// <summary>Get.</summary>
		Get,

		/// <summary>Set.</summary>
		Set
	}
}
