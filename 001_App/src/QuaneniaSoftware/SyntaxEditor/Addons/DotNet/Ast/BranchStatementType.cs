namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the type of a branch statement.
	/// </summary>
	public enum BranchStatementType {

		/// <summary>Break.</summary>
		Break,

		/// <summary>Continue.</summary>
		Continue,

		/// <summary>End.</summary>
		End,

		/// <summary>Exit.</summary>
		Exit,

		/// <summary>Stop.</summary>
		Stop
	}
}
