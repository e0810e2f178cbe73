namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the action of an <c>On Error</c> statement.
	/// </summary>
	public enum UnstructuredErrorOnErrorStatementType {

		/// <summary>ResumeNext.</summary>
		ResumeNext,

		/// <summary>ResetException.</summary>
		ResetException,

		/// <summary>ResetExceptionHandlerLocation.</summary>
		ResetExceptionHandlerLocation,

		/// <summary>EstablishHandlerLocation.</summary>
		EstablishHandlerLocation
	}
}
