using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// The tokens of a <see cref="Document"/> in order; the last is the document-end token.
	/// </summary>
	public class TokenCollection
	{
		private List<IToken> tokens;

		internal TokenCollection(List<IToken> tokens)
		{
			this.tokens = tokens;
		}

		/// <summary>Gets the number of tokens.</summary>
		public int Count
		{
			get { return this.tokens.Count; }
		}

		/// <summary>Gets a token by its index.</summary>
		public IToken this[int index]
		{
			get { return this.tokens[index]; }
		}

		/// <summary>
		/// Gets the token that holds an offset; past the last character, the document-end token.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The token.</returns>
		public IToken GetTokenAtOffset(int offset)
		{
			return this.tokens[this.IndexOf(offset)];
		}

		/// <summary>
		/// Gets the last token that starts before an offset (greater than 0).
		/// </summary>
		internal IToken GetTokenBefore(int offset)
		{
			int index = this.IndexOf(offset - 1);
			if ((index > 0) && (this.tokens[index].StartOffset >= offset))
				index--;
			return this.tokens[index];
		}

		/// <summary>
		/// Gets the index of the token that holds an offset (the first token after it where no token holds it).
		/// </summary>
		internal int IndexOf(int offset)
		{
			int low = 0;
			int high = this.tokens.Count - 1;
			while (low < high)
			{
				int middle = (low + high) / 2;
				if (this.tokens[middle].EndOffset <= offset)
					low = middle + 1;
				else
					high = middle;
			}
			return low;
		}
	}
}
