using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A token that a lexer read from a text.
	/// </summary>
	public class LexicalToken : IToken
	{
		#region Private Fields

		private int id;
		private int startOffset;
		private int endOffset;
		private ILexicalState lexicalState;
		private LexicalParseFlags flags;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a token.
		/// </summary>
		/// <param name="startOffset">The offset of the first character.</param>
		/// <param name="endOffset">The offset after the last character.</param>
		/// <param name="id">The token ID.</param>
		/// <param name="lexicalState">The lexical state the token was read in.</param>
		public LexicalToken(int startOffset, int endOffset, int id, ILexicalState lexicalState) : this(startOffset, endOffset, id, lexicalState, LexicalParseFlags.None)
		{
		}

		/// <summary>
		/// Initializes a token with flags.
		/// </summary>
		/// <param name="startOffset">The offset of the first character.</param>
		/// <param name="endOffset">The offset after the last character.</param>
		/// <param name="id">The token ID.</param>
		/// <param name="lexicalState">The lexical state the token was read in.</param>
		/// <param name="flags">The flags of the token.</param>
		public LexicalToken(int startOffset, int endOffset, int id, ILexicalState lexicalState, LexicalParseFlags flags)
		{
			this.startOffset = startOffset;
			this.endOffset = endOffset;
			this.id = id;
			this.lexicalState = lexicalState;
			this.flags = flags;
		}

		#endregion

		#region Public Properties

		/// <summary>Gets the token ID.</summary>
		public int ID
		{
			get { return this.id; }
		}

		/// <summary>Gets the offset of the first character.</summary>
		public int StartOffset
		{
			get { return this.startOffset; }
		}

		/// <summary>Gets the offset after the last character.</summary>
		public int EndOffset
		{
			get { return this.endOffset; }
		}

		/// <summary>Gets the number of characters.</summary>
		public int Length
		{
			get { return this.endOffset - this.startOffset; }
		}

		/// <summary>Gets the range of the token.</summary>
		public TextRange TextRange
		{
			get { return new TextRange(this.startOffset, this.endOffset); }
		}

		/// <summary>Gets the lexical state the token was read in.</summary>
		public ILexicalState LexicalState
		{
			get { return this.lexicalState; }
		}

		/// <summary>Gets the ID of the lexical state (0 for the default state).</summary>
		public int LexicalStateID
		{
			get { return (this.lexicalState != null) ? this.lexicalState.ID : 0; }
		}

		/// <summary>Gets or sets whether the token is whitespace or a line terminator.</summary>
		public bool IsWhitespace { get; set; }

		/// <summary>Gets or sets whether the token is a comment.</summary>
		public bool IsComment { get; set; }

		/// <summary>Gets whether the token ends the document.</summary>
		public bool IsDocumentEnd
		{
			get { return this.HasFlag(LexicalParseFlags.DocumentEnd); }
		}

		#endregion

		/// <summary>
		/// Gets whether the token has the specified flag.
		/// </summary>
		/// <param name="flag">The flag.</param>
		/// <returns><see langword="true"/> if the flag is set.</returns>
		public bool HasFlag(LexicalParseFlags flag)
		{
			return (this.flags & flag) == flag;
		}

		/// <summary>
		/// Returns the token ID and range as text.
		/// </summary>
		public override string ToString()
		{
			return this.id + "@" + this.TextRange;
		}
	}
}
