using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	/// <summary>
	/// The base of a recursive-descent parser: a token cursor over an <see cref="IRecursiveDescentLexicalParser"/>
	/// with any number of look-ahead tokens and nested peeking.
	/// </summary>
	public abstract class RecursiveDescentSemanticParser
	{
		#region Private Fields

		private IRecursiveDescentLexicalParser lexicalParser;
		private List<IToken> lookAheadTokens = new List<IToken>();
		private List<int> peekPositions = new List<int>();
		private IToken token;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a parser and reads its first look-ahead token.
		/// </summary>
		/// <param name="lexicalParser">The source of the tokens.</param>
		protected RecursiveDescentSemanticParser(IRecursiveDescentLexicalParser lexicalParser)
		{
			this.lexicalParser = lexicalParser;

			// Before anything is consumed, Token is an empty token at the start of the first token
			IToken first = this.GetBufferedToken(0);
			this.token = new LexicalToken(first.StartOffset, first.StartOffset, 0, first.LexicalState);
		}

		#endregion

		#region Public Properties

		/// <summary>Gets the source of the tokens.</summary>
		public IRecursiveDescentLexicalParser LexicalParser
		{
			get { return this.lexicalParser; }
		}

		/// <summary>Gets the next token not yet consumed; at the end the document-end token (never <see langword="null"/>).</summary>
		public IToken LookAheadToken
		{
			get { return this.GetBufferedToken(0); }
		}

		/// <summary>Gets the text of <see cref="LookAheadToken"/>.</summary>
		public string LookAheadTokenText
		{
			get { return this.GetTokenText(this.LookAheadToken); }
		}

		/// <summary>Gets the token consumed last; before the first, an empty token at the start (never <see langword="null"/>).</summary>
		public IToken Token
		{
			get { return this.token; }
		}

		/// <summary>Gets the text of <see cref="Token"/>.</summary>
		public string TokenText
		{
			get { return this.GetTokenText(this.token); }
		}

		/// <summary>Gets the token at the peek cursor, or <see langword="null"/> when not peeking.</summary>
		public IToken PeekToken
		{
			get
			{
				if (this.peekPositions.Count == 0)
					return null;
				return this.GetBufferedToken(this.peekPositions[this.peekPositions.Count - 1]);
			}
		}

		/// <summary>
		/// Gets whether the cursor is at the document end: the peek cursor while peeking, else the look-ahead token.
		/// </summary>
		public bool IsAtEnd
		{
			get { return (this.peekPositions.Count > 0 ? this.PeekToken : this.LookAheadToken).IsDocumentEnd; }
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Gets the multi-match sets: <c>[set, tokenID]</c> is <see langword="true"/> when the token ID belongs to the set.
		/// </summary>
		protected abstract bool[,] MultiMatchSets { get; }

		#endregion

		#region Tokens

		/// <summary>
		/// Gets a look-ahead token, counting from 1: <c>GetLookAheadToken(1)</c> is <see cref="LookAheadToken"/>.
		/// Past the end it is the document-end token.
		/// </summary>
		/// <param name="index">The 1-based index.</param>
		/// <returns>The token.</returns>
		protected IToken GetLookAheadToken(int index)
		{
			return this.GetBufferedToken(index - 1);
		}

		/// <summary>
		/// Gets the text of a token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The text.</returns>
		protected string GetTokenText(IToken token)
		{
			return this.lexicalParser.GetTokenText(token);
		}

		/// <summary>
		/// Consumes the look-ahead token, which becomes <see cref="Token"/>. At the end the document-end token stays the look-ahead.
		/// </summary>
		/// <returns>The consumed token.</returns>
		protected virtual IToken AdvanceToNext()
		{
			IToken next = this.GetBufferedToken(0);
			if (!next.IsDocumentEnd)
			{
				this.lookAheadTokens.RemoveAt(0);
				for (int index = 0; index < this.peekPositions.Count; index++)
					if (this.peekPositions[index] > 0)
						this.peekPositions[index]--;
			}
			this.token = next;
			return next;
		}

		/// <summary>
		/// Consumes tokens (through <see cref="AdvanceToNext()"/>) until the look-ahead token has one of the IDs
		/// or is the document end. A look-ahead token that already has one of the IDs is not consumed.
		/// </summary>
		/// <param name="tokenIDs">The token IDs to stop at.</param>
		/// <returns><see langword="true"/> if it stopped at one of the IDs.</returns>
		protected bool AdvanceToNext(params int[] tokenIDs)
		{
			while (!this.LookAheadToken.IsDocumentEnd)
			{
				if (this.TokenIs(this.LookAheadToken, tokenIDs))
					return true;
				this.AdvanceToNext();
			}
			return this.TokenIs(this.LookAheadToken, tokenIDs);
		}

		/// <summary>
		/// Consumes the look-ahead token if it has the ID. Otherwise reports a syntax error right after the last consumed token
		/// and consumes nothing. Test with <see cref="TokenIs(IToken, int)"/> first where the token is optional.
		/// </summary>
		/// <param name="tokenID">The expected token ID.</param>
		/// <returns><see langword="true"/> if the token was consumed.</returns>
		protected bool Match(int tokenID)
		{
			if (this.TokenIs(this.LookAheadToken, tokenID))
			{
				this.AdvanceToNext();
				return true;
			}
			this.ReportSyntaxError(new TextRange(this.Token.EndOffset), "Expected token " + tokenID + ".");
			return false;
		}

		/// <summary>
		/// Gets whether the token has the ID and belongs to this language (no language change).
		/// </summary>
		/// <param name="token">The token (may be <see langword="null"/>).</param>
		/// <param name="tokenID">The token ID.</param>
		/// <returns><see langword="true"/> if the token has the ID.</returns>
		protected bool TokenIs(IToken token, int tokenID)
		{
			return (token != null) && !this.TokenIsLanguageChange(token) && (token.ID == tokenID);
		}

		/// <summary>
		/// Gets whether the token has one of the IDs and belongs to this language (no language change).
		/// </summary>
		/// <param name="token">The token (may be <see langword="null"/>).</param>
		/// <param name="tokenIDs">The token IDs.</param>
		/// <returns><see langword="true"/> if the token has one of the IDs.</returns>
		protected bool TokenIs(IToken token, params int[] tokenIDs)
		{
			if ((token == null) || this.TokenIsLanguageChange(token))
				return false;
			foreach (int tokenID in tokenIDs)
				if (token.ID == tokenID)
					return true;
			return false;
		}

		/// <summary>
		/// Gets whether the token starts or ends a region of another language.
		/// </summary>
		/// <param name="token">The token (may be <see langword="null"/>).</param>
		/// <returns><see langword="true"/> for a language-change token.</returns>
		protected bool TokenIsLanguageChange(IToken token)
		{
			return (token != null) && (token.HasFlag(LexicalParseFlags.LanguageStart) || token.HasFlag(LexicalParseFlags.LanguageEnd));
		}

		/// <summary>
		/// Gets whether the token's ID belongs to a multi-match set (<see cref="MultiMatchSets"/>); never for a language change.
		/// </summary>
		/// <param name="setIndex">The index of the set.</param>
		/// <param name="token">The token.</param>
		/// <returns><see langword="true"/> if the token belongs to the set.</returns>
		protected bool IsInMultiMatchSet(int setIndex, IToken token)
		{
			if ((token == null) || this.TokenIsLanguageChange(token))
				return false;
			bool[,] sets = this.MultiMatchSets;
			return (token.ID >= 0) && (token.ID < sets.GetLength(1)) && sets[setIndex, token.ID];
		}

		#endregion

		#region Peeking

		/// <summary>
		/// Starts peeking: the peek cursor starts at the current peek token when already peeking, else at the look-ahead token.
		/// Each <see cref="StartPeek"/> needs its <see cref="StopPeek"/>.
		/// </summary>
		protected void StartPeek()
		{
			int position = (this.peekPositions.Count > 0) ? this.peekPositions[this.peekPositions.Count - 1] : 0;
			this.peekPositions.Add(position);
		}

		/// <summary>
		/// Returns the token at the peek cursor and moves the cursor to the next token (it stays on the document end).
		/// When not peeking, returns the look-ahead token.
		/// </summary>
		/// <returns>The token that was at the peek cursor.</returns>
		protected IToken Peek()
		{
			if (this.peekPositions.Count == 0)
				return this.LookAheadToken;

			int last = this.peekPositions.Count - 1;
			IToken current = this.GetBufferedToken(this.peekPositions[last]);
			if (!current.IsDocumentEnd)
				this.peekPositions[last]++;
			return current;
		}

		/// <summary>
		/// Stops the innermost peek; the enclosing peek, if any, goes on where it was.
		/// </summary>
		protected void StopPeek()
		{
			if (this.peekPositions.Count > 0)
				this.peekPositions.RemoveAt(this.peekPositions.Count - 1);
		}

		#endregion

		#region Errors

		/// <summary>
		/// Reports a syntax error at the look-ahead token.
		/// </summary>
		/// <param name="message">The message.</param>
		protected void ReportSyntaxError(string message)
		{
			this.ReportSyntaxError(this.LookAheadToken.TextRange, message);
		}

		/// <summary>
		/// When overridden in a derived class, records a syntax error.
		/// </summary>
		/// <param name="textRange">The range of the text in error.</param>
		/// <param name="message">The message.</param>
		protected abstract void ReportSyntaxError(TextRange textRange, string message);

		#endregion

		private IToken GetBufferedToken(int index)
		{
			while (this.lookAheadTokens.Count <= index)
			{
				int count = this.lookAheadTokens.Count;
				if ((count > 0) && this.lookAheadTokens[count - 1].IsDocumentEnd)
					return this.lookAheadTokens[count - 1];
				this.lookAheadTokens.Add(this.lexicalParser.GetNextToken());
			}
			return this.lookAheadTokens[index];
		}
	}
}
