using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// The lines of a <see cref="Document"/>.
	/// </summary>
	public class DocumentLineCollection
	{
		private DocumentLine[] lines;

		internal DocumentLineCollection(Document document, int[] lineStarts)
		{
			this.lines = new DocumentLine[lineStarts.Length];
			for (int index = 0; index < lineStarts.Length; index++)
			{
				int end = (index + 1 < lineStarts.Length) ? lineStarts[index + 1] - 1 : document.Length;
				if ((end > lineStarts[index]) && (document[end - 1] == '\r') && (index + 1 < lineStarts.Length))
					end--;
				this.lines[index] = new DocumentLine(document, lineStarts[index], end);
			}
		}

		/// <summary>Gets the number of lines.</summary>
		public int Count
		{
			get { return this.lines.Length; }
		}

		/// <summary>Gets a line by its index.</summary>
		public DocumentLine this[int index]
		{
			get { return this.lines[index]; }
		}

		/// <summary>
		/// Gets the index of the line that holds an offset (the last line for offsets past the end).
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The line index.</returns>
		public int IndexOf(int offset)
		{
			int low = 0;
			int high = this.lines.Length - 1;
			while (low < high)
			{
				int middle = (low + high + 1) / 2;
				if (this.lines[middle].StartOffset <= offset)
					low = middle;
				else
					high = middle - 1;
			}
			return low;
		}
	}
}
