using System;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A line of a <see cref="Document"/>.
	/// </summary>
	public class DocumentLine
	{
		private Document document;
		private int startOffset;
		private int endOffset;

		internal DocumentLine(Document document, int startOffset, int endOffset)
		{
			this.document = document;
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		/// <summary>Gets the offset of the first character of the line.</summary>
		public int StartOffset
		{
			get { return this.startOffset; }
		}

		/// <summary>Gets the offset of the end of the line, before its line terminator.</summary>
		public int EndOffset
		{
			get { return this.endOffset; }
		}

		/// <summary>
		/// Gets or sets the indentation of the line in tab stops. Getting counts the leading whitespace
		/// (a tab goes to the next tab stop); setting replaces the leading whitespace with that many tabs.
		/// </summary>
		public int TabStopLevel
		{
			get
			{
				int column = 0;
				int tabSize = this.document.TabSize;
				for (int offset = this.startOffset; offset < this.endOffset; offset++)
				{
					char ch = this.document[offset];
					if (ch == '\t')
						column += tabSize - (column % tabSize);
					else if (ch == ' ')
						column++;
					else
						break;
				}
				return column / tabSize;
			}
			set
			{
				int indentEnd = this.startOffset;
				while ((indentEnd < this.endOffset) && ((this.document[indentEnd] == ' ') || (this.document[indentEnd] == '\t')))
					indentEnd++;
				this.document.ReplaceText(this.startOffset, indentEnd - this.startOffset, new string('\t', Math.Max(0, value)));
			}
		}
	}
}
