using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Flags that a lexer sets on a token.
	/// </summary>
	[Flags]
	public enum LexicalParseFlags
	{
		/// <summary>No flag.</summary>
		None = 0,
		/// <summary>The token ends the document (see <see cref="SyntaxLanguage.CreateDocumentEndToken"/>).</summary>
		DocumentEnd = 1,
		/// <summary>The token starts a region of another language.</summary>
		LanguageStart = 64,
		/// <summary>The token ends a region of another language.</summary>
		LanguageEnd = 128,
	}
}
