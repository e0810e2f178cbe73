namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the modifiers of a parameter.
	/// </summary>
	[System.Flags]
	public enum ParameterModifiers {

		/// <summary>No modifier.</summary>
		None = 0,

		/// <summary><c>ref</c> / <c>ByRef</c>.</summary>
		Ref = 0x1,

		/// <summary><c>out</c>.</summary>
		Out = 0x2,

		/// <summary><c>params</c> / <c>ParamArray</c>.</summary>
		ParameterArray = 0x4,

		/// <summary><c>Optional</c>.</summary>
		Optional = 0x8
	}
}
