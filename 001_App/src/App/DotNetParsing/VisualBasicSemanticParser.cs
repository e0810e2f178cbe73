/*
 * Helper members of a recursive-descent semantic parser for Visual Basic that builds declarations
 * into a CompilationUnit. Most predicates test only the next one or two tokens through
 * LookAheadToken and GetLookAheadToken. The array-initializer and If-operator checks scan further
 * inside a StartPeek/StopPeek pair, so the parser's position does not move. Recovery helpers
 * consume tokens up to a statement separator or an End token. PushNode attaches a declaration to
 * the owner on top of scopeStack and makes it the new owner, so each PushNode must be paired with
 * a PopNode.
 */
using System;
using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;

namespace App.DotNetParsing
{
	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
	{
		#region Member Variables

		private const bool EnabledFlag = true;
		private const bool DisabledFlag = false;
		/// <summary>
		/// Holds ParseFrame entries; the top frame's Node is the owner that AddNodeToTree attaches
		/// new nodes to, so the stack must exist before any node is added.
		/// </summary>
		private Stack scopeStack;
		private CompilationUnit compilationUnit;
		/// <summary>
		/// Changes by one for each End or While token consumed in AdvanceToNext; consuming While
		/// and then End leaves it where it started.
		/// </summary>
		private int nestingDepth;
		private static bool[,] expectationTable;
		private StringBuilder textBuffer = new StringBuilder();

		#endregion

		#region Constructor

		public VisualBasicSemanticParser(IRecursiveDescentLexicalParser parser) : base(parser)
		{
		}

		#endregion

		#region SkipTrivia

		/// <summary>
		/// Consumes consecutive line terminators so the next token starts real content, stopping at
		/// the document end.
		/// </summary>
		private void SkipTrivia()
		{
			while (!IsAtEnd && TokenIs(LookAheadToken, VBTokenID.LineTerminator))
				AdvanceToNext();
		}

		#endregion

		#region AdvanceToNext

		protected override IToken AdvanceToNext()
		{
			IToken result = base.AdvanceToNext();

			// Track the nesting depth unless this is a language transition
			if (!TokenIsLanguageChange(result))
			{
				// Tokens that switch to another language are left out of the nesting count.
				switch (result.ID)
				{
					case VBTokenID.End:
						this.nestingDepth--;
						break;
					case VBTokenID.While:
						this.nestingDepth++;
						break;
				}
			}

			return result;
		}

		#endregion

		#region SkipToEndOfBlock

		/// <summary>
		/// Recovery: skips tokens until the next End of any kind, then returns true and consumes
		/// the pair only if it is 'End' plus blockToken. For blockToken While and input 'x = 1 End
		/// While', it skips 'x = 1', consumes 'End While' and returns true. If 'End If' comes
		/// first, it reports the error and returns false, leaving 'End If' unconsumed for an outer
		/// block.
		/// </summary>
		private bool SkipToEndOfBlock(int blockToken)
		{
			while (!IsAtEnd)
			{
				if (IsEndOfBlockAhead(blockToken) || TokenIs(LookAheadToken, VBTokenID.End))
					break;
				else
					AdvanceToNext();
			}

			// Another block's End (or the document end) stands where this block's End was expected
			if (!IsEndOfBlockAhead(blockToken))
			{
				ReportSyntaxError(LookAheadToken.TextRange, "'End " + QuaneniaSoftware.SyntaxEditor.Addons.VB.VBTokenID.GetTokenKey(blockToken) + "' expected.");
				return false;
			}

			// Consumes the End token and then the block keyword after it; the End token also
			// lowers nestingDepth.
			AdvanceToNext();
			AdvanceToNext();
			return true;
		}

		#endregion

		#region SkipStatementEnd

		private void SkipStatementEnd()
		{
			SkipStatementEndOptional(true);
		}

		/// <summary>
		/// Skips the rest of a statement up to a line terminator or colon. With advance true, it
		/// consumes the separator and any blank lines after it; with false, it stops in front of
		/// the separator. At document end it returns without reporting anything.
		/// </summary>
		private void SkipStatementEndOptional(bool advance)
		{
			while (!IsAtEnd)
			{
				if (TokenIs(LookAheadToken, VBTokenID.LineTerminator) || TokenIs(LookAheadToken, VBTokenID.Colon))
				{
					if (advance)
					{
						AdvanceToNext();
						SkipTrivia();
					}
					return;
				}
				else
					AdvanceToNext();
			}
		}

		#endregion

		#region IsTokenPairAhead

		/// <summary>
		/// True when the next token is first and the one after it is second; GetLookAheadToken(2)
		/// is the token after LookAheadToken.
		/// </summary>
		private bool IsTokenPairAhead(int first, int second)
		{
			if (TokenIs(LookAheadToken, first))
			{
				return TokenIs(GetLookAheadToken(2), second);
			}

			return false;
		}

		#endregion

		#region IsTokenAfterIdentifier

		/// <summary>
		/// Same two-token test as IsTokenPairAhead, but the first token may be any identifier,
		/// contextual keywords included.
		/// </summary>
		private bool IsTokenAfterIdentifier(int second)
		{
			if (IsIdentifierToken(LookAheadToken))
			{
				return TokenIs(GetLookAheadToken(2), second);
			}

			return false;
		}

		#endregion

		#region AddNodeToTree

		/// <summary>
		/// Type declarations go into compilationUnit.Types before placement is checked, so a type
		/// that then hits NotSupportedException is already registered there. With no owner, or a
		/// namespace as owner, only namespaces and types are accepted. Under a type, only
		/// TypeMemberDeclaration nodes are accepted. Every other combination throws.
		/// </summary>
		private void AddNodeToTree(AstNode newNode)
		{
			int nodeStackCount = scopeStack.Count;
			AstNode owner = (nodeStackCount > 0 ? ((ParseFrame)scopeStack.Peek()).Node : null);

			// Type declarations are always registered with the compilation unit
			if (newNode is TypeDeclaration)
				compilationUnit.Types.Add(newNode);

			if (owner == null)
			{
				if ((newNode is NamespaceDeclaration) || (newNode is TypeDeclaration))
				{
					compilationUnit.NamespaceMembers.Add(newNode);
					return;
				}
			}
			else
			{
				NamespaceDeclaration namespaceDeclaration = owner as NamespaceDeclaration;
				if (namespaceDeclaration != null)
				{
					if ((newNode is NamespaceDeclaration) || (newNode is TypeDeclaration))
					{
						// Add to the namespace members collection
						((NamespaceDeclaration)owner).NamespaceMembers.Add(newNode);
						return;
					}
				}
				else
				{
					TypeDeclaration typeDeclaration = owner as TypeDeclaration;
					if ((typeDeclaration != null) && (newNode is TypeMemberDeclaration))
					{
						((TypeDeclaration)owner).Members.Add((TypeMemberDeclaration)newNode);
						return;
					}
				}
			}

			throw new NotSupportedException();
		}

		#endregion

		#region PushNode

		/// <summary>
		/// The node is attached before its frame is pushed, so its owner is the enclosing frame
		/// rather than itself; if attaching throws, nothing is pushed.
		/// </summary>
		private void PushNode(int endIdentifier, AstNode newNode)
		{
			ParseFrame stackNode = new ParseFrame(endIdentifier, newNode);
			AddNodeToTree(newNode);
			scopeStack.Push(stackNode);
		}

		#endregion

		#region PopNode

		/// <summary>
		/// Must match an earlier PushNode; Stack.Pop on an empty stack throws
		/// InvalidOperationException.
		/// </summary>
		private void PopNode()
		{
			scopeStack.Pop();
		}

		#endregion

		#region Properties

		public CompilationUnit CompilationUnit
		{
			get { return compilationUnit; }
		}

		#endregion

		#region ExpressionToTypeReference

		private TypeReference ExpressionToTypeReference(Expression tokenStartExpression, bool suppressError)
		{
			if (tokenStartExpression == null)
			{
				ReportSyntaxError(Token.TextRange, DotNetResources.ExpressionMissingType);
				return null;
			}

			// A Null literal gives null here, so unless suppressError is set it is reported as an
			// expression that cannot serve as a type.
			TypeReference typeReference = GetTypeFromExpression(tokenStartExpression);
			if (typeReference != null)
				typeReference = typeReference.Clone();

			// An expression that cannot evaluate to a type is being used as a type
			if ((!suppressError) && (typeReference == null))
				ReportSyntaxError(Token.TextRange, StringDecoder.ep("\u001Cżȵ̯еԴٷܢࠬतਸ਼୲సണ\u0E6F༠ဢᄸቫጺᐬᔺᘪᜯᠱᤰᨦᬦᱡᴡṌ\u1F1E⁉⅔≞⌚\u2450╖♞❂⡜⥕⩟⭛ⱋⵕ⹝⼎かㅃ㉙㌊㑈㕆㘇㝏㡈㥔㩏㭋㱂㵉㹫㽲䁤䄼䉯䍣䑩䕽䙳䜶䡣䥵䩡䭻䱰䵲乣佫倭全剮卩呥啩噵坧塱奭婬孬尯"));

			return typeReference;
		}

		#endregion

		#region GetTypeFromExpression

		/// <summary>
		/// Literals map to a fixed type name by literal kind, and casts, default values and object
		/// creation return the type they carry. Parentheses are unwrapped recursively: ((5))
		/// recurses twice and yields Integer. A Null literal yields null, and unrecognised
		/// expressions yield Unknown.
		/// </summary>
		private TypeReference GetTypeFromExpression(Expression testExpression)
		{
			// Determine the expression type
			if (testExpression is LiteralExpression)
			{
				LiteralExpression literalExpression = (LiteralExpression)testExpression;
				switch (literalExpression.LiteralType)
				{
					case LiteralType.True:
					case LiteralType.False:
						return new TypeReference(DotNetResources.Boolean, testExpression.TextRange);
					case LiteralType.DecimalInteger:
					case LiteralType.HexadecimalInteger:
					case LiteralType.OctalInteger:
						return new TypeReference(DotNetResources.Integer, testExpression.TextRange);
					case LiteralType.Real:
						return new TypeReference(DotNetResources.Real, testExpression.TextRange);
					case LiteralType.Character:
						return new TypeReference(DotNetResources.Character, testExpression.TextRange);
					case LiteralType.String:
					case LiteralType.VerbatimString:
						return new TypeReference(DotNetResources.String, testExpression.TextRange);
					case LiteralType.Date:
						return new TypeReference(DotNetResources.DateTime, testExpression.TextRange);
					case LiteralType.Null:
						return null;
					case LiteralType.Xml:
					default:
						return new TypeReference(DotNetResources.Unknown, testExpression.TextRange);
				}
			}

			if (testExpression is CastExpression)
				return ((CastExpression)testExpression).ReturnType;

			if (testExpression is DefaultValueExpression)
				return ((DefaultValueExpression)testExpression).ReturnType;

			if (testExpression is ObjectCreationExpression)
				return ((ObjectCreationExpression)testExpression).ObjectType;

			if (testExpression is ParenthesizedExpression)
				return GetTypeFromExpression(((ParenthesizedExpression)testExpression).Expression);

			if (testExpression is SizeOfExpression)
				return new TypeReference("System.Int32", testExpression.TextRange);

			if (testExpression is TryCastExpression)
				return ((TryCastExpression)testExpression).ReturnType;

			if (testExpression is TypeOfExpression)
				return new TypeReference(DotNetResources.Type, testExpression.TextRange);

			if (testExpression is TypeReferenceExpression)
				return ((TypeReferenceExpression)testExpression).TypeReference;

			return new TypeReference(DotNetResources.Unknown, testExpression.TextRange);
		}

		#endregion

		#region IsArrayBoundsWithInitializerAhead

		/// <summary>
		/// Looks ahead from '(' for the matching ')' and reports whether '{' follows it, as in '(2)
		/// {1, 2, 3}'. A line terminator or a language change inside the parentheses gives false,
		/// and so does '(2)' followed by a new line.
		/// </summary>
		private bool IsArrayBoundsWithInitializerAhead()
		{
			if (!TokenIs(LookAheadToken, VBTokenID.OpenParenthesis))
				return false;

			int braceDepth = 0;
			int parenDepth = 1;
			StartPeek();
			try
			{
				// parenDepth already counts the opening parenthesis at LookAheadToken; this Peek
				// moves the scan past it.
				Peek();

				while (!IsAtEnd)
				{
					if (TokenIsLanguageChange(PeekToken))
						return false;

					switch (PeekToken.ID)
					{
						case VBTokenID.LineTerminator:
							return false;
						case VBTokenID.OpenCurlyBrace:
							braceDepth++;
							break;
						case VBTokenID.CloseCurlyBrace:
							braceDepth--;
							break;
						case VBTokenID.OpenParenthesis:
							parenDepth++;
							break;
						case VBTokenID.CloseParenthesis:
							// When the depth drops to 0, this ')' closes the opening parenthesis;
							// nested pairs such as '(f(1))' raise and lower the depth first.
							int depth = parenDepth - 1;
							parenDepth = depth;
							if (depth < 1)
							{
								// Advance over the right parenthesis
								Peek();
								return TokenIs(PeekToken, VBTokenID.OpenCurlyBrace);
							}
							break;
						default:
							break;
					}

					Peek();
				}

				return false;
			}
			finally
			{
				StopPeek();
			}
		}

		#endregion

		#region IsArrayTypeModifierAhead

		/// <summary>
		/// True for '()' or '(,' , a rank with no bounds; '(,)' gives true and '(3)' gives false.
		/// </summary>
		private bool IsArrayTypeModifierAhead()
		{
			if (!TokenIs(LookAheadToken, VBTokenID.OpenParenthesis))
				return false;

			if (TokenIs(GetLookAheadToken(2), VBTokenID.CloseParenthesis))
				return true;

			return TokenIs(GetLookAheadToken(2), VBTokenID.Comma);
		}

		#endregion

		#region IsStatementListEndAhead

		/// <summary>
		/// True when the next token starts a clause that closes the current statement list. End
		/// counts unless it stands alone before a line terminator or colon, because
		/// IsEndStatementAhead treats that form as its own statement.
		/// </summary>
		private bool IsStatementListEndAhead()
		{
			switch (LookAheadToken.ID)
			{
				case VBTokenID.Case:
				case VBTokenID.Catch:
				case VBTokenID.Else:
				case VBTokenID.ElseIf:
				case VBTokenID.Finally:
				case VBTokenID.Loop:
				case VBTokenID.Next:
					return TokenIs(LookAheadToken, LookAheadToken.ID);
				case VBTokenID.End:
					return TokenIs(LookAheadToken, LookAheadToken.ID) && !IsEndStatementAhead();
				default:
					return false;
			}
		}

		#endregion

		#region IsIfOperatorAhead

		/// <summary>
		/// Tells the If(...) operator apart from an If statement: true only if a comma appears at
		/// the first parenthesis level before the closing ')'. 'If(a, b)' gives true; 'If (a) Then'
		/// gives false once its ')' is reached.
		/// </summary>
		private bool IsIfOperatorAhead()
		{
			if (!IsTokenPairAhead(VBTokenID.If, VBTokenID.OpenParenthesis))
				return false;

			int braceDepth = 0;
			int parenDepth = 1;
			StartPeek();
			try
			{
				Peek();
				// The first Peek moves past If and the second past '(', which parenDepth already
				// counts.
				Peek();

				while (!IsAtEnd)
				{
					if (TokenIsLanguageChange(PeekToken))
						return false;

					switch (PeekToken.ID)
					{
						case VBTokenID.LineTerminator:
							return false;
						case VBTokenID.OpenCurlyBrace:
							braceDepth++;
							break;
						case VBTokenID.CloseCurlyBrace:
							braceDepth--;
							break;
						case VBTokenID.OpenParenthesis:
							parenDepth++;
							break;
						case VBTokenID.CloseParenthesis:
							int depth = parenDepth - 1;
							parenDepth = depth;
							if (depth < 1)
								return false;
							break;
						case VBTokenID.Comma:
							if (parenDepth == 1)
								return true;
							break;
						case VBTokenID.OpenSquareBrace:
						case VBTokenID.CloseSquareBrace:
							break;
						default:
							break;
					}

					Peek();
				}

				return false;
			}
			finally
			{
				StopPeek();
			}
		}

		#endregion

		#region IsContextualKeyword

		/// <summary>
		/// Both range bounds are exclusive, so the start and end marker IDs themselves never match.
		/// </summary>
		private bool IsContextualKeyword(IToken token)
		{
			return ((token.ID > VBTokenID.ContextualKeywordStart) && (token.ID < VBTokenID.ContextualKeywordEnd) && TokenIs(token, token.ID));
		}

		#endregion

		#region IsMemberAccessAhead

		/// <summary>
		/// True for '.' followed by an identifier or keyword; an XML literal or XML name after the
		/// dot counts only when allowXmlName is set.
		/// </summary>
		private bool IsMemberAccessAhead(bool allowXmlName)
		{
			if (!TokenIs(LookAheadToken, VBTokenID.FullStop))
				return false;

			IToken nextToken = GetLookAheadToken(2);
			if (IsIdentifierToken(nextToken) || IsKeywordToken(nextToken))
				return true;

			if (!allowXmlName)
				return false;

			if (TokenIs(nextToken, VBTokenID.XmlLiteral))
				return true;

			return TokenIs(nextToken, VBTokenID.XmlName);
		}

		#endregion

		#region IsEndOfBlockAhead

		/// <summary>
		/// True only for 'End' followed directly by blockToken.
		/// </summary>
		private bool IsEndOfBlockAhead(int blockToken)
		{
			if (TokenIs(LookAheadToken, VBTokenID.End))
			{
				return TokenIs(GetLookAheadToken(2), blockToken);
			}

			return false;
		}

		#endregion

		#region IsEndStatementAhead

		/// <summary>
		/// A bare End followed by a line terminator or colon, as opposed to 'End If' and the like.
		/// </summary>
		private bool IsEndStatementAhead()
		{
			if (!TokenIs(LookAheadToken, VBTokenID.End))
				return false;

			if (TokenIs(GetLookAheadToken(2), VBTokenID.LineTerminator))
				return true;

			return TokenIs(GetLookAheadToken(2), VBTokenID.Colon);
		}

		#endregion

		#region IsIdentifierToken

		/// <summary>
		/// Contextual keywords are accepted wherever an identifier is.
		/// </summary>
		private bool IsIdentifierToken(IToken token)
		{
			if (TokenIs(token, VBTokenID.Identifier))
				return true;

			return IsContextualKeyword(token);
		}

		#endregion

		#region IsKeywordAhead

		private bool IsKeywordAhead()
		{
			return IsKeywordToken(LookAheadToken);
		}

		/// <summary>
		/// Same exclusive-range test as IsContextualKeyword, applied to the keyword range.
		/// </summary>
		private bool IsKeywordToken(IToken token)
		{
			return ((token.ID > VBTokenID.KeywordStart) && (token.ID < VBTokenID.KeywordEnd) && TokenIs(token, token.ID));
		}

		#endregion

		#region IsAdjacentToken

		/// <summary>
		/// True when nothing separates the current token from the next one: a token ending at
		/// offset 10 followed by one starting at 10 is adjacent, while one starting at 11 is not.
		/// </summary>
		private bool IsAdjacentToken()
		{
			return (Token.EndOffset == LookAheadToken.StartOffset);
		}

		#endregion
	}
}
