using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Reads the characters of a text forwards, for a lexer.
	/// </summary>
	public interface ITextBufferReader
	{
		/// <summary>Gets or sets the offset of the next character to read.</summary>
		int Offset { get; set; }

		/// <summary>Gets whether every character has been read.</summary>
		bool IsAtEnd { get; }

		/// <summary>Gets whether the reader is inside a nested (merged) language region.</summary>
		bool HasStackEntries { get; }

		/// <summary>Returns the next character without reading it ('\0' at the end).</summary>
		char Peek();

		/// <summary>Returns the character <paramref name="distance"/> places after the next one (0 is the next), without reading ('\0' past the end).</summary>
		char Peek(int distance);

		/// <summary>Reads and returns the next character ('\0' at the end, where the offset stays).</summary>
		char Read();

		/// <summary>Returns the text of the specified range of offsets.</summary>
		string GetSubstring(int offset, int length);
	}
}
