using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Drives a language's lexer over a text reader, one token at a time, carrying the lexical state from token to token.
	/// The lexer reads nothing ahead: the next token starts at the reader's offset, also after a caller read characters itself.
	/// </summary>
	public class MergableLexicalParserManager
	{
		#region Private Fields

		private ITextBufferReader reader;
		private SyntaxLanguage language;
		private string key;
		private ILexicalState lexicalState;

		#endregion

		/// <summary>
		/// Initializes a manager.
		/// </summary>
		/// <param name="reader">The reader of the text.</param>
		/// <param name="language">The language whose lexer reads the tokens.</param>
		/// <param name="key">The key that names this token stream.</param>
		public MergableLexicalParserManager(ITextBufferReader reader, SyntaxLanguage language, string key)
		{
			this.reader = reader;
			this.language = language;
			this.key = key;
			this.lexicalState = language.DefaultLexicalState;
		}

		#region Public Properties

		/// <summary>Gets the reader of the text.</summary>
		public ITextBufferReader TextBufferReader
		{
			get { return this.reader; }
		}

		/// <summary>Gets the language whose lexer reads the tokens.</summary>
		public SyntaxLanguage Language
		{
			get { return this.language; }
		}

		/// <summary>Gets the key that names this token stream.</summary>
		public string Key
		{
			get { return this.key; }
		}

		/// <summary>Gets the lexical state the next token is read in.</summary>
		public ILexicalState LexicalState
		{
			get { return this.lexicalState; }
		}

		#endregion

		/// <summary>
		/// Reads the next token of the text; at the end of the text, a document-end token.
		/// </summary>
		/// <returns>The token.</returns>
		public IToken GetNextToken()
		{
			if (this.reader.IsAtEnd)
				return this.language.CreateDocumentEndToken(this.reader.Offset, this.lexicalState);
			return this.language.LexToken(this.reader, ref this.lexicalState);
		}
	}
}
