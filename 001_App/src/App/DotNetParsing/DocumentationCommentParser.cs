#region Using Directives

using System;
using System.Collections;
using System.Text;

using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

#endregion

namespace App.DotNetParsing
{
/// <summary>
/// Represents a custom lexical parser.
/// In addition to scanning tokens, an instance of this parser collects information about the
/// parsed documents.  Several methods are also exposed that allow parsed data, such as region
/// definitions, to be queried later.
/// </summary>
internal class DocumentationCommentParser : MergableRecursiveDescentLexicalParser
{
	#region Private Class Fields

	private const LexicalParseFlags LanguageStartFlag = LexicalParseFlags.LanguageStart;

	private System.Collections.ArrayList comments = new System.Collections.ArrayList();
	private StringBuilder docCommentsBuffer = new StringBuilder();
	private System.Collections.ArrayList docStarts = new System.Collections.ArrayList();
	private TextRange docRange = TextRange.Deleted;

	private System.Collections.Stack regionStack = new System.Collections.Stack();
	private System.Collections.ArrayList regionRanges = new System.Collections.ArrayList();
	#endregion

	#region Constructor
	/// <summary>
	/// Initializes an instance of the DocumentationCommentParser class.
	/// </summary>
	/// <param name="language">The SyntaxLanguage this parser serves.</param>
	/// <param name="manager">The MergableLexicalParserManager that serves as this parser's manager.</param>
	public DocumentationCommentParser(VBSyntaxLanguage language, MergableLexicalParserManager manager) : base(language, manager)
	{
	}
	#endregion
	
	#region DocumentationCommentTextRanges

	/// <summary>
	/// Gets a collection of documentation TextRange instances.
	/// </summary>
	public IList DocumentationCommentTextRanges
	{
		get {return this.docStarts;}
	}

	private void AddDocumentedCommentTextRange()
	{
		if(!this.docRange.IsDeleted)
			if(!this.TextBufferReader.HasStackEntries)
			{
				this.docStarts.Add(this.docRange);
				this.docRange = TextRange.Deleted;
			}
	}
	#endregion
	
	#region GetNextTokenCore
	/// <summary>
	/// When overriden in a derived class, retrieves the next token.
	/// </summary>
	/// <returns>The retrieved token.</returns>
	protected override IToken GetNextTokenCore()
	{
		IToken token = null;

		// Store the start offset to create a document end token
		int startOffset = this.TextBufferReader.Offset;

		bool inLineContinuation = false;

		while (!this.IsAtEnd)
		{
			token = this.Manager.GetNextToken();

			// Non default lexical states indicate foreign tokens
			if (token.LexicalState != this.Language.DefaultLexicalState)
			{
				if (token.HasFlag(LanguageStartFlag))
				{
					this.AddDocumentedCommentTextRange();
					return token;
				}
			}
			else
			{
				switch(token.ID)
				{
					case VBTokenID.DocumentationCommentDelimiter:
						if(!inLineContinuation && !this.TextBufferReader.HasStackEntries)
						{
							StringBuilder sb = new StringBuilder();
						
							while(!this.TextBufferReader.IsAtEnd && this.TextBufferReader.Peek() != '\n')
								sb.Append(this.TextBufferReader.Read());

							this.docCommentsBuffer.Append(sb.ToString().Trim() + StringDecoder.ep("!"));
							if(this.docRange.IsDeleted)
								this.docRange = new TextRange(token.StartOffset, this.TextBufferReader.Offset);
							else
								this.docRange = new TextRange(this.docRange.StartOffset, this.TextBufferReader.Offset);
						}
						break;

					case VBTokenID.SingleLineComment:
					case VBTokenID.RemComment:
						if(!inLineContinuation)
						{
							this.AddDocumentedCommentTextRange();
							if(!this.TextBufferReader.HasStackEntries)
							{
								this.comments.Add(new Comment(default(CommentType), new TextRange(token.StartOffset, token.EndOffset), this.TextBufferReader.GetSubstring(token.StartOffset, token.Length)));
							}
						}
						break;

					case VBTokenID.Whitespace:
						break;

					case VBTokenID.LineContinuation:
						inLineContinuation = true;
						break;

					default:
						if(inLineContinuation)
						{
							if(token.ID == VBTokenID.LineTerminator)
								inLineContinuation = false;
						}
						else if (token.ID > VBTokenID.PreProcessorDirectiveKeywordStart && token.ID < VBTokenID.PreProcessorDirectiveKeywordEnd)
						{
							this.AddDocumentedCommentTextRange();
							if(!this.TextBufferReader.HasStackEntries)
							{
								string tag = this.TextBufferReader.GetSubstring(token.StartOffset, token.Length);

								if(token.ID == VBTokenID.RegionPreProcessorDirective)
								{
									this.regionStack.Push(token.StartOffset);
								}
								else if(token.ID == VBTokenID.EndRegionPreProcessorDirective)
								{
									if(this.regionStack.Count > 0)
									{
										this.regionRanges.Add(new TextRange((int)this.regionStack.Pop(), token.EndOffset));
									}
								}
							}
						}
						else
						{
							this.AddDocumentedCommentTextRange();
							return token;
						}
						break;
				}
			}

			startOffset = this.TextBufferReader.Offset;
		}

		this.AddDocumentedCommentTextRange();
		if (this.Token != null)
			return this.Language.CreateDocumentEndToken(startOffset, this.Token.LexicalState);
		return this.Language.CreateDocumentEndToken(startOffset, this.Language.DefaultLexicalState);
    }
	#endregion

	#region ReapComments
	/// <summary>
	/// Removes and returns the collected comments that start before the end of the range.
	/// </summary>
	/// <param name="range">The range to collect comments for.</param>
	/// <returns>The collected comments, or null if there are none.</returns>
	public Comment[] ReapComments(TextRange range)
	{
		int count = 0;
		int k = 0;
		
		while(k < this.comments.Count)
		{
			if(range.EndOffset == range.StartOffset - 1 || ((Comment)this.comments[k]).StartOffset < range.EndOffset)
			{
				count++;
				k++;
			}
			else
				break;
		}

		if(count == 0)
			return null;

		Comment[] output = new Comment[count];

		this.comments.CopyTo(0, output, 0, count);
		this.comments.RemoveRange(0, count);

		return output;
	}
	#endregion

	#region ReapDocumentationComments
	/// <summary>
	/// Removes and returns the collected documentation comment text.
	/// </summary>
	/// <returns>The collected documentation comment text.</returns>
	public string ReapDocumentationComments()
	{
		string output = this.docCommentsBuffer.ToString();
		this.docCommentsBuffer.Remove(0, this.docCommentsBuffer.Length);

		return output;
	}
	#endregion

	#region RegionTextRanges
	public IList RegionTextRanges
	{
		get {return this.regionRanges;}
	}
	#endregion
}
}
