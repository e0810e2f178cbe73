using System;

namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	/// <summary>
	/// A lexical parser that takes the raw tokens of a <see cref="MergableLexicalParserManager"/> and passes on
	/// the ones a semantic parser needs (<see cref="GetNextTokenCore"/>).
	/// </summary>
	public abstract class MergableRecursiveDescentLexicalParser : IRecursiveDescentLexicalParser
	{
		#region Private Fields

		private SyntaxLanguage language;
		private MergableLexicalParserManager manager;
		private IToken token;
		private IToken documentEndToken;

		#endregion

		/// <summary>
		/// Initializes a lexical parser.
		/// </summary>
		/// <param name="language">The language of the text.</param>
		/// <param name="manager">The manager that reads the raw tokens.</param>
		protected MergableRecursiveDescentLexicalParser(SyntaxLanguage language, MergableLexicalParserManager manager)
		{
			this.language = language;
			this.manager = manager;
		}

		#region Public Properties

		/// <summary>Gets the language of the text.</summary>
		public SyntaxLanguage Language
		{
			get { return this.language; }
		}

		/// <summary>Gets the manager that reads the raw tokens.</summary>
		public MergableLexicalParserManager Manager
		{
			get { return this.manager; }
		}

		/// <summary>Gets the reader of the text.</summary>
		public ITextBufferReader TextBufferReader
		{
			get { return this.manager.TextBufferReader; }
		}

		/// <summary>Gets whether the reader has read the whole text.</summary>
		public bool IsAtEnd
		{
			get { return this.manager.TextBufferReader.IsAtEnd; }
		}

		/// <summary>Gets the token that <see cref="GetNextToken"/> returned last, or <see langword="null"/> before the first.</summary>
		public IToken Token
		{
			get { return this.token; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Starts the token stream at the reader's offset: forgets the last token and the end of a previous stream.
		/// Call it before a semantic parser reads the tokens.
		/// </summary>
		public void InitializeTokens()
		{
			this.token = null;
			this.documentEndToken = null;
		}

		/// <summary>
		/// Reads the next token through <see cref="GetNextTokenCore"/>; once the document-end token came, returns it again.
		/// </summary>
		/// <returns>The token.</returns>
		public IToken GetNextToken()
		{
			if (this.documentEndToken != null)
				return this.documentEndToken;

			IToken next = this.GetNextTokenCore();
			this.token = next;
			if (next.IsDocumentEnd)
				this.documentEndToken = next;
			return next;
		}

		/// <summary>
		/// Gets the text of a token of this text.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The text.</returns>
		public string GetTokenText(IToken token)
		{
			if ((token == null) || (token.Length <= 0))
				return String.Empty;
			return this.manager.TextBufferReader.GetSubstring(token.StartOffset, token.Length);
		}

		#endregion

		/// <summary>
		/// When overridden in a derived class, reads the next token to pass on (from <see cref="Manager"/>);
		/// at the end of the text it returns <see cref="SyntaxLanguage.CreateDocumentEndToken"/>.
		/// </summary>
		/// <returns>The token.</returns>
		protected abstract IToken GetNextTokenCore();
	}
}
