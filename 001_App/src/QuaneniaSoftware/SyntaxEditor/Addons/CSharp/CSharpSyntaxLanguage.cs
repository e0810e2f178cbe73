using System;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace QuaneniaSoftware.SyntaxEditor.Addons.CSharp
{
	/// <summary>
	/// The C# language: turns text into tokens with the IDs of <see cref="CSharpTokenID"/>.
	/// </summary>
	public class CSharpSyntaxLanguage : DotNetSyntaxLanguage
	{
		private readonly ILexicalState documentationCommentLexicalState = new LexicalState(CSharpLexer.DocumentationCommentStateID);
		private readonly ILexicalState preProcessorDirectiveLexicalState = new LexicalState(CSharpLexer.PreProcessorDirectiveStateID);

		/// <summary>
		/// Initializes the C# language.
		/// </summary>
		public CSharpSyntaxLanguage() : base(DotNetLanguage.CSharp)
		{
		}

		/// <summary>
		/// Reads one token starting at the reader's offset.
		/// </summary>
		/// <param name="reader">The reader; it is left right after the token.</param>
		/// <param name="lexicalState">On entry the state to read in; on return the state of the next token.</param>
		/// <returns>The token.</returns>
		public override IToken LexToken(ITextBufferReader reader, ref ILexicalState lexicalState)
		{
			int startOffset = reader.Offset;
			ILexicalState tokenState = lexicalState ?? this.DefaultLexicalState;
			int stateID = tokenState.ID;
			int id = CSharpLexer.ReadToken(reader, ref stateID);

			switch (stateID)
			{
				case CSharpLexer.DocumentationCommentStateID:
					lexicalState = this.documentationCommentLexicalState;
					break;
				case CSharpLexer.PreProcessorDirectiveStateID:
					lexicalState = this.preProcessorDirectiveLexicalState;
					break;
				default:
					lexicalState = this.DefaultLexicalState;
					break;
			}
			if (id == CSharpTokenID.LineTerminator)
				tokenState = this.DefaultLexicalState;

			LexicalToken token = new LexicalToken(startOffset, reader.Offset, id, tokenState);
			switch (id)
			{
				case CSharpTokenID.Whitespace:
				case CSharpTokenID.LineTerminator:
					token.IsWhitespace = true;
					break;
				case CSharpTokenID.SingleLineComment:
				case CSharpTokenID.MultiLineComment:
				case CSharpTokenID.DocumentationCommentDelimiter:
				case CSharpTokenID.DocumentationCommentText:
				case CSharpTokenID.DocumentationCommentTag:
					token.IsComment = true;
					break;
			}
			return token;
		}
	}
}
