using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A token that a lexer read from a text.
	/// </summary>
	public interface IToken
	{
		/// <summary>Gets the token ID (the language's token numbers).</summary>
		int ID { get; }

		/// <summary>Gets the offset of the first character.</summary>
		int StartOffset { get; }

		/// <summary>Gets the offset after the last character.</summary>
		int EndOffset { get; }

		/// <summary>Gets the number of characters.</summary>
		int Length { get; }

		/// <summary>Gets the range of the token.</summary>
		TextRange TextRange { get; }

		/// <summary>Gets the lexical state the token was read in.</summary>
		ILexicalState LexicalState { get; }

		/// <summary>Gets the ID of <see cref="LexicalState"/> (0 for the default state).</summary>
		int LexicalStateID { get; }

		/// <summary>Gets whether the token is whitespace or a line terminator.</summary>
		bool IsWhitespace { get; }

		/// <summary>Gets whether the token is a comment.</summary>
		bool IsComment { get; }

		/// <summary>Gets whether the token ends the document.</summary>
		bool IsDocumentEnd { get; }

		/// <summary>
		/// Gets whether the token has the specified flag.
		/// </summary>
		/// <param name="flag">The flag.</param>
		/// <returns><see langword="true"/> if the flag is set.</returns>
		bool HasFlag(LexicalParseFlags flag);
	}
}
