using System.Text.RegularExpressions;

namespace QuaneniaSoftware.SyntaxEditor.Addons.VB {
	/// <summary>
	/// Implements specifics for VB source files.
	/// </summary>
	public class VBTextStatistics : QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.DotNetTextStatistics {
		private int docLines = 0;
		private int pureDocLines = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="VBTextStatistics"/> class.
		/// </summary>
		public VBTextStatistics() : base() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VBTextStatistics"/> class.
		/// </summary>
		/// <param name="text">The text from which the source code elements should be generated.</param>
		public VBTextStatistics(string text) : base(text) {
		}
          
		/// <summary>
		/// Calculates the text statistics for the specified source text.
		/// </summary>
		/// <param name="sourceText">The source text to be counted.</param>
		public override void CalculateStatistics(string sourceText) {
			base.CalculateStatistics(sourceText);

			// Match Comments
			this.docLines += Regex.Matches(sourceText, "^\\s*(('|REM\\b).*)$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Count;
			
			// Match Doc Comments
			this.pureDocLines += Regex.Matches(sourceText, "^\\s*('''.*)$", RegexOptions.Multiline).Count;
		}
		
		/// <summary>
		/// Gets the number of comment lines.
		/// </summary>
		/// <value>The number of comment lines.</value>
		public override int CommentLines {
			get { return this.docLines; }
		}
		/// <summary>
		/// Gets the number of pure comment lines.
		/// </summary>
		/// <value>The number of xml doc comment lines.</value>
		public override int PureCommentLines {
			get { return this.pureDocLines; }
		}
	}

}
