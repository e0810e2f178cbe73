namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the initializer of a constructor.
	/// </summary>
	public enum ConstructorInitializerType {

		/// <summary>None.</summary>
		None,

		/// <summary>Base.</summary>
		Base,

		/// <summary>This.</summary>
		This
	}
}
