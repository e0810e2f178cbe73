using System;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace QuaneniaSoftware.SyntaxEditor.Addons.VB
{
	/// <summary>
	/// The Visual Basic language: its lexer turns text into the tokens of <see cref="VBTokenID"/>.
	/// </summary>
	/// <remarks>
	/// Whitespace (4), line terminators (5) and comments (6 for <c>'</c>, 7 for <c>REM</c>) come as tokens of their own.
	/// A documentation comment comes as its <c>'''</c> delimiter (8) in the default state; the rest of its line is lexed
	/// in the documentation comment state (ID 1) as tags (10) and text (9), unless the caller has read it from the reader,
	/// and its line end (5) comes in that state too, so that the lines of one comment join.
	/// A pre-processor line comes as one token (239-248), an XML literal as one token (18).
	/// </remarks>
	public class VBSyntaxLanguage : DotNetSyntaxLanguage
	{
		#region Private Fields

		/// <summary>The ID of the documentation comment lexical state.</summary>
		public const int DocumentationCommentLexicalStateID = 1;

		private ILexicalState documentationCommentLexicalState = new LexicalState(DocumentationCommentLexicalStateID);

		#endregion

		/// <summary>
		/// Initializes the Visual Basic language.
		/// </summary>
		public VBSyntaxLanguage() : base(DotNetLanguage.VB)
		{
		}

		#region Public Methods

		/// <summary>
		/// Gives the ID of the bracket that pairs with the specified one.
		/// </summary>
		public override int GetMatchingBracketTokenID(int tokenID)
		{
			switch (tokenID)
			{
				case VBTokenID.OpenParenthesis:
					return VBTokenID.CloseParenthesis;
				case VBTokenID.CloseParenthesis:
					return VBTokenID.OpenParenthesis;
				case VBTokenID.OpenCurlyBrace:
					return VBTokenID.CloseCurlyBrace;
				case VBTokenID.CloseCurlyBrace:
					return VBTokenID.OpenCurlyBrace;
				default:
					return -1;
			}
		}

		/// <summary>
		/// Reads one token at the reader's offset.
		/// </summary>
		public override IToken LexToken(ITextBufferReader reader, ref ILexicalState lexicalState)
		{
			int startOffset = reader.Offset;
			char ch = reader.Peek();

			if ((ch == '\r') || (ch == '\n'))
			{
				// The line end of a documentation comment line stays in its state, so the comment lines join
				ILexicalState tokenState = ((lexicalState != null) && (lexicalState.ID == DocumentationCommentLexicalStateID)) ? lexicalState : this.DefaultLexicalState;
				reader.Read();
				if ((ch == '\r') && (reader.Peek() == '\n'))
					reader.Read();
				lexicalState = this.DefaultLexicalState;
				return new LexicalToken(startOffset, reader.Offset, VBTokenID.LineTerminator, tokenState) { IsWhitespace = true };
			}

			if ((lexicalState != null) && (lexicalState.ID == DocumentationCommentLexicalStateID))
				return LexDocumentationComment(reader, lexicalState);

			lexicalState = this.DefaultLexicalState;
			int id = LexDefault(reader, ref lexicalState);
			LexicalToken token = new LexicalToken(startOffset, reader.Offset, id, this.DefaultLexicalState);
			switch (id)
			{
				case VBTokenID.Whitespace:
					token.IsWhitespace = true;
					break;
				case VBTokenID.SingleLineComment:
				case VBTokenID.RemComment:
				case VBTokenID.DocumentationCommentDelimiter:
					token.IsComment = true;
					break;
			}
			return token;
		}

		#endregion

		#region Lexer

		/// <summary>
		/// Reads a tag or a run of text of a documentation comment line.
		/// </summary>
		private static IToken LexDocumentationComment(ITextBufferReader reader, ILexicalState lexicalState)
		{
			int startOffset = reader.Offset;
			int id;
			if (reader.Peek() == '<')
			{
				id = VBTokenID.DocumentationCommentTag;
				while (!IsLineEnd(reader.Peek()) && (reader.Read() != '>'))
				{
				}
			}
			else
			{
				id = VBTokenID.DocumentationCommentText;
				while (!IsLineEnd(reader.Peek()) && (reader.Peek() != '<'))
					reader.Read();
			}
			return new LexicalToken(startOffset, reader.Offset, id, lexicalState) { IsComment = true };
		}

		/// <summary>
		/// Reads a token of the default state and returns its ID.
		/// </summary>
		private int LexDefault(ITextBufferReader reader, ref ILexicalState lexicalState)
		{
			char ch = reader.Read();
			char next = reader.Peek();
			switch (ch)
			{
				case '\'':
					if ((next == '\'') && (reader.Peek(1) == '\'') && (reader.Peek(2) != '\'') && IsAtLineStart(reader))
					{
						reader.Read();
						reader.Read();
						lexicalState = this.documentationCommentLexicalState;
						return VBTokenID.DocumentationCommentDelimiter;
					}
					ReadToLineEnd(reader);
					return VBTokenID.SingleLineComment;
				case '"':
					ReadString(reader);
					if (((reader.Peek() == 'c') || (reader.Peek() == 'C')) && !IsIdentifierPart(reader.Peek(1)))
					{
						reader.Read();
						return VBTokenID.CharacterLiteral;
					}
					return VBTokenID.StringLiteral;
				case '#':
					return LexNumberSign(reader);
				case '&':
					if (((next == 'H') || (next == 'h')) && IsHexDigit(reader.Peek(1)))
					{
						reader.Read();
						while (IsHexDigit(reader.Peek()))
							reader.Read();
						ReadIntegerSuffix(reader);
						return VBTokenID.HexadecimalIntegerLiteral;
					}
					if (((next == 'O') || (next == 'o')) && (reader.Peek(1) >= '0') && (reader.Peek(1) <= '7'))
					{
						reader.Read();
						while ((reader.Peek() >= '0') && (reader.Peek() <= '7'))
							reader.Read();
						ReadIntegerSuffix(reader);
						return VBTokenID.OctalIntegerLiteral;
					}
					return ReadAssignment(reader, VBTokenID.Ampersand, VBTokenID.AmpersandEqual);
				case '<':
					if (IsXmlLiteralAhead(reader))
						return VBTokenID.XmlLiteral;
					if (next == '=')
					{
						reader.Read();
						return VBTokenID.LessThanOrEqual;
					}
					if (next == '>')
					{
						reader.Read();
						return VBTokenID.Inequality;
					}
					if (next == '<')
					{
						reader.Read();
						return ReadAssignment(reader, VBTokenID.LeftShift, VBTokenID.LeftShiftEqual);
					}
					return VBTokenID.LessThan;
				case '>':
					if (next == '=')
					{
						reader.Read();
						return VBTokenID.GreaterThanOrEqual;
					}
					if (next == '>')
					{
						reader.Read();
						return ReadAssignment(reader, VBTokenID.RightShift, VBTokenID.RightShiftEqual);
					}
					return VBTokenID.GreaterThan;
				case '.':
					if ((next >= '0') && (next <= '9'))
						return ReadNumber(reader, true);
					if ((next == '.') && (reader.Peek(1) == '.'))
					{
						reader.Read();
						reader.Read();
						return VBTokenID.XmlDescendantAxis;
					}
					if (next == '@')
					{
						reader.Read();
						return VBTokenID.XmlAttributeAxis;
					}
					return VBTokenID.FullStop;
				case ':':
					if (next == '=')
					{
						reader.Read();
						return VBTokenID.ColonEqual;
					}
					return VBTokenID.Colon;
				case '=':
					return VBTokenID.Equal;
				case ',':
					return VBTokenID.Comma;
				case '(':
					return VBTokenID.OpenParenthesis;
				case ')':
					return VBTokenID.CloseParenthesis;
				case '{':
					return VBTokenID.OpenCurlyBrace;
				case '}':
					return VBTokenID.CloseCurlyBrace;
				case ']':
					return VBTokenID.CloseSquareBrace;
				case '!':
					return VBTokenID.ExclamationPoint;
				case '?':
					return VBTokenID.QuestionMark;
				case '*':
					return ReadAssignment(reader, VBTokenID.Asterisk, VBTokenID.AsteriskEqual);
				case '+':
					return ReadAssignment(reader, VBTokenID.Plus, VBTokenID.PlusEqual);
				case '-':
					return ReadAssignment(reader, VBTokenID.Minus, VBTokenID.MinusEqual);
				case '/':
					return ReadAssignment(reader, VBTokenID.Slash, VBTokenID.SlashEqual);
				case '\\':
					return ReadAssignment(reader, VBTokenID.Backslash, VBTokenID.BackslashEqual);
				case '^':
					return ReadAssignment(reader, VBTokenID.Caret, VBTokenID.CaretEqual);
				case '[':
					for (int distance = 0; !IsLineEnd(reader.Peek(distance)); distance++)
					{
						if (reader.Peek(distance) == ']')
						{
							reader.Offset += distance + 1;
							return VBTokenID.Identifier;
						}
					}
					return VBTokenID.OpenSquareBrace;
			}

			if (IsWhitespace(ch))
			{
				while (IsWhitespace(reader.Peek()))
					reader.Read();
				return VBTokenID.Whitespace;
			}
			if ((ch >= '0') && (ch <= '9'))
				return ReadNumber(reader, false);
			if ((ch == '_') && !IsIdentifierPart(next))
				return VBTokenID.LineContinuation;
			if (Char.IsLetter(ch) || (ch == '_'))
				return LexWord(reader, reader.Offset - 1);
			return VBTokenID.Invalid;
		}

		/// <summary>
		/// Reads the rest of a word: a keyword, an identifier with an optional type character, a REM comment or the XML name after <c>.@</c>.
		/// </summary>
		private static int LexWord(ITextBufferReader reader, int startOffset)
		{
			while (IsIdentifierPart(reader.Peek()))
				reader.Read();
			string word = reader.GetSubstring(startOffset, reader.Offset - startOffset);

			if ((reader.Peek(-word.Length - 1) == '@') && (reader.Peek(-word.Length - 2) == '.'))
				return VBTokenID.XmlName;

			if (IsTypeCharacter(reader.Peek()) && IsTypeCharacterEnd(reader.Peek(1)))
			{
				reader.Read();
				return VBTokenID.Identifier;
			}

			if (String.Equals(word, "REM", StringComparison.OrdinalIgnoreCase))
			{
				ReadToLineEnd(reader);
				return VBTokenID.RemComment;
			}
			return VBTokenID.GetKeywordID(word);
		}

		/// <summary>
		/// Reads what follows a <c>#</c>: a pre-processor line at the start of a line, else a date literal.
		/// </summary>
		private static int LexNumberSign(ITextBufferReader reader)
		{
			if (IsAtLineStart(reader) && Char.IsLetter(reader.Peek()))
			{
				int wordStart = reader.Offset;
				ReadToLineEnd(reader);
				string[] words = reader.GetSubstring(wordStart, reader.Offset - wordStart).Split(new char[] { ' ', '\t', '(', '"' }, StringSplitOptions.RemoveEmptyEntries);
				string directive = words[0].ToLowerInvariant();
				string target = (words.Length > 1) ? words[1].ToLowerInvariant() : String.Empty;
				switch (directive)
				{
					case "const":
						return VBTokenID.ConstPreProcessorDirective;
					case "if":
						return VBTokenID.IfPreProcessorDirective;
					case "elseif":
						return VBTokenID.ElseIfPreProcessorDirective;
					case "else":
						return VBTokenID.ElsePreProcessorDirective;
					case "region":
						return VBTokenID.RegionPreProcessorDirective;
					case "externalsource":
						return VBTokenID.ExternalSourcePreProcessorDirective;
					case "externalchecksum":
						return VBTokenID.ExternalChecksumPreProcessorDirective;
					case "end":
						if (target == "region")
							return VBTokenID.EndRegionPreProcessorDirective;
						if (target == "externalsource")
							return VBTokenID.EndExternalSourcePreProcessorDirective;
						return VBTokenID.EndIfPreProcessorDirective;
					default:
						return VBTokenID.Invalid;
				}
			}

			// A date literal: #...# on one line, holding digits, separators, spaces and AM/PM
			for (int distance = 0; !IsLineEnd(reader.Peek(distance)); distance++)
			{
				char ch = reader.Peek(distance);
				if (ch == '#')
				{
					if (distance == 0)
						break;
					reader.Offset += distance + 1;
					return VBTokenID.DateLiteral;
				}
				if (!Char.IsDigit(ch) && ("/-:. \taApPmM".IndexOf(ch) < 0))
					break;
			}
			return VBTokenID.Invalid;
		}

		/// <summary>
		/// Reads the rest of a number with its type character. <paramref name="afterPoint"/> tells that a leading '.' was read.
		/// </summary>
		private static int ReadNumber(ITextBufferReader reader, bool afterPoint)
		{
			bool isReal = afterPoint;
			while (Char.IsDigit(reader.Peek()))
				reader.Read();
			if (!afterPoint && (reader.Peek() == '.') && Char.IsDigit(reader.Peek(1)))
			{
				isReal = true;
				reader.Read();
				while (Char.IsDigit(reader.Peek()))
					reader.Read();
			}
			char ch = reader.Peek();
			if (((ch == 'E') || (ch == 'e')) && (Char.IsDigit(reader.Peek(1)) || (((reader.Peek(1) == '+') || (reader.Peek(1) == '-')) && Char.IsDigit(reader.Peek(2)))))
			{
				isReal = true;
				reader.Read();
				reader.Read();
				while (Char.IsDigit(reader.Peek()))
					reader.Read();
			}

			switch (Char.ToUpperInvariant(reader.Peek()))
			{
				case 'F':
				case 'R':
				case 'D':
					if (!IsIdentifierPart(reader.Peek(1)))
					{
						reader.Read();
						return VBTokenID.RealLiteral;
					}
					break;
				case '@':
				case '!':
				case '#':
					if (IsTypeCharacterEnd(reader.Peek(1)))
					{
						reader.Read();
						return VBTokenID.RealLiteral;
					}
					break;
			}
			if (isReal)
				return VBTokenID.RealLiteral;
			ReadIntegerSuffix(reader);
			return VBTokenID.DecimalIntegerLiteral;
		}

		/// <summary>
		/// Reads an integer type character (S, US, I, UI, L, UL, % or &amp;) if one follows.
		/// </summary>
		private static void ReadIntegerSuffix(ITextBufferReader reader)
		{
			char ch = Char.ToUpperInvariant(reader.Peek());
			int length = 0;
			if ((ch == 'S') || (ch == 'I') || (ch == 'L'))
				length = 1;
			else if ((ch == 'U') && ("SIL".IndexOf(Char.ToUpperInvariant(reader.Peek(1))) >= 0))
				length = 2;
			else if (((ch == '%') || (ch == '&')) && IsTypeCharacterEnd(reader.Peek(1)))
				length = 1;
			if ((length > 0) && !IsIdentifierPart(reader.Peek(length)))
				reader.Offset += length;
		}

		/// <summary>
		/// Reads the rest of a string literal after its opening quote; two quotes stand for one.
		/// </summary>
		private static void ReadString(ITextBufferReader reader)
		{
			while (!IsLineEnd(reader.Peek()))
			{
				if (reader.Read() == '"')
				{
					if (reader.Peek() != '"')
						return;
					reader.Read();
				}
			}
		}

		/// <summary>
		/// Reads an '=' after an operator, giving the compound assignment's ID, else the operator's.
		/// </summary>
		private static int ReadAssignment(ITextBufferReader reader, int operatorID, int assignmentID)
		{
			if (reader.Peek() != '=')
				return operatorID;
			reader.Read();
			return assignmentID;
		}

		/// <summary>
		/// Reads an XML literal or a bracketed XML name after the '&lt;' that was read, and tells whether there was one.
		/// </summary>
		/// <remarks>
		/// After <c>.</c>, <c>.@</c> or <c>...</c> a <c>&lt;name&gt;</c> is an XML name; after <c>Imports</c> an
		/// <c>&lt;xmlns...&gt;</c>. Where an expression starts (after <c>= ( , { &amp;</c>, <c>Return</c> or <c>In</c>)
		/// a complete XML element, comment or document is an XML literal. Anything else leaves the '&lt;' an operator.
		/// </remarks>
		private static bool IsXmlLiteralAhead(ITextBufferReader reader)
		{
			int start = reader.Offset - 1;
			char previous = reader.Peek(-2);
			if ((previous == '.') || ((previous == '@') && (reader.Peek(-3) == '.')))
			{
				int distance = 0;
				while (IsXmlNameCharacter(reader.Peek(distance)))
					distance++;
				if ((distance == 0) || (reader.Peek(distance) != '>'))
					return false;
				reader.Offset += distance + 1;
				return true;
			}

			string previousWord = GetPreviousWord(reader, start);
			if (String.Equals(previousWord, "Imports", StringComparison.OrdinalIgnoreCase))
			{
				for (int distance = 0; !IsLineEnd(reader.Peek(distance)); distance++)
				{
					if (reader.Peek(distance) == '>')
					{
						reader.Offset += distance + 1;
						return true;
					}
				}
				return false;
			}

			if ((previousWord.Length == 0) || (("=(,{&".IndexOf(previousWord[0]) < 0) && !String.Equals(previousWord, "Return", StringComparison.OrdinalIgnoreCase)
				&& !String.Equals(previousWord, "In", StringComparison.OrdinalIgnoreCase)))
				return false;

			int end = ScanXml(reader, start);
			if (end < 0)
				return false;
			reader.Offset = end;
			return true;
		}

		/// <summary>
		/// Gives the word or the punctuation character before an offset on the same logical line, or an empty string.
		/// </summary>
		private static string GetPreviousWord(ITextBufferReader reader, int offset)
		{
			int distance = offset - reader.Offset - 1;
			while (IsWhitespace(reader.Peek(distance)))
				distance--;
			int end = distance;
			while (IsIdentifierPart(reader.Peek(distance)))
				distance--;
			if (distance == end)
				return (reader.Peek(distance) == '\0') ? String.Empty : reader.Peek(distance).ToString();
			return reader.GetSubstring(reader.Offset + distance + 1, end - distance);
		}

		/// <summary>
		/// Scans a complete XML element, comment or document that starts at <paramref name="start"/> and returns the
		/// offset after it, or -1 when the text there is not one.
		/// </summary>
		private static int ScanXml(ITextBufferReader reader, int start)
		{
			int distance = start - reader.Offset;
			System.Collections.Generic.Stack<string> openElements = new System.Collections.Generic.Stack<string>();
			int depth = 0;
			while (true)
			{
				char ch = reader.Peek(distance);
				if (ch == '\0')
					return -1;
				if (ch != '<')
				{
					if ((depth == 0) && !IsWhitespace(ch) && !IsLineEnd(ch))
						return -1;
					distance++;
					continue;
				}

				char next = reader.Peek(distance + 1);
				if ((next == '!') || (next == '?') || (next == '%'))
				{
					// A comment, CDATA section, processing instruction or embedded expression
					string close = (next == '!') ? ((reader.Peek(distance + 2) == '[') ? "]]>" : "-->") : ((next == '?') ? "?>" : "%>");
					distance = FindAfter(reader, distance + 2, close);
					if (distance < 0)
						return -1;
					if ((depth == 0) && (next == '!'))
						return reader.Offset + distance;
					continue;
				}
				if (next == '/')
				{
					distance += 2;
					int nameStart = distance;
					while (IsXmlNameCharacter(reader.Peek(distance)))
						distance++;
					string name = reader.GetSubstring(reader.Offset + nameStart, distance - nameStart);
					while (IsWhitespace(reader.Peek(distance)))
						distance++;
					if ((reader.Peek(distance) != '>') || (depth == 0) || ((name.Length > 0) && (name != openElements.Peek())))
						return -1;
					distance++;
					openElements.Pop();
					if (--depth == 0)
						return reader.Offset + distance;
					continue;
				}
				if (!IsXmlNameCharacter(next))
				{
					if (depth == 0)
						return -1;
					distance++;
					continue;
				}

				// A start tag with its attributes
				distance++;
				int elementStart = distance;
				while (IsXmlNameCharacter(reader.Peek(distance)))
					distance++;
				string elementName = reader.GetSubstring(reader.Offset + elementStart, distance - elementStart);
				while (true)
				{
					while (IsWhitespace(reader.Peek(distance)) || IsLineEnd(reader.Peek(distance)))
						distance++;
					ch = reader.Peek(distance);
					if ((ch == '/') && (reader.Peek(distance + 1) == '>'))
					{
						distance += 2;
						if (depth == 0)
							return reader.Offset + distance;
						break;
					}
					if (ch == '>')
					{
						distance++;
						depth++;
						openElements.Push(elementName);
						break;
					}
					if ((ch == '<') && (reader.Peek(distance + 1) == '%'))
					{
						distance = FindAfter(reader, distance + 2, "%>");
						if (distance < 0)
							return -1;
						continue;
					}
					if (!IsXmlNameCharacter(ch))
						return -1;
					while (IsXmlNameCharacter(reader.Peek(distance)))
						distance++;
					while (IsWhitespace(reader.Peek(distance)))
						distance++;
					if (reader.Peek(distance) != '=')
						return -1;
					distance++;
					while (IsWhitespace(reader.Peek(distance)))
						distance++;
					ch = reader.Peek(distance);
					if ((ch == '"') || (ch == '\''))
					{
						distance = FindAfter(reader, distance + 1, ch.ToString());
						if (distance < 0)
							return -1;
					}
					else if ((ch == '<') && (reader.Peek(distance + 1) == '%'))
					{
						distance = FindAfter(reader, distance + 2, "%>");
						if (distance < 0)
							return -1;
					}
					else
						return -1;
				}
			}
		}

		/// <summary>
		/// Returns the distance after the first <paramref name="text"/> found from <paramref name="distance"/> on, or -1.
		/// </summary>
		private static int FindAfter(ITextBufferReader reader, int distance, string text)
		{
			while (reader.Peek(distance) != '\0')
			{
				int index = 0;
				while ((index < text.Length) && (reader.Peek(distance + index) == text[index]))
					index++;
				if (index == text.Length)
					return distance + index;
				distance++;
			}
			return -1;
		}

		/// <summary>
		/// Tells whether only whitespace stands on the line before the character that was read last.
		/// </summary>
		private static bool IsAtLineStart(ITextBufferReader reader)
		{
			for (int distance = -2; ; distance--)
			{
				char previous = reader.Peek(distance);
				if ((previous == '\0') || IsLineEnd(previous))
					return true;
				if (!IsWhitespace(previous))
					return false;
			}
		}

		private static void ReadToLineEnd(ITextBufferReader reader)
		{
			while (!IsLineEnd(reader.Peek()))
				reader.Read();
		}

		private static bool IsLineEnd(char ch)
		{
			return (ch == '\r') || (ch == '\n') || (ch == '\0');
		}

		private static bool IsWhitespace(char ch)
		{
			return (ch != '\r') && (ch != '\n') && (ch != '\0') && Char.IsWhiteSpace(ch);
		}

		private static bool IsIdentifierPart(char ch)
		{
			return Char.IsLetterOrDigit(ch) || (ch == '_');
		}

		private static bool IsHexDigit(char ch)
		{
			return Char.IsDigit(ch) || ((ch >= 'a') && (ch <= 'f')) || ((ch >= 'A') && (ch <= 'F'));
		}

		private static bool IsXmlNameCharacter(char ch)
		{
			return IsIdentifierPart(ch) || (ch == ':') || (ch == '-') || (ch == '.');
		}

		/// <summary>
		/// Tells whether the character is a type character (%, &amp;, @, !, # or $).
		/// </summary>
		private static bool IsTypeCharacter(char ch)
		{
			return "%&@!#$".IndexOf(ch) >= 0 && (ch != '\0');
		}

		/// <summary>
		/// Tells whether a type character may end before this character (it does not start a name, a string or an '=').
		/// </summary>
		private static bool IsTypeCharacterEnd(char ch)
		{
			return !IsIdentifierPart(ch) && (ch != '"') && (ch != '=') && (ch != '[');
		}

		#endregion
	}
}
