using System;
using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
	/// <summary>
	/// Gives the C# semantic parser the significant tokens of a text, ending with a document-end token.
	/// Whitespace, line terminators, comments, documentation comments and pre-processor lines are kept out of the
	/// token stream; the comments, the documentation comment text and the ranges of documentation comments,
	/// multi-line comments and regions are collected for the parser to reap.
	/// </summary>
	internal class CSharpLexicalParser : MergableRecursiveDescentLexicalParser
	{
		#region Private Fields

		private ArrayList comments = new ArrayList();
		private StringBuilder docCommentsBuffer = new StringBuilder();
		private ArrayList docRanges = new ArrayList();
		private TextRange docRange = TextRange.Deleted;
		private int docLineStart = -1;
		private int docLineEnd = -1;
		private ArrayList multiLineCommentRanges = new ArrayList();
		private Stack regionStack = new Stack();
		private ArrayList regionRanges = new ArrayList();

		#endregion

		/// <summary>
		/// Initializes the lexical parser.
		/// </summary>
		/// <param name="language">The C# language.</param>
		/// <param name="manager">The manager that reads the tokens.</param>
		public CSharpLexicalParser(CSharpSyntaxLanguage language, MergableLexicalParserManager manager) : base(language, manager)
		{
		}

		#region Public Properties

		/// <summary>
		/// Gets the ranges of the documentation comments (one per block of consecutive "///" lines).
		/// </summary>
		public IList DocumentationCommentTextRanges
		{
			get { return this.docRanges; }
		}

		/// <summary>
		/// Gets the ranges of the "/* */" comments.
		/// </summary>
		public IList MultiLineCommentTextRanges
		{
			get { return this.multiLineCommentRanges; }
		}

		/// <summary>
		/// Gets the ranges from each "#region" to its "#endregion".
		/// </summary>
		public IList RegionTextRanges
		{
			get { return this.regionRanges; }
		}

		#endregion

		/// <summary>
		/// Returns the next significant token.
		/// </summary>
		/// <returns>The token, or the document-end token at the end of the text.</returns>
		protected override IToken GetNextTokenCore()
		{
			while (!this.IsAtEnd)
			{
				IToken token = this.Manager.GetNextToken();
				switch (token.ID)
				{
					case CSharpTokenID.Whitespace:
						break;

					case CSharpTokenID.LineTerminator:
						this.EndDocumentationCommentLine();
						break;

					case CSharpTokenID.DocumentationCommentDelimiter:
						this.docLineStart = token.EndOffset;
						this.docLineEnd = token.EndOffset;
						this.docRange = this.docRange.IsDeleted ? token.TextRange : new TextRange(this.docRange.StartOffset, token.EndOffset);
						break;

					case CSharpTokenID.DocumentationCommentText:
					case CSharpTokenID.DocumentationCommentTag:
						this.docLineEnd = token.EndOffset;
						this.docRange = new TextRange(this.docRange.StartOffset, token.EndOffset);
						break;

					case CSharpTokenID.SingleLineComment:
					case CSharpTokenID.MultiLineComment:
						this.EndDocumentationComment();
						this.comments.Add(new Comment(CommentType.SingleLine, token.TextRange, this.GetTokenText(token)));
						if (token.ID == CSharpTokenID.MultiLineComment)
							this.multiLineCommentRanges.Add(token.TextRange);
						break;

					default:
						if ((token.ID > CSharpTokenID.PreProcessorDirectiveKeywordStart) && (token.ID <= CSharpTokenID.PreProcessorDirectiveText))
						{
							this.EndDocumentationComment();
							if (token.ID == CSharpTokenID.RegionPreProcessorDirective)
								this.regionStack.Push(token.StartOffset);
							else if ((token.ID == CSharpTokenID.EndRegionPreProcessorDirective) && (this.regionStack.Count > 0))
								this.regionRanges.Add(new TextRange((int)this.regionStack.Pop(), token.EndOffset));
							break;
						}
						this.EndDocumentationComment();
						return token;
				}
			}

			this.EndDocumentationComment();
			return this.Language.CreateDocumentEndToken(this.TextBufferReader.Offset, (this.Token != null) ? this.Token.LexicalState : this.Language.DefaultLexicalState);
		}

		/// <summary>
		/// Adds the text of the current "///" line to the documentation comment text.
		/// </summary>
		private void EndDocumentationCommentLine()
		{
			if (this.docLineStart < 0)
				return;
			this.docCommentsBuffer.Append(this.TextBufferReader.GetSubstring(this.docLineStart, this.docLineEnd - this.docLineStart).Trim() + StringDecoder.ep("!"));
			this.docLineStart = -1;
		}

		/// <summary>
		/// Ends the current block of documentation comment lines and records its range.
		/// </summary>
		private void EndDocumentationComment()
		{
			this.EndDocumentationCommentLine();
			if (this.docRange.IsDeleted)
				return;
			this.docRanges.Add(this.docRange);
			this.docRange = TextRange.Deleted;
		}

		/// <summary>
		/// Removes and returns the collected comments that start before the end of the range.
		/// </summary>
		/// <param name="range">The range to collect comments for.</param>
		/// <returns>The collected comments, or null if there are none.</returns>
		public Comment[] ReapComments(TextRange range)
		{
			int count = 0;
			while ((count < this.comments.Count) && (((Comment)this.comments[count]).StartOffset < range.EndOffset))
				count++;
			if (count == 0)
				return null;

			Comment[] output = new Comment[count];
			this.comments.CopyTo(0, output, 0, count);
			this.comments.RemoveRange(0, count);
			return output;
		}

		/// <summary>
		/// Removes and returns the collected documentation comment text.
		/// </summary>
		/// <returns>The collected documentation comment text.</returns>
		public string ReapDocumentationComments()
		{
			string output = this.docCommentsBuffer.ToString();
			this.docCommentsBuffer.Length = 0;
			return output;
		}
	}
}
