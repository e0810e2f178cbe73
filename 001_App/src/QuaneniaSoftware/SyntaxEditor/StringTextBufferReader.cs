using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Reads the characters of a string.
	/// </summary>
	public class StringTextBufferReader : ITextBufferReader
	{
		#region Private Fields

		private string text;
		private int offset;
		private int lineIndex;

		#endregion

		/// <summary>
		/// Initializes a reader that starts at the specified offset of the text.
		/// </summary>
		/// <param name="text">The text to read.</param>
		/// <param name="offset">The offset of the first character to read.</param>
		/// <param name="lineIndex">The index of the line that holds that offset.</param>
		public StringTextBufferReader(string text, int offset, int lineIndex)
		{
			this.text = text ?? String.Empty;
			this.offset = Math.Max(0, Math.Min(offset, this.text.Length));
			this.lineIndex = lineIndex;
		}

		#region Public Properties

		/// <summary>Gets or sets the offset of the next character to read.</summary>
		public int Offset
		{
			get { return this.offset; }
			set
			{
				int newOffset = Math.Max(0, Math.Min(value, this.text.Length));
				this.lineIndex += CountLineFeeds(Math.Min(this.offset, newOffset), Math.Max(this.offset, newOffset)) * (newOffset < this.offset ? -1 : 1);
				this.offset = newOffset;
			}
		}

		/// <summary>Gets the index of the line that holds <see cref="Offset"/>.</summary>
		public int LineIndex
		{
			get { return this.lineIndex; }
		}

		/// <summary>Gets whether every character has been read.</summary>
		public bool IsAtEnd
		{
			get { return this.offset >= this.text.Length; }
		}

		/// <summary>Gets whether the reader is inside a nested language region; a string holds one language, so never.</summary>
		public bool HasStackEntries
		{
			get { return false; }
		}

		#endregion

		#region Public Methods

		/// <summary>Returns the next character without reading it ('\0' at the end).</summary>
		public char Peek()
		{
			return this.Peek(0);
		}

		/// <summary>Returns the character <paramref name="distance"/> places after the next one (0 is the next), without reading ('\0' past the end).</summary>
		public char Peek(int distance)
		{
			int index = this.offset + distance;
			return ((index >= 0) && (index < this.text.Length)) ? this.text[index] : '\0';
		}

		/// <summary>Reads and returns the next character ('\0' at the end, where the offset stays).</summary>
		public char Read()
		{
			if (this.IsAtEnd)
				return '\0';
			char ch = this.text[this.offset++];
			if (ch == '\n')
				this.lineIndex++;
			return ch;
		}

		/// <summary>Returns the text of the specified range of offsets (clipped to the text).</summary>
		public string GetSubstring(int offset, int length)
		{
			int start = Math.Max(0, Math.Min(offset, this.text.Length));
			int end = Math.Max(start, Math.Min(offset + length, this.text.Length));
			return this.text.Substring(start, end - start);
		}

		#endregion

		private int CountLineFeeds(int start, int end)
		{
			int count = 0;
			for (int index = start; index < end; index++)
				if (this.text[index] == '\n')
					count++;
			return count;
		}
	}
}
