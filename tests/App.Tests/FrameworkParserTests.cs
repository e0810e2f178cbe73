/*
 * Tests the recursive descent parser base that the C# and VB parsers build on, using a
 * one-character-per-token language. CharLanguage turns each character into a token whose ID is its
 * character code, giving spaces ID 4 and marking them as whitespace. CharLexicalParser drops those
 * ID 4 tokens and ends with a document-end token. CharParser makes the protected peek, match and
 * advance members public, counts brace depth as tokens are consumed, and collects reported errors
 * instead of raising them.
 */
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The rules of the parser base that the C# and VB parsers rest on, over a tiny language whose tokens are single
	/// characters (the token ID is the character code; spaces are whitespace that the lexical parser drops).
	/// </summary>
	public class FrameworkParserTests
	{
		private class CharLanguage : SyntaxLanguage
		{
			public override IToken LexToken(ITextBufferReader reader, ref ILexicalState lexicalState)
			{
				int start = reader.Offset;
				char ch = reader.Read();
				// A space gets ID 4; every other character keeps its code, so 'a' has ID 97.
				return new LexicalToken(start, reader.Offset, ch == ' ' ? 4 : ch, lexicalState) { IsWhitespace = ch == ' ' };
			}
		}

		private class CharLexicalParser : MergableRecursiveDescentLexicalParser
		{
			public CharLexicalParser(SyntaxLanguage language, MergableLexicalParserManager manager) : base(language, manager)
			{
			}

			protected override IToken GetNextTokenCore()
			{
				while (!IsAtEnd)
				{
					IToken token = Manager.GetNextToken();
					// Spaces are skipped here, so the semantic parser never sees them.
					if (token.ID != 4)
						return token;
				}
				// Once the text is used up a document-end token is returned, at the reader's final
				// offset.
				return Language.CreateDocumentEndToken(TextBufferReader.Offset, Language.DefaultLexicalState);
			}
		}

		private class CharParser : RecursiveDescentSemanticParser
		{
			/// <summary>
			/// Filled by the ReportSyntaxError override, so tests can count errors and read their
			/// ranges.
			/// </summary>
			public readonly List<SyntaxError> Errors = new List<SyntaxError>();
			/// <summary>
			/// Goes up on each consumed '{' and down on each '}'; only tokens passing through the
			/// AdvanceToNext override are counted.
			/// </summary>
			public int Depth;

			public CharParser(string text) : base(Lex(text))
			{
			}

			private static IRecursiveDescentLexicalParser Lex(string text)
			{
				CharLanguage language = new CharLanguage();
				CharLexicalParser lexicalParser = new CharLexicalParser(language, new MergableLexicalParserManager(new StringTextBufferReader(text, 0, 0), language, "chars"));
				// Tokens are initialized before the semantic parser is built over this lexical
				// parser, as every parser in these tests does.
				lexicalParser.InitializeTokens();
				return lexicalParser;
			}

			protected override bool[,] MultiMatchSets
			{
				// One match set of 128 entries, all false, enough for the ASCII character IDs used
				// here.
				get { return new bool[1, 128]; }
			}

			protected override IToken AdvanceToNext()
			{
				IToken token = base.AdvanceToNext();
				if (token.ID == '{')
					Depth++;
				else if (token.ID == '}')
					Depth--;
				return token;
			}

			protected override void ReportSyntaxError(TextRange textRange, string message)
			{
				Errors.Add(new SyntaxError(textRange, message));
			}

			public new void StartPeek() { base.StartPeek(); }
			public new IToken Peek() { return base.Peek(); }
			public new void StopPeek() { base.StopPeek(); }
			public new bool Match(int id) { return base.Match(id); }
			/// <summary>
			/// Skips to the first token whose ID is in the list and reports whether one was found.
			/// </summary>
			public bool SkipTo(params int[] ids) { return base.AdvanceToNext(ids); }
			/// <summary>
			/// Goes through the overridden AdvanceToNext, so Depth is updated.
			/// </summary>
			public IToken Next() { return AdvanceToNext(); }
			/// <summary>
			/// Counts from the look-ahead token as 1: on "a b c", LookAhead(3) is 'c'.
			/// </summary>
			public IToken LookAhead(int n) { return GetLookAheadToken(n); }
		}

		[Fact]
		public void NestedPeekStartsAtOuterPeekTokenAndStopRestoresIt()
		{
			CharParser parser = new CharParser("a b c d e");
			Assert.Null(parser.PeekToken);

			parser.StartPeek();
			// Peek returns the current peek token and moves past it, so afterwards PeekToken is
			// 'b'.
			Assert.Equal('a', parser.Peek().ID);
			Assert.Equal('b', parser.PeekToken.ID);

			// A nested peek starts where the outer one stands, at 'b'; two peeks move it to 'd'.
			parser.StartPeek();
			parser.Peek();
			parser.Peek();
			Assert.Equal('d', parser.PeekToken.ID);
			parser.StopPeek();

			Assert.Equal('b', parser.PeekToken.ID);
			parser.StopPeek();
			Assert.Null(parser.PeekToken);
			// Peeking never consumes tokens, so the look-ahead is still 'a'.
			Assert.Equal('a', parser.LookAheadToken.ID);
			Assert.Equal('c', parser.LookAhead(3).ID);
		}

		[Fact]
		public void IsAtEndEndsAPeekLoopAtTheDocumentEnd()
		{
			CharParser parser = new CharParser("a <b");
			parser.StartPeek();
			int peeked = 0;
			while (!parser.IsAtEnd && peeked < 10)
			{
				parser.Peek();
				peeked++;
			}
			// The space is dropped, leaving the three tokens a, < and b before the document end.
			Assert.Equal(3, peeked);
			Assert.True(parser.PeekToken.IsDocumentEnd);
			parser.StopPeek();

			// While peeking, IsAtEnd follows the peek position; once peeking stops it follows the
			// look-ahead again.
			Assert.False(parser.IsAtEnd);
			Assert.Equal('a', parser.LookAheadToken.ID);
		}

		[Fact]
		public void AdvanceToNextWithTokenSetConsumesThroughTheVirtualAndStopsBeforeTheToken()
		{
			CharParser parser = new CharParser("x { y { } ; z");
			Assert.True(parser.SkipTo(';', '!'));
			Assert.Equal(';', parser.LookAheadToken.ID);
			// Skipping consumed x { y { }, so the last token is '}' and Depth is 2 - 1 = 1.
			Assert.Equal('}', parser.Token.ID);
			Assert.Equal(1, parser.Depth);

			// The look-ahead is already ';', so this call finds it at once without consuming
			// anything.
			Assert.True(parser.SkipTo(';'));
			Assert.Equal(';', parser.LookAheadToken.ID);

			Assert.False(parser.SkipTo('!'));
			Assert.True(parser.IsAtEnd);
			// A failed skip runs to the end, consuming ';' and 'z'.
			Assert.Equal('z', parser.Token.ID);
		}

		[Fact]
		public void MatchAtTheEndReportsAndLeavesTheDocumentEndAsLookAhead()
		{
			CharParser parser = new CharParser("a");
			// Before anything is matched, the current token ends at offset 0.
			Assert.Equal(0, parser.Token.EndOffset);

			Assert.True(parser.Match('a'));
			Assert.Equal('a', parser.Token.ID);
			Assert.Empty(parser.Errors);

			Assert.False(parser.Match(';'));
			Assert.Equal('a', parser.Token.ID);
			Assert.True(parser.LookAheadToken.IsDocumentEnd);
			Assert.True(parser.IsAtEnd);
			// The error is an empty range at offset 1, the end of the one-character text.
			Assert.Equal(new TextRange(1, 1), Assert.Single(parser.Errors).TextRange);

			// Advancing past the end yields the document end again and leaves it as the
			// look-ahead.
			Assert.True(parser.Next().IsDocumentEnd);
			Assert.True(parser.LookAheadToken.IsDocumentEnd);
		}
	}
}
