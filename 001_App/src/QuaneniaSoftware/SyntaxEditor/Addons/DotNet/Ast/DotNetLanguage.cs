namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies a .NET language.
	/// </summary>
	public enum DotNetLanguage {

		/// <summary>C#.</summary>
		CSharp = 0,

		/// <summary>Visual Basic.</summary>
		VB = 1,

		/// <summary>Visual Basic; the same as <see cref="VB"/>.</summary>
		VisualBasic = VB
	}
}
