using System.Text.RegularExpressions;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {
	/// <summary>
	/// The base of the text statistics of .NET source files; counts C-style line comments unless a language overrides the counts.
	/// </summary>
	public abstract class DotNetTextStatistics {
		private int commentLines = 0;
		private int pureCommentLines = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetTextStatistics"/> class.
		/// </summary>
		protected DotNetTextStatistics() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetTextStatistics"/> class and counts the text.
		/// </summary>
		/// <param name="text">The source text to be counted.</param>
		protected DotNetTextStatistics(string text) {
			this.CalculateStatistics(text);
		}

		/// <summary>
		/// Calculates the text statistics for the specified source text (added to the counts of earlier texts).
		/// </summary>
		/// <param name="sourceText">The source text to be counted.</param>
		public virtual void CalculateStatistics(string sourceText) {
			// Match Comments
			this.commentLines += Regex.Matches(sourceText, "^\\s*(//.*)$", RegexOptions.Multiline).Count;

			// Match Doc Comments
			this.pureCommentLines += Regex.Matches(sourceText, "^\\s*(///.*)$", RegexOptions.Multiline).Count;
		}

		/// <summary>
		/// Gets the number of comment lines.
		/// </summary>
		/// <value>The number of comment lines.</value>
		public virtual int CommentLines {
			get { return this.commentLines; }
		}

		/// <summary>
		/// Gets the number of pure comment lines.
		/// </summary>
		/// <value>The number of xml doc comment lines.</value>
		public virtual int PureCommentLines {
			get { return this.pureCommentLines; }
		}
	}
}
