using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// Represents a range of text offsets in a document.
	/// </summary>
	public struct TextRange
	{
		#region Private Fields

		private int startOffset;
		private int endOffset;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes an empty range at the specified offset.
		/// </summary>
		/// <param name="offset">The start and end offset of the range.</param>
		public TextRange(int offset) : this(offset, offset)
		{
		}

		/// <summary>
		/// Initializes a range from a start offset to an end offset.
		/// </summary>
		/// <param name="startOffset">The offset of the first character.</param>
		/// <param name="endOffset">The offset after the last character.</param>
		public TextRange(int startOffset, int endOffset)
		{
			this.startOffset = startOffset;
			this.endOffset = endOffset;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the range that stands for no range (e.g. a node that has no text in a document).
		/// </summary>
		public static TextRange Deleted
		{
			get { return new TextRange(-1, -1); }
		}

		/// <summary>
		/// Gets the offset of the first character.
		/// </summary>
		public int StartOffset
		{
			get { return this.startOffset; }
		}

		/// <summary>
		/// Gets the offset after the last character.
		/// </summary>
		public int EndOffset
		{
			get { return this.endOffset; }
		}

		/// <summary>
		/// Gets the number of characters in the range.
		/// </summary>
		public int Length
		{
			get { return this.endOffset - this.startOffset; }
		}

		/// <summary>
		/// Gets whether this is the <see cref="Deleted"/> range.
		/// </summary>
		public bool IsDeleted
		{
			get { return (this.startOffset == -1) && (this.endOffset == -1); }
		}

		#endregion

		/// <summary>
		/// Returns the range as text.
		/// </summary>
		public override string ToString()
		{
			return this.startOffset + "-" + this.endOffset;
		}
	}
}
