using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A language of the editor: it reads the tokens of a text (the lexer hook <see cref="LexToken"/>).
	/// </summary>
	public abstract class SyntaxLanguage
	{
		/// <summary>The token ID of the document-end token.</summary>
		public const int DocumentEndTokenID = 1;

		private ILexicalState defaultLexicalState = new LexicalState(0);

		#region Public Properties

		/// <summary>
		/// Gets the lexical state a text starts in (ID 0).
		/// </summary>
		public virtual ILexicalState DefaultLexicalState
		{
			get { return this.defaultLexicalState; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates the token that ends a token stream: ID <see cref="DocumentEndTokenID"/>, empty, at the specified offset,
		/// with the <see cref="LexicalParseFlags.DocumentEnd"/> flag.
		/// </summary>
		/// <param name="startOffset">The offset of the end of the text.</param>
		/// <param name="lexicalState">The lexical state at the end of the text.</param>
		/// <returns>The document-end token.</returns>
		public virtual IToken CreateDocumentEndToken(int startOffset, ILexicalState lexicalState)
		{
			return new LexicalToken(startOffset, startOffset, DocumentEndTokenID, lexicalState, LexicalParseFlags.DocumentEnd);
		}

		/// <summary>
		/// The lexer hook: reads one token that starts at <c>reader.Offset</c> and leaves the reader after it.
		/// It is called only when the reader is not at its end, and must read at least one character.
		/// Whitespace, line terminators and comments are tokens too (set <see cref="LexicalToken.IsWhitespace"/> and
		/// <see cref="LexicalToken.IsComment"/>), so that the tokens of a document cover its whole text.
		/// </summary>
		/// <param name="reader">The reader, positioned at the start of the token.</param>
		/// <param name="lexicalState">On entry the state to read in (the token's <see cref="IToken.LexicalState"/>);
		/// on return the state for the next token.</param>
		/// <returns>The token.</returns>
		public abstract IToken LexToken(ITextBufferReader reader, ref ILexicalState lexicalState);

		/// <summary>
		/// Gets the ID of the bracket token that pairs with the specified one (e.g. the ID of "(" for ")"),
		/// or -1 when the token is no bracket. <see cref="TextStream"/> uses it to find matching brackets.
		/// </summary>
		/// <param name="tokenID">A token ID.</param>
		/// <returns>The ID of the matching bracket, or -1.</returns>
		public virtual int GetMatchingBracketTokenID(int tokenID)
		{
			return -1;
		}

		#endregion
	}
}
