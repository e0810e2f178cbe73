/*
 * Splits C# text into tokens, one per call, by reading exactly one token's characters from a
 * reader and returning an integer token ID. ReadToken picks a token reader from the current
 * character and the state ID. The caller passes the returned state into the next call, so the
 * documentation comment and pre-processor states last until a line terminator resets them to the
 * default. Keyword and directive IDs come from two ordinal dictionaries built once when the type
 * is initialized. Unclosed strings and character literals stop at the line end, while verbatim
 * strings and block comments run to their closer or to the end of the text.
 */
using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.SyntaxEditor.Addons.CSharp
{
	/// <summary>
	/// Reads C# text into tokens with the IDs of <see cref="CSharpTokenID"/>: every character belongs to a token,
	/// whitespace, line terminators, comments, documentation comments and pre-processor lines included.
	/// "&gt;&gt;" and "&gt;&gt;=" come as "&gt;" "&gt;" and "&gt;" "&gt;=", which the parser joins again.
	/// </summary>
	/// <remarks>
	/// The rest of a documentation comment line and of a pre-processor line is read in a state of its own
	/// (<see cref="DocumentationCommentStateID"/>, <see cref="PreProcessorDirectiveStateID"/>); a line terminator
	/// returns to the default state.
	/// </remarks>
	public static class CSharpLexer
	{
		/// <summary>The state ID of the default state.</summary>
		public const int DefaultStateID = 0;

		/// <summary>The state ID of the text after "///" in a line.</summary>
		public const int DocumentationCommentStateID = 1;

		/// <summary>The state ID of the text after a pre-processor directive name in a line.</summary>
		public const int PreProcessorDirectiveStateID = 2;

		#region Private Fields

		/// <summary>
		/// Each keyword's ID is its array position added to CSharpTokenID.Ascending or
		/// CSharpTokenID.Abstract, so the order of the arrays in CreateKeywords decides every ID;
		/// "where", at index 14, gets Ascending + 14.
		/// </summary>
		private static readonly Dictionary<string, int> keywords = CreateKeywords();
		private static readonly Dictionary<string, int> directives = CreateDirectives();

		#endregion

		private static Dictionary<string, int> CreateKeywords()
		{
			// Contextual keywords such as "var" or "from" get keyword IDs wherever they appear,
			// because the lexer has no context to tell them from identifiers.
			string[] contextualKeywords = { "ascending", "async", "await", "by", "descending", "equals", "from", "group", "into", "join", "let", "on", "orderby", "select", "where", "var" };
			string[] reservedKeywords = {
				"abstract", "add", "as", "base", "bool", "break", "byte", "case", "catch", "char", "checked", "class", "const",
				"continue", "decimal", "default", "delegate", "do", "double", "else", "enum", "event", "explicit", "extern",
				"false", "finally", "fixed", "float", "for", "foreach", "get", "goto", "if", "implicit", "in", "int",
				"interface", "internal", "is", "lock", "long", "namespace", "new", "null", "object", "operator", "out",
				"override", "params", "partial", "private", "protected", "public", "readonly", "ref", "remove", "return",
				"sbyte", "sealed", "set", "short", "sizeof", "stackalloc", "static", "string", "struct", "switch", "this",
				"throw", "true", "try", "typeof", "uint", "ulong", "unchecked", "unsafe", "ushort", "using", "virtual",
				"void", "volatile", "while", "yield" };
			// The ordinal comparer makes lookups case-sensitive, so "If" stays an identifier;
			// Dictionary.Add throws on a duplicate word, which would make the type initializer
			// fail.
			Dictionary<string, int> map = new Dictionary<string, int>(StringComparer.Ordinal);
			for (int index = 0; index < contextualKeywords.Length; index++)
				map.Add(contextualKeywords[index], CSharpTokenID.Ascending + index);
			for (int index = 0; index < reservedKeywords.Length; index++)
				map.Add(reservedKeywords[index], CSharpTokenID.Abstract + index);
			return map;
		}

		private static Dictionary<string, int> CreateDirectives()
		{
			// Directive names are matched the same ordinal way, so "#Region" is not a known
			// directive.
			Dictionary<string, int> map = new Dictionary<string, int>(StringComparer.Ordinal);
			map.Add("if", CSharpTokenID.IfPreProcessorDirective);
			map.Add("else", CSharpTokenID.ElsePreProcessorDirective);
			map.Add("elif", CSharpTokenID.ElIfPreProcessorDirective);
			map.Add("endif", CSharpTokenID.EndIfPreProcessorDirective);
			map.Add("define", CSharpTokenID.DefinePreProcessorDirective);
			map.Add("undef", CSharpTokenID.UndefPreProcessorDirective);
			map.Add("warning", CSharpTokenID.WarningPreProcessorDirective);
			map.Add("error", CSharpTokenID.ErrorPreProcessorDirective);
			map.Add("line", CSharpTokenID.LinePreProcessorDirective);
			map.Add("region", CSharpTokenID.RegionPreProcessorDirective);
			map.Add("endregion", CSharpTokenID.EndRegionPreProcessorDirective);
			map.Add("pragma", CSharpTokenID.PragmaPreProcessorDirective);
			return map;
		}

		/// <summary>
		/// Returns the token ID of a keyword or contextual keyword, or <see cref="CSharpTokenID.Identifier"/>.
		/// </summary>
		/// <param name="word">The word.</param>
		/// <returns>The token ID.</returns>
		private static int GetWordTokenID(string word)
		{
			int id;
			return keywords.TryGetValue(word, out id) ? id : CSharpTokenID.Identifier;
		}

		/// <summary>
		/// Reads the next token from the reader. It reads only the token's characters.
		/// </summary>
		/// <param name="reader">The reader, positioned at the token's first character; it is left after the token.</param>
		/// <param name="stateID">On entry the state to read in; on return the state of the next token.</param>
		/// <returns>The token ID, or <see cref="CSharpTokenID.DocumentEnd"/> at the end of the text.</returns>
		public static int ReadToken(ITextBufferReader reader, ref int stateID)
		{
			// The end of text returns DocumentEnd without reading anything and leaves the state as
			// it was.
			if (reader.IsAtEnd)
				return CSharpTokenID.DocumentEnd;

			char ch = reader.Peek();
			// Line terminators are checked before the state, so they end a documentation comment
			// or pre-processor line in any state; "\r\n" is one token, and a lone "\r" or "\n" is
			// one too.
			if ((ch == '\r') || (ch == '\n'))
			{
				reader.Read();
				if ((ch == '\r') && (reader.Peek() == '\n'))
					reader.Read();
				stateID = DefaultStateID;
				return CSharpTokenID.LineTerminator;
			}
			// Whitespace is also read before the state is checked, so inside documentation
			// comments and directive lines it forms its own tokens and leaves the state unchanged.
			if (IsWhitespace(ch))
			{
				while (!reader.IsAtEnd && IsWhitespace(reader.Peek()))
					reader.Read();
				return CSharpTokenID.Whitespace;
			}

			if (stateID == DocumentationCommentStateID)
				return ReadDocumentationCommentToken(reader);
			// All remaining text up to the line end becomes one token; the state stays set, but
			// only the next line terminator can follow.
			if (stateID == PreProcessorDirectiveStateID)
			{
				ReadToLineEnd(reader);
				return CSharpTokenID.PreProcessorDirectiveText;
			}
			// '#' starts a directive only when nothing but whitespace stands before it on the
			// line; elsewhere it falls through to ReadOperator and comes out as Invalid.
			if ((ch == '#') && IsAtLineStart(reader))
				return ReadDirective(reader, ref stateID);
			// "@name" is a verbatim identifier, while "@" followed by a quote is left for the
			// switch below.
			if (IsIdentifierStart(ch) || ((ch == '@') && IsIdentifierStart(reader.Peek(1))))
				return ReadWord(reader);
			// ".5" is read as a number, but in "a.b" the dot is followed by a letter and becomes a
			// Dot token.
			if (IsDigit(ch) || ((ch == '.') && IsDigit(reader.Peek(1))))
				return ReadNumber(reader);

			switch (ch)
			{
				case '"':
					return ReadQuoted(reader, '"', CSharpTokenID.StringLiteral);
				case '@':
					if (reader.Peek(1) == '"')
						return ReadVerbatimString(reader);
					break;
				case '\'':
					return ReadQuoted(reader, '\'', CSharpTokenID.CharacterLiteral);
				case '/':
					if (reader.Peek(1) == '/')
					{
						// Exactly three slashes start a documentation comment; "////" is read as
						// an ordinary single-line comment.
						if ((reader.Peek(2) == '/') && (reader.Peek(3) != '/'))
						{
							Read(reader, 3);
							stateID = DocumentationCommentStateID;
							return CSharpTokenID.DocumentationCommentDelimiter;
						}
						ReadToLineEnd(reader);
						return CSharpTokenID.SingleLineComment;
					}
					if (reader.Peek(1) == '*')
						return ReadMultiLineComment(reader);
					break;
			}
			// Every character not handled above, including '/' that starts no comment and '@'
			// followed by no quote or identifier, ends up here.
			return ReadOperator(reader, ch);
		}

		#region Token Readers

		private static int ReadWord(ITextBufferReader reader)
		{
			bool verbatim = (reader.Peek() == '@');
			if (verbatim)
				reader.Read();
			// For "@class" the start offset lies after '@', but the verbatim branch returns
			// Identifier without a keyword lookup.
			int start = reader.Offset;
			while (!reader.IsAtEnd && IsIdentifierPart(reader.Peek()))
				reader.Read();
			if (verbatim)
				return CSharpTokenID.Identifier;
			return GetWordTokenID(reader.GetSubstring(start, reader.Offset - start));
		}

		private static int ReadNumber(ITextBufferReader reader)
		{
			// "0x" is read as a hexadecimal token even if no hex digit follows it.
			if ((reader.Peek() == '0') && ((reader.Peek(1) == 'x') || (reader.Peek(1) == 'X')))
			{
				Read(reader, 2);
				while (!reader.IsAtEnd && Uri.IsHexDigit(reader.Peek()))
					reader.Read();
				ReadIntegerSuffix(reader);
				return CSharpTokenID.HexadecimalIntegerLiteral;
			}

			bool isReal = false;
			ReadDigits(reader);
			// The dot joins the number only when a digit follows it, so "1.ToString()" gives 1,
			// Dot and an identifier.
			if ((reader.Peek() == '.') && IsDigit(reader.Peek(1)))
			{
				isReal = true;
				reader.Read();
				ReadDigits(reader);
			}
			char ch = reader.Peek();
			// An exponent needs a digit, or a sign and then a digit; in "1e" the number stops at 1
			// and "e" is read as an identifier. Read(reader, 2) takes 'e' and either the sign or
			// the first digit.
			if (((ch == 'e') || (ch == 'E')) && (IsDigit(reader.Peek(1)) || (((reader.Peek(1) == '+') || (reader.Peek(1) == '-')) && IsDigit(reader.Peek(2)))))
			{
				isReal = true;
				Read(reader, 2);
				ReadDigits(reader);
			}
			// A type suffix makes the literal real even without a point or exponent, so "5f" and
			// "5m" are RealLiteral.
			switch (reader.Peek())
			{
				case 'f':
				case 'F':
				case 'd':
				case 'D':
				case 'm':
				case 'M':
					reader.Read();
					return CSharpTokenID.RealLiteral;
			}
			if (isReal)
				return CSharpTokenID.RealLiteral;
			ReadIntegerSuffix(reader);
			return CSharpTokenID.DecimalIntegerLiteral;
		}

		private static void ReadDigits(ITextBufferReader reader)
		{
			while (!reader.IsAtEnd && IsDigit(reader.Peek()))
				reader.Read();
		}

		private static void ReadIntegerSuffix(ITextBufferReader reader)
		{
			// At most two letters from u, U, l and L are taken, in any order: "10UL" is read
			// whole.
			for (int count = 0; count < 2; count++)
			{
				char ch = reader.Peek();
				if ((ch != 'u') && (ch != 'U') && (ch != 'l') && (ch != 'L'))
					break;
				reader.Read();
			}
		}

		/// <summary>
		/// Reads a string or character literal up to its closing quote or the end of the line.
		/// </summary>
		private static int ReadQuoted(ITextBufferReader reader, char quote, int tokenID)
		{
			// The opening quote is skipped; a line end is not consumed, so it becomes its own
			// LineTerminator token and the literal stays on one line.
			reader.Read();
			while (!reader.IsAtEnd)
			{
				char ch = reader.Peek();
				if ((ch == '\r') || (ch == '\n'))
					break;
				reader.Read();
				if (ch == quote)
					break;
				// A backslash also consumes the next character, so in "a\"b" the escaped quote
				// does not close the string; a backslash at the line end consumes nothing more.
				if ((ch == '\\') && !reader.IsAtEnd && (reader.Peek() != '\r') && (reader.Peek() != '\n'))
					reader.Read();
			}
			return tokenID;
		}

		private static int ReadVerbatimString(ITextBufferReader reader)
		{
			// '@' and the opening quote are skipped; a doubled quote stays inside, and the literal
			// can span lines or run to the end of text.
			Read(reader, 2);
			while (!reader.IsAtEnd)
			{
				char ch = reader.Read();
				if (ch == '"')
				{
					if (reader.Peek() != '"')
						break;
					reader.Read();
				}
			}
			return CSharpTokenID.VerbatimStringLiteral;
		}

		private static int ReadMultiLineComment(ITextBufferReader reader)
		{
			Read(reader, 2);
			while (!reader.IsAtEnd)
			{
				if ((reader.Peek() == '*') && (reader.Peek(1) == '/'))
				{
					Read(reader, 2);
					break;
				}
				reader.Read();
			}
			return CSharpTokenID.MultiLineComment;
		}

		/// <summary>
		/// Reads a tag ("&lt;...&gt;") or the text up to the next tag in a documentation comment line.
		/// </summary>
		private static int ReadDocumentationCommentToken(ITextBufferReader reader)
		{
			// A tag runs from '<' through the first '>', or to the line end if no '>' follows.
			if (reader.Peek() == '<')
			{
				while (!reader.IsAtEnd && !IsLineEnd(reader.Peek()))
				{
					if (reader.Read() == '>')
						break;
				}
				return CSharpTokenID.DocumentationCommentTag;
			}
			// Text stops at '<', whitespace or a line end, so each word is its own token;
			// ReadToken has already handled whitespace and line ends, so at least one character is
			// read.
			while (!reader.IsAtEnd && !IsLineEnd(reader.Peek()) && (reader.Peek() != '<') && !IsWhitespace(reader.Peek()))
				reader.Read();
			return CSharpTokenID.DocumentationCommentText;
		}

		/// <summary>
		/// Reads '#' and the directive name; the rest of the line becomes a directive text token.
		/// </summary>
		private static int ReadDirective(ITextBufferReader reader, ref int stateID)
		{
			reader.Read();
			// Whitespace is allowed between '#' and the name, as in "#  region"; the name is read
			// as letters only.
			while (!reader.IsAtEnd && IsWhitespace(reader.Peek()))
				reader.Read();
			int start = reader.Offset;
			while (!reader.IsAtEnd && char.IsLetter(reader.Peek()))
				reader.Read();
			int id;
			// An unknown or empty name, as in "#1", makes the whole line one text token and keeps
			// the default state; a known name switches to the pre-processor state for the rest of
			// the line.
			if (!directives.TryGetValue(reader.GetSubstring(start, reader.Offset - start), out id))
			{
				ReadToLineEnd(reader);
				return CSharpTokenID.PreProcessorDirectiveText;
			}
			stateID = PreProcessorDirectiveStateID;
			return id;
		}

		private static int ReadOperator(ITextBufferReader reader, char ch)
		{
			// Peek(1) is the character after ch; the ternaries pick the ID, and
			// IsTwoCharacterOperator decides afterwards how many characters to consume.
			char next = reader.Peek(1);
			int id;
			int length = 1;
			switch (ch)
			{
				case '{': id = CSharpTokenID.OpenCurlyBrace; break;
				case '}': id = CSharpTokenID.CloseCurlyBrace; break;
				case '[': id = CSharpTokenID.OpenSquareBrace; break;
				case ']': id = CSharpTokenID.CloseSquareBrace; break;
				case '(': id = CSharpTokenID.OpenParenthesis; break;
				case ')': id = CSharpTokenID.CloseParenthesis; break;
				case '.': id = CSharpTokenID.Dot; break;
				case ',': id = CSharpTokenID.Comma; break;
				case ';': id = CSharpTokenID.SemiColon; break;
				case '~': id = CSharpTokenID.OnesComplement; break;
				case ':':
					id = (next == ':') ? CSharpTokenID.NamespaceAliasQualifier : CSharpTokenID.Colon;
					break;
				case '?':
					id = (next == '?') ? CSharpTokenID.NullCoalescing : CSharpTokenID.QuestionMark;
					break;
				case '+':
					id = (next == '+') ? CSharpTokenID.Increment : (next == '=') ? CSharpTokenID.AdditionAssignment : CSharpTokenID.Addition;
					break;
				case '-':
					id = (next == '-') ? CSharpTokenID.Decrement : (next == '=') ? CSharpTokenID.SubtractionAssignment : (next == '>') ? CSharpTokenID.PointerDereference : CSharpTokenID.Subtraction;
					break;
				case '*':
					id = (next == '=') ? CSharpTokenID.MultiplicationAssignment : CSharpTokenID.Multiplication;
					break;
				case '/':
					id = (next == '=') ? CSharpTokenID.DivisionAssignment : CSharpTokenID.Division;
					break;
				case '%':
					id = (next == '=') ? CSharpTokenID.ModulusAssignment : CSharpTokenID.Modulus;
					break;
				case '&':
					id = (next == '&') ? CSharpTokenID.ConditionalAnd : (next == '=') ? CSharpTokenID.BitwiseAndAssignment : CSharpTokenID.BitwiseAnd;
					break;
				case '|':
					id = (next == '|') ? CSharpTokenID.ConditionalOr : (next == '=') ? CSharpTokenID.BitwiseOrAssignment : CSharpTokenID.BitwiseOr;
					break;
				case '^':
					id = (next == '=') ? CSharpTokenID.ExclusiveOrAssignment : CSharpTokenID.ExclusiveOr;
					break;
				case '!':
					id = (next == '=') ? CSharpTokenID.Inequality : CSharpTokenID.Negation;
					break;
				case '=':
					id = (next == '=') ? CSharpTokenID.Equality : (next == '>') ? CSharpTokenID.Lambda : CSharpTokenID.Assignment;
					break;
				case '<':
					if (next == '<')
					{
						if (reader.Peek(2) == '=')
						{
							// "<<=" is the only three-character operator, so it is read here and
							// returns at once.
							Read(reader, 3);
							return CSharpTokenID.LeftShiftAssignment;
						}
						id = CSharpTokenID.LeftShift;
					}
					else
						id = (next == '=') ? CSharpTokenID.LessThanOrEqual : CSharpTokenID.LessThan;
					break;
				case '>':
					// ">>" and ">>=" are read as ">" followed by ">" or ">="
					id = (next == '=') ? CSharpTokenID.GreaterThanOrEqual : CSharpTokenID.GreaterThan;
					break;
				default:
					// Any character not matched above becomes Invalid and still consumes one
					// character, so lexing always moves forward.
					id = CSharpTokenID.Invalid;
					break;
			}
			if (IsTwoCharacterOperator(id))
				length = 2;
			Read(reader, length);
			return id;
		}

		/// <summary>
		/// Every ID listed here must be one that ReadOperator gives only to two-character text,
		/// because this list alone sets the consumed length.
		/// </summary>
		private static bool IsTwoCharacterOperator(int id)
		{
			switch (id)
			{
				case CSharpTokenID.NamespaceAliasQualifier:
				case CSharpTokenID.Increment:
				case CSharpTokenID.Decrement:
				case CSharpTokenID.ConditionalAnd:
				case CSharpTokenID.ConditionalOr:
				case CSharpTokenID.LeftShift:
				case CSharpTokenID.Equality:
				case CSharpTokenID.Inequality:
				case CSharpTokenID.LessThanOrEqual:
				case CSharpTokenID.GreaterThanOrEqual:
				case CSharpTokenID.AdditionAssignment:
				case CSharpTokenID.SubtractionAssignment:
				case CSharpTokenID.MultiplicationAssignment:
				case CSharpTokenID.DivisionAssignment:
				case CSharpTokenID.ModulusAssignment:
				case CSharpTokenID.BitwiseAndAssignment:
				case CSharpTokenID.BitwiseOrAssignment:
				case CSharpTokenID.ExclusiveOrAssignment:
				case CSharpTokenID.PointerDereference:
				case CSharpTokenID.NullCoalescing:
				case CSharpTokenID.Lambda:
					return true;
			}
			return false;
		}

		#endregion

		#region Character Helpers

		private static void Read(ITextBufferReader reader, int count)
		{
			// Stops at the end of text instead of reading past it, so callers can ask for more
			// characters than remain.
			for (int index = 0; (index < count) && !reader.IsAtEnd; index++)
				reader.Read();
		}

		private static void ReadToLineEnd(ITextBufferReader reader)
		{
			// The line terminator is left unread, so the next call returns it as LineTerminator
			// and resets the state.
			while (!reader.IsAtEnd && !IsLineEnd(reader.Peek()))
				reader.Read();
		}

		/// <summary>
		/// Returns whether only whitespace stands between the line start and the reader's offset.
		/// </summary>
		private static bool IsAtLineStart(ITextBufferReader reader)
		{
			// Scans backwards one character at a time; reaching offset 0 means the start of the
			// text, which counts as a line start.
			for (int offset = reader.Offset - 1; offset >= 0; offset--)
			{
				char ch = reader.GetSubstring(offset, 1)[0];
				if (IsLineEnd(ch))
					return true;
				if (!IsWhitespace(ch))
					return false;
			}
			return true;
		}

		private static bool IsLineEnd(char ch)
		{
			return (ch == '\r') || (ch == '\n');
		}

		private static bool IsWhitespace(char ch)
		{
			// Covers space, tab, form feed and vertical tab, plus any non-ASCII character that
			// char.IsWhiteSpace accepts apart from '\r' and '\n'.
			return (ch == ' ') || (ch == '\t') || (ch == '\f') || (ch == '\v') || ((ch > 127) && char.IsWhiteSpace(ch) && !IsLineEnd(ch));
		}

		private static bool IsDigit(char ch)
		{
			// Only ASCII digits count, unlike char.IsDigit.
			return (ch >= '0') && (ch <= '9');
		}

		private static bool IsIdentifierStart(char ch)
		{
			// Any Unicode letter or '_' may start an identifier; digits may follow only through
			// IsIdentifierPart.
			return (ch == '_') || char.IsLetter(ch);
		}

		private static bool IsIdentifierPart(char ch)
		{
			return (ch == '_') || char.IsLetterOrDigit(ch);
		}

		#endregion
	}
}
