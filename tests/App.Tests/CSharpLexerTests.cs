/*
 * Checks the C# lexer and the comment bookkeeping done during parsing. The first test lexes a
 * short source mixing literals, operators, comments and directives, and compares every token ID
 * and lexical state. The second test parses a small source and checks the recorded comment, region
 * and documentation ranges and the documentation attached to the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using Xunit;

namespace App.Tests
{
	public class CSharpLexerTests
	{
		[Fact]
		public void Document_GetsEveryTokenWithItsCSharpTokenID()
		{
			// The text mixes "\n" and "\r\n" line ends. It packs in a verbatim string with a
			// doubled quote, a char, hex, exponent and suffixed literals, a compound shift, "??",
			// "=>", "::" and a stray "#x", so one token list covers all of them.
			string text = "#region R\n/// <summary>x</summary>\nvar s = @\"a\"\"b\" + 'c' + 0x1F + 1.5e3f + 10UL; // end\r\na >>= b >> 2 ?? c => d::e;\n/* m */ #x\n#endregion";
			Document document = new Document(text, new CSharpSyntaxLanguage());

			List<IToken> tokens = new List<IToken>();
			for (int index = 0; index < document.Tokens.Count; index++)
				tokens.Add(document.Tokens[index]);
			// Joining the text of every token, whitespace included, must give back the input
			// exactly, so tokens leave no gap and never overlap.
			Assert.Equal(text, string.Concat(tokens.Select(t => document.GetTokenText(t))));
			// IDs are compared in source order with whitespace tokens left out; a token added,
			// split or merged shifts every later ID and fails the comparison.
			Assert.Equal(new[] {
				179, 183, 5,
				8, 10, 9, 10, 5,
				34, 17, 143, 16, 133, 14, 133, 12, 133, 13, 133, 11, 132, 6, 5,
				17, 145, 155, 17, 145, 145, 11, 166, 17, 167, 17, 131, 17, 132, 5,
				7, 0, 17, 5,
				180, 1 },
				tokens.Where(t => t.ID != CSharpTokenID.Whitespace).Select(t => t.ID));
			// Tokens with ID 9 or 10 must carry the documentation comment lexical state.
			Assert.All(tokens.Where(t => (t.ID == 9) || (t.ID == 10)), t => Assert.Equal(CSharpLexer.DocumentationCommentStateID, t.LexicalStateID));
			// Every line terminator, the "\r\n" one included, must be flagged as whitespace and
			// sit in lexical state 0, even where it ends a comment line.
			Assert.True(tokens.Where(t => t.ID == CSharpTokenID.LineTerminator).All(t => t.IsWhitespace && (t.LexicalStateID == 0)));
		}

		[Fact]
		public void LexicalParser_CollectsCommentsDocumentationAndRegionsForTheParser()
		{
			string text = "/* a\n   b */\n#region Types\n/// <summary>\n/// Doc of C.\n/// </summary>\nclass C { } // tail\n#endregion\n";
			CompilationUnit compilationUnit = Program.ParseCSharp(text);

			Assert.Empty(compilationUnit.SyntaxErrors);
			Assert.Equal(text.Length, compilationUnit.EndOffset);
			TextRange comment = (TextRange)compilationUnit.MultiLineCommentTextRanges.Cast<object>().Single();
			Assert.Equal("/* a\n   b */", text.Substring(comment.StartOffset, comment.Length));
			TextRange region = (TextRange)compilationUnit.RegionTextRanges.Cast<object>().Single();
			Assert.Equal(text.IndexOf("#region"), region.StartOffset);
			Assert.Equal(text.IndexOf("#endregion") + "#endregion".Length, region.EndOffset);
			// The three "///" lines must come out as one documentation range, running from the
			// first "///" to the end of the last "</summary>".
			TextRange documentation = (TextRange)compilationUnit.DocumentationCommentTextRanges.Cast<object>().Single();
			Assert.Equal(text.IndexOf("///"), documentation.StartOffset);
			Assert.Equal(text.IndexOf("</summary>") + "</summary>".Length, documentation.EndOffset);

			TypeDeclaration type = (TypeDeclaration)compilationUnit.Types[0];
			// The documentation text starts at "<summary>", so the leading "///" of the first line
			// is not part of it.
			Assert.StartsWith("<summary>", type.Documentation);
			Assert.Contains("Doc of C.", type.Documentation);
			// Only the total is checked, so the two comments may be split in any way between the
			// compilation unit and the class.
			Assert.Equal(2, compilationUnit.Comments.Count + type.Comments.Count);
		}
	}
}
