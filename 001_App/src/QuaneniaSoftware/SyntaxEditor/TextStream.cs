using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A cursor at a character offset of a <see cref="Document"/> that reads its tokens forwards and backwards.
	/// <see cref="Token"/> is the token that holds <see cref="Offset"/> (the document-end token at the end).
	/// </summary>
	public class TextStream
	{
		#region Private Fields

		private Document document;
		private int offset;

		#endregion

		internal TextStream(Document document, int offset)
		{
			this.document = document;
			this.Offset = offset;
		}

		#region Public Properties

		/// <summary>Gets the document.</summary>
		public Document Document
		{
			get { return this.document; }
		}

		/// <summary>Gets or sets the offset of the cursor (kept within the text).</summary>
		public int Offset
		{
			get { return this.offset; }
			set { this.offset = Math.Max(0, Math.Min(value, this.document.Length)); }
		}

		/// <summary>Gets the token that holds the offset.</summary>
		public IToken Token
		{
			get { return this.document.Tokens.GetTokenAtOffset(this.offset); }
		}

		/// <summary>Gets the text of <see cref="Token"/>.</summary>
		public string TokenText
		{
			get { return this.document.GetTokenText(this.Token); }
		}

		/// <summary>Gets the character at the offset ('\0' at the end).</summary>
		public char Character
		{
			get { return (this.offset < this.document.Length) ? this.document[this.offset] : '\0'; }
		}

		/// <summary>Gets the index of the line that holds the offset.</summary>
		public int DocumentLineIndex
		{
			get { return this.document.Lines.IndexOf(this.offset); }
		}

		/// <summary>Gets whether the offset is the start of <see cref="Token"/>.</summary>
		public bool IsAtTokenStart
		{
			get { return this.offset == this.Token.StartOffset; }
		}

		/// <summary>Gets whether the offset is the start of the document.</summary>
		public bool IsAtDocumentStart
		{
			get { return this.offset <= 0; }
		}

		/// <summary>Gets whether the offset is the end of the document.</summary>
		public bool IsAtDocumentEnd
		{
			get { return this.offset >= this.document.Length; }
		}

		#endregion

		#region Characters

		/// <summary>
		/// Returns the character at the offset and moves past it ('\0' at the end).
		/// </summary>
		/// <returns>The character.</returns>
		public char ReadCharacter()
		{
			char ch = this.Character;
			this.Offset = this.offset + 1;
			return ch;
		}

		#endregion

		#region Tokens

		/// <summary>
		/// Returns <see cref="Token"/> and moves the offset to its end, so that the next token becomes <see cref="Token"/>.
		/// </summary>
		/// <returns>The token that was read.</returns>
		public IToken ReadToken()
		{
			IToken token = this.Token;
			this.Offset = token.EndOffset;
			return token;
		}

		/// <summary>
		/// Returns the token that <see cref="ReadToken"/> would return, without moving.
		/// </summary>
		/// <returns>The token.</returns>
		public IToken PeekToken()
		{
			return this.Token;
		}

		/// <summary>
		/// Moves the offset to the start of the token before the offset (the token that holds <c>Offset - 1</c>) and returns it.
		/// At the document start it stays and returns <see cref="Token"/>.
		/// </summary>
		/// <returns>The token that was read.</returns>
		public IToken ReadTokenReverse()
		{
			IToken token = this.PeekTokenReverse();
			this.Offset = token.StartOffset;
			return token;
		}

		/// <summary>
		/// Returns the token that <see cref="ReadTokenReverse"/> would return, without moving.
		/// </summary>
		/// <returns>The token.</returns>
		public IToken PeekTokenReverse()
		{
			if (this.offset <= 0)
				return this.Token;
			return this.document.Tokens.GetTokenBefore(this.offset);
		}

		/// <summary>
		/// Moves the offset to the start of <see cref="Token"/>.
		/// </summary>
		public void GoToCurrentTokenStart()
		{
			this.Offset = this.Token.StartOffset;
		}

		/// <summary>
		/// Moves the offset to the start of the previous token (see <see cref="ReadTokenReverse"/>).
		/// </summary>
		public void GoToPreviousToken()
		{
			this.ReadTokenReverse();
		}

		/// <summary>
		/// Moves back, token by token, to the start of the nearest earlier token that has one of the IDs.
		/// </summary>
		/// <param name="tokenIDs">The token IDs.</param>
		/// <returns><see langword="true"/> if such a token was found; otherwise <see langword="false"/>, and the offset is unchanged.</returns>
		public bool GoToPreviousTokenWithID(int[] tokenIDs)
		{
			int startOffset = this.offset;
			while (!this.IsAtDocumentStart)
			{
				IToken token = this.ReadTokenReverse();
				if (Array.IndexOf(tokenIDs, token.ID) >= 0)
					return true;
			}
			this.offset = startOffset;
			return false;
		}

		/// <summary>
		/// Moves to the next token that is not whitespace.
		/// </summary>
		/// <returns><see langword="true"/> if such a token was found before the document end.</returns>
		public bool GoToNextNonWhitespaceToken()
		{
			return this.GoToNextToken(false);
		}

		/// <summary>
		/// Moves to the next token that is neither whitespace nor a comment.
		/// </summary>
		/// <returns><see langword="true"/> if such a token was found before the document end.</returns>
		public bool GoToNextNonWhitespaceOrCommentToken()
		{
			return this.GoToNextToken(true);
		}

		/// <summary>
		/// Moves back to the previous token that is neither whitespace nor a comment.
		/// </summary>
		/// <returns><see langword="true"/> if such a token was found.</returns>
		public bool GoToPreviousNonWhitespaceOrCommentToken()
		{
			while (!this.IsAtDocumentStart)
			{
				IToken token = this.ReadTokenReverse();
				if (!token.IsWhitespace && !token.IsComment)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Moves back to the start of the bracket that opens the specified closing bracket, skipping nested pairs
		/// (the pairs come from <see cref="SyntaxLanguage.GetMatchingBracketTokenID"/>).
		/// </summary>
		/// <param name="token">The closing bracket at the offset.</param>
		/// <returns><see langword="true"/> if the opening bracket was found; otherwise <see langword="false"/>, and the offset is unchanged.</returns>
		public bool GoToPreviousMatchingToken(IToken token)
		{
			int matchingID = this.document.Language.GetMatchingBracketTokenID(token.ID);
			if (matchingID < 0)
				return false;

			int startOffset = this.offset;
			this.Offset = token.StartOffset;
			int depth = 1;
			while (!this.IsAtDocumentStart)
			{
				int id = this.ReadTokenReverse().ID;
				if (id == token.ID)
					depth++;
				else if ((id == matchingID) && (--depth == 0))
					return true;
			}
			this.offset = startOffset;
			return false;
		}

		/// <summary>
		/// Moves forward to the start of the bracket that closes the specified opening bracket, skipping nested pairs
		/// (the pairs come from <see cref="SyntaxLanguage.GetMatchingBracketTokenID"/>).
		/// </summary>
		/// <param name="token">The opening bracket at the offset.</param>
		/// <returns><see langword="true"/> if the closing bracket was found; otherwise <see langword="false"/>, and the offset is unchanged.</returns>
		public bool GoToNextMatchingToken(IToken token)
		{
			int matchingID = this.document.Language.GetMatchingBracketTokenID(token.ID);
			if (matchingID < 0)
				return false;

			int startOffset = this.offset;
			this.Offset = token.EndOffset;
			int depth = 1;
			while (!this.IsAtDocumentEnd)
			{
				int id = this.Token.ID;
				if (id == token.ID)
					depth++;
				else if ((id == matchingID) && (--depth == 0))
					return true;
				this.ReadToken();
			}
			this.offset = startOffset;
			return false;
		}

		#endregion

		private bool GoToNextToken(bool skipComments)
		{
			this.ReadToken();
			while (!this.IsAtDocumentEnd)
			{
				IToken token = this.Token;
				if (!token.IsWhitespace && !(skipComments && token.IsComment))
					return true;
				this.ReadToken();
			}
			return false;
		}
	}
}
