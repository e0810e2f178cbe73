using System;
using System.Collections.Generic;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A text with its lines and the tokens its language reads from it.
	/// </summary>
	public class Document
	{
		#region Private Fields

		private string text;
		private SyntaxLanguage language;
		private DocumentLineCollection lines;
		private TokenCollection tokens;
		private int tabSize = 4;

		#endregion

		/// <summary>
		/// Initializes a document.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="language">The language that reads the tokens of the text.</param>
		public Document(string text, SyntaxLanguage language)
		{
			this.language = language;
			this.SetText(text ?? String.Empty);
		}

		#region Public Properties

		/// <summary>Gets the text.</summary>
		public string Text
		{
			get { return this.text; }
		}

		/// <summary>Gets the number of characters.</summary>
		public int Length
		{
			get { return this.text.Length; }
		}

		/// <summary>Gets the language of the document.</summary>
		public SyntaxLanguage Language
		{
			get { return this.language; }
		}

		/// <summary>Gets the character at an offset.</summary>
		public char this[int offset]
		{
			get { return this.text[offset]; }
		}

		/// <summary>Gets the lines.</summary>
		public DocumentLineCollection Lines
		{
			get { return this.lines; }
		}

		/// <summary>Gets the tokens; the last is the document-end token.</summary>
		public TokenCollection Tokens
		{
			get { return this.tokens; }
		}

		/// <summary>Gets or sets whether the text may not be edited.</summary>
		public bool ReadOnly { get; set; }

		/// <summary>Gets or sets the number of columns of a tab stop.</summary>
		public int TabSize
		{
			get { return this.tabSize; }
			set { this.tabSize = Math.Max(1, value); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the text of a range (clipped to the text).
		/// </summary>
		/// <param name="textRange">The range.</param>
		/// <returns>The text.</returns>
		public string GetSubstring(TextRange textRange)
		{
			int start = Math.Max(0, Math.Min(textRange.StartOffset, this.text.Length));
			int end = Math.Max(start, Math.Min(textRange.EndOffset, this.text.Length));
			return this.text.Substring(start, end - start);
		}

		/// <summary>
		/// Gets the text of a token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The text.</returns>
		public string GetTokenText(IToken token)
		{
			return this.GetSubstring(token.TextRange);
		}

		/// <summary>
		/// Gets whether the text of a range may not be edited.
		/// </summary>
		/// <param name="textRange">The range.</param>
		/// <returns><see langword="true"/> if the range is read-only.</returns>
		public bool IsTextRangeReadOnly(TextRange textRange)
		{
			return this.ReadOnly;
		}

		/// <summary>
		/// Gets a token cursor at an offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The cursor.</returns>
		public TextStream GetTextStream(int offset)
		{
			return new TextStream(this, offset);
		}

		#endregion

		/// <summary>
		/// Replaces a range of the text, then reads the lines and tokens again.
		/// </summary>
		internal void ReplaceText(int offset, int length, string newText)
		{
			this.SetText(this.text.Substring(0, offset) + newText + this.text.Substring(offset + length));
		}

		private void SetText(string newText)
		{
			this.text = newText;

			// Lines start at 0 and after each line feed
			List<int> lineStarts = new List<int>();
			lineStarts.Add(0);
			for (int index = 0; index < newText.Length; index++)
				if (newText[index] == '\n')
					lineStarts.Add(index + 1);
			this.lines = new DocumentLineCollection(this, lineStarts.ToArray());

			// The language's lexer reads the tokens of the whole text
			List<IToken> tokenList = new List<IToken>();
			MergableLexicalParserManager manager = new MergableLexicalParserManager(new StringTextBufferReader(newText, 0, 0), this.language, String.Empty);
			while (true)
			{
				IToken token = manager.GetNextToken();
				tokenList.Add(token);
				if (token.IsDocumentEnd)
					break;
			}
			this.tokens = new TokenCollection(tokenList);
		}
	}
}
