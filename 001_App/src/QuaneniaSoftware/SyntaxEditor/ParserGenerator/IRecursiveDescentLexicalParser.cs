using System;

namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	/// <summary>
	/// The token source of a <see cref="RecursiveDescentSemanticParser"/>: the significant tokens of a text, in order.
	/// </summary>
	public interface IRecursiveDescentLexicalParser
	{
		/// <summary>
		/// Reads the next token; at the end a document-end token (<see cref="IToken.IsDocumentEnd"/>), and that same token on every later call.
		/// </summary>
		/// <returns>The token.</returns>
		IToken GetNextToken();

		/// <summary>
		/// Gets the text of a token that this parser returned.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The text.</returns>
		string GetTokenText(IToken token);
	}
}
