using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A syntax error that a parser found.
	/// </summary>
	public class SyntaxError
	{
		private TextRange textRange;
		private string message;

		/// <summary>
		/// Initializes a syntax error.
		/// </summary>
		/// <param name="textRange">The range of the text in error.</param>
		/// <param name="message">The message.</param>
		public SyntaxError(TextRange textRange, string message)
		{
			this.textRange = textRange;
			this.message = message;
		}

		/// <summary>Gets the range of the text in error.</summary>
		public TextRange TextRange
		{
			get { return this.textRange; }
		}

		/// <summary>Gets the message.</summary>
		public string Message
		{
			get { return this.message; }
		}

		/// <summary>Returns the range and message as text.</summary>
		public override string ToString()
		{
			return this.textRange + ": " + this.message;
		}
	}
}
