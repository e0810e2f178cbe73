/*
 * Supports a recursive-descent C# parser in four ways: it keeps a nesting counter as tokens are
 * consumed, attaches AST nodes to the innermost open scope, infers type references from
 * expressions, and answers lookahead questions that choose a grammar branch. The AdvanceToNext
 * override updates tokenIndex on each consumed token, and SkipBalancedBlock reads that counter to
 * decide where to stop. AddToCurrentScope uses the top of nodeStack as the parent, so a node must
 * be added before PushScope makes it the parent of later nodes, and each PushScope needs a
 * matching PopScope. None of the Is... predicates call AdvanceToNext; the two that scan further
 * work between StartPeek and StopPeek.
 */
using System;
using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
	{
		private const bool Enabled = true;
		private const bool Disabled = false;
		/// <summary>
		/// Stack of open AstNode scopes; AddToCurrentScope treats its top as the parent, and an
		/// empty stack means the compilation unit itself.
		/// </summary>
		private Stack nodeStack;
		/// <summary>
		/// Root node that receives top-level namespaces and types, and also every TypeDeclaration
		/// at any depth through its Types list.
		/// </summary>
		private CompilationUnit compilationUnit;
		/// <summary>
		/// Nesting counter, raised by a consumed 122 token and lowered by a consumed 123 token;
		/// SkipBalancedBlock compares it against a depth.
		/// </summary>
		private int tokenIndex;
		private StringBuilder nameBuilder = new StringBuilder();

		public CSharpSemanticParser(IRecursiveDescentLexicalParser lexicalParser) : base(lexicalParser)
		{
		}

		protected override IToken AdvanceToNext()
		{
			IToken token = base.AdvanceToNext();

			// Tokens for which TokenIsLanguageChange is true never move the counter, so only this
			// language's 122 and 123 IDs count.
			if (!base.TokenIsLanguageChange(token))
			{
				switch (token.ID)
				{
					case 122:
					{
						tokenIndex++;
						break;
					}

					case 123:
					{
						tokenIndex--;
						break;
					}
				}
			}

			return token;
		}

		/// <summary>
		/// Skips tokens until a 123 token is next while the counter is at most depth + 1. For
		/// example, with depth 0 and the counter at 2, a 123 fails 2 &lt;= 1, so it is consumed and
		/// the counter drops to 1; the next 123 passes 1 &lt;= 1 and ends the loop.
		/// </summary>
		private void SkipBalancedBlock(int depth, bool consumeClosingBrace)
		{
			while (!base.IsAtEnd)
			{
				base.AdvanceToNext(122, 123);

				if (base.TokenIs(base.LookAheadToken, 123) && tokenIndex <= depth + 1)
				{
					break;
				}

				// Consuming through this class's override rather than the base keeps the counter
				// in step with each token the loop passes.
				AdvanceToNext();
			}

			// The check also covers a loop that ended at the end of input, where no 123 token may
			// follow; consuming it lowers the counter once more.
			if (consumeClosingBrace)
			{
				if (base.TokenIs(base.LookAheadToken, 123))
				{
					AdvanceToNext();
				}
			}
		}

		private bool MatchesTwoTokens(int firstTokenId, int secondTokenId)
		{
			if (!base.TokenIs(base.LookAheadToken, firstTokenId))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), secondTokenId);
		}

		/// <summary>
		/// Only one token is accepted as the name, so a dotted or generic name followed by tokenId
		/// returns false.
		/// </summary>
		private bool IsTypeThenToken(int tokenId)
		{
			if (!IsIdentifierLike(base.LookAheadToken))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), tokenId);
		}

		private void AddToCurrentScope(AstNode node)
		{
			// Types are recorded here before placement is checked, so a type is listed in Types
			// even when a NotSupportedException follows.
			if (node is TypeDeclaration)
			{
				compilationUnit.Types.Add(node);
			}

			if (nodeStack.Count == 0)
			{
				if (node is NamespaceDeclaration || node is TypeDeclaration)
				{
					compilationUnit.NamespaceMembers.Add(node);
					return;
				}

				throw new NotSupportedException();
			}

			AstNode parent = (AstNode)nodeStack.Peek();

			NamespaceDeclaration namespaceDeclaration = parent as NamespaceDeclaration;
			if (namespaceDeclaration != null)
			{
				if (node is NamespaceDeclaration || node is TypeDeclaration)
				{
					namespaceDeclaration.NamespaceMembers.Add(node);
					return;
				}

				throw new NotSupportedException();
			}

			// Under a type only TypeMemberDeclaration nodes are accepted; any other parent kind,
			// or any other node kind, ends in the final throw.
			TypeDeclaration typeDeclaration = parent as TypeDeclaration;
			if (typeDeclaration != null)
			{
				if (node is TypeMemberDeclaration)
				{
					typeDeclaration.Members.Add(node);
					return;
				}
			}

			throw new NotSupportedException();
		}

		private void PushScope(AstNode node)
		{
			nodeStack.Push(node);
		}

		/// <summary>
		/// Must pair with an earlier PushScope; Stack.Pop on an empty stack throws
		/// InvalidOperationException.
		/// </summary>
		private void PopScope()
		{
			nodeStack.Pop();
		}

		public CompilationUnit CompilationUnit
		{
			get
			{
				return compilationUnit;
			}
		}

		/// <summary>
		/// A null expression is reported at the current token and yields null. Otherwise the
		/// inferred reference is cloned when non-null, and when allowNull is false a null result is
		/// also reported, though null is still returned.
		/// </summary>
		private TypeReference GetTypeReferenceOrReport(Expression expression, bool allowNull)
		{
			if (expression == null)
			{
				this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
				return null;
			}

			TypeReference typeReference = GetTypeReference(expression);

			if (typeReference != null)
			{
				typeReference = typeReference.Clone();
			}

			if (!allowNull && typeReference == null)
			{
				this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep("\u001Cżȵ̯еԴٷܢࠬतਸ਼୲సണ\u0E6F༠ဢᄸቫጺᐬᔺᘪᜯᠱᤰᨦᬦᱡᴡṌ\u1F1E⁉⅔≞⌚\u2450╖♞❂⡜⥕⩟⭛ⱋⵕ⹝⼎かㅃ㉙㌊㑈㕆㘇㝏㡈㥔㩏㭋㱂㵉㹫㽲䁤䄼䉯䍣䑩䕽䙳䜶䡣䥵䩡䭻䱰䵲乣佫倭全剮卩呥啩噵坧塱奭婬孬尯"));
			}

			return typeReference;
		}

		/// <summary>
		/// Literals, sizeof, typeof and any unlisted expression get a new TypeReference spanning
		/// the expression. Cast, default, object creation, try-cast and type-reference expressions
		/// return the reference they already hold, which may itself be null. Parentheses recurse,
		/// so ((null)) unwraps twice and reaches the null literal.
		/// </summary>
		private TypeReference GetTypeReference(Expression expression)
		{
			LiteralExpression literalExpression = expression as LiteralExpression;

			if (literalExpression != null)
			{
				switch (literalExpression.LiteralType)
				{
					case LiteralType.True:
					case LiteralType.False:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					case LiteralType.DecimalInteger:
					case LiteralType.HexadecimalInteger:
					case LiteralType.OctalInteger:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					case LiteralType.Real:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					case LiteralType.Character:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					case LiteralType.String:
					case LiteralType.VerbatimString:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					case LiteralType.Date:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}

					// The null literal is the only literal kind that produces no type, which is
					// what triggers the report in GetTypeReferenceOrReport when allowNull is
					// false.
					case LiteralType.Null:
					{
						return null;
					}

					case LiteralType.Xml:
					default:
					{
						return new TypeReference(StringDecoder.ep(""), expression.TextRange);
					}
				}
			}

			CastExpression castExpression = expression as CastExpression;
			if (castExpression != null)
			{
				return castExpression.ReturnType;
			}

			DefaultValueExpression defaultValueExpression = expression as DefaultValueExpression;
			if (defaultValueExpression != null)
			{
				return defaultValueExpression.ReturnType;
			}

			ObjectCreationExpression objectCreationExpression = expression as ObjectCreationExpression;
			if (objectCreationExpression != null)
			{
				return objectCreationExpression.ObjectType;
			}

			ParenthesizedExpression parenthesizedExpression = expression as ParenthesizedExpression;
			if (parenthesizedExpression != null)
			{
				return GetTypeReference(parenthesizedExpression.Expression);
			}

			SizeOfExpression sizeOfExpression = expression as SizeOfExpression;
			if (sizeOfExpression != null)
			{
				return new TypeReference(StringDecoder.ep(""), expression.TextRange);
			}

			TryCastExpression tryCastExpression = expression as TryCastExpression;
			if (tryCastExpression != null)
			{
				return tryCastExpression.ReturnType;
			}

			TypeOfExpression typeOfExpression = expression as TypeOfExpression;
			if (typeOfExpression != null)
			{
				return new TypeReference(StringDecoder.ep(""), expression.TextRange);
			}

			TypeReferenceExpression typeReferenceExpression = expression as TypeReferenceExpression;
			if (typeReferenceExpression != null)
			{
				return typeReferenceExpression.TypeReference;
			}

			return new TypeReference(StringDecoder.ep(""), expression.TextRange);
		}

		/// <summary>
		/// Requires a 124 token followed by a 125 or 129 token.
		/// </summary>
		private bool IsRankSpecifierStart()
		{
			if (!base.TokenIs(base.LookAheadToken, 124))
			{
				return false;
			}

			IToken token = base.GetLookAheadToken(2);

			// The second token's ID is compared only when it belongs to this language, so a
			// foreign ID that equals 125 or 129 cannot match.
			if (base.TokenIsLanguageChange(token))
			{
				return false;
			}

			int tokenId = token.ID;
			return tokenId == 125 || tokenId == 129;
		}

		private bool IsCommaThenIdentifier()
		{
			if (!base.TokenIs(base.LookAheadToken, 129))
			{
				return false;
			}

			return IsIdentifierLike(base.GetLookAheadToken(2));
		}

		/// <summary>
		/// Only IDs 19 to 34 pass the range test (18 and 35 both fail), and the final TokenIs check
		/// with the token's own ID then decides.
		/// </summary>
		private bool IsContextualKeyword(IToken token)
		{
			if (token.ID <= 18)
			{
				return false;
			}

			if (token.ID >= 35)
			{
				return false;
			}

			return base.TokenIs(token, token.ID);
		}

		private bool IsDefaultValueExpressionStart()
		{
			if (!base.TokenIs(base.LookAheadToken, 52))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 126);
		}

		/// <summary>
		/// Requires a 124 token, then a 17 token whose text IsNonEmpty accepts or which is followed
		/// by a 130 token.
		/// </summary>
		private bool IsGlobalAttributeSectionStart()
		{
			if (!base.TokenIs(base.LookAheadToken, 124))
			{
				return false;
			}

			IToken token = base.GetLookAheadToken(2);

			if (!base.TokenIs(token, 17))
			{
				return false;
			}

			return IsNonEmpty(base.GetTokenText(token)) || base.TokenIs(base.GetLookAheadToken(3), 130);
		}

		private bool IsIdentifierLike(IToken token)
		{
			// The name-like keywords add, get, partial, remove and set are names too, as MatchSimpleIdentifier takes them
			if (base.TokenIs(token, 17) || base.TokenIs(token, 38, 67, 86, 92, 96))
			{
				return true;
			}

			return IsContextualKeyword(token);
		}

		/// <summary>
		/// True for a name followed by either a 129 or a 127 token.
		/// </summary>
		private bool IsImplicitlyTypedLambdaParameterStart()
		{
			if (!IsIdentifierLike(base.LookAheadToken))
			{
				return false;
			}

			IToken token = base.GetLookAheadToken(2);

			if (base.TokenIs(token, 129))
			{
				return true;
			}

			return base.TokenIs(token, 127);
		}

		/// <summary>
		/// A name right after the optional leading 20 token is decided at once by whether a 167
		/// token follows. Otherwise only a 126 token there leads to the peek scan below.
		/// </summary>
		private bool IsLambdaExpressionStart()
		{
			if (base.TokenIs(base.LookAheadToken, 20))
			{
				if (IsIdentifierLike(base.GetLookAheadToken(2)))
				{
					return base.TokenIs(base.GetLookAheadToken(3), 167);
				}

				if (!base.TokenIs(base.GetLookAheadToken(2), 126))
				{
					return false;
				}
			}
			else
			{
				if (IsIdentifierLike(base.LookAheadToken))
				{
					return base.TokenIs(base.GetLookAheadToken(2), 167);
				}

				if (!base.TokenIs(base.LookAheadToken, 126))
				{
					return false;
				}
			}

			// The Peek calls before the loop step over the optional 20 token and the 126 token;
			// the scan then accepts listed IDs and names until a 127 token, and succeeds only if a
			// 167 token comes next. For 126, name, 129, name, 127, 167 it returns true.
			base.StartPeek();

			try
			{
				if (base.TokenIs(base.LookAheadToken, 20))
				{
					base.Peek();
				}

				base.Peek();

				while (!base.IsAtEnd)
				{
					if (base.TokenIsLanguageChange(base.PeekToken))
					{
						return false;
					}

					int tokenId = base.PeekToken.ID;

					switch (tokenId)
					{
						case 41:
						case 43:
						case 46:
						case 51:
						case 55:
						case 64:
						case 72:
						case 77:
						case 81:
						case 83:
						case 91:
						case 94:
						case 97:
						case 101:
						case 109:
						case 110:
						case 113:
						case 124:
						case 125:
						case 128:
						case 129:
						case 135:
						case 144:
						case 145:
						case 146:
						{
							base.Peek();
							continue;
						}

						case 127:
						{
							base.Peek();
							return base.TokenIs(base.PeekToken, 167);
						}

						default:
						{
							if (IsIdentifierLike(base.PeekToken))
							{
								base.Peek();
								continue;
							}

							return false;
						}
					}
				}

				return false;
			}
			finally
			{
				// StopPeek in finally runs on every return, so each exit path ends the peek
				// started above.
				base.StopPeek();
			}
		}

		private bool IsKeyword()
		{
			return IsKeyword(base.LookAheadToken);
		}

		/// <summary>
		/// Only IDs 37 to 119 pass the range test before the final TokenIs check.
		/// </summary>
		private bool IsKeyword(IToken token)
		{
			if (token.ID <= 36)
			{
				return false;
			}

			if (token.ID >= 120)
			{
				return false;
			}

			return base.TokenIs(token, token.ID);
		}

		/// <summary>
		/// Accepts a name or a keyword as the first token, followed by a 130 token.
		/// </summary>
		private bool IsAttributeTargetAhead()
		{
			if (!IsIdentifierLike(base.LookAheadToken) && !IsKeyword())
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 130);
		}

		private bool IsObjectInitializerStart()
		{
			// A 123 token straight away counts as an initializer start without looking any
			// further.
			if (base.TokenIs(base.LookAheadToken, 123))
			{
				return true;
			}

			if (!IsIdentifierLike(base.LookAheadToken))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 143);
		}

		private bool IsCommaThenParams()
		{
			if (!base.TokenIs(base.LookAheadToken, 129))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 85);
		}

		/// <summary>
		/// After a 25 token, peeks one token ahead and lets IsPossibleTypeStart judge from there;
		/// StopPeek in finally ends the peek on both outcomes.
		/// </summary>
		private bool IsQueryExpressionStart()
		{
			if (!base.TokenIs(base.LookAheadToken, 25))
			{
				return false;
			}

			base.StartPeek();

			try
			{
				base.Peek();
				return IsPossibleTypeStart();
			}
			finally
			{
				base.StopPeek();
			}
		}

		private bool IsDotThenIdentifier()
		{
			if (!base.TokenIs(base.LookAheadToken, 128))
			{
				return false;
			}

			return IsIdentifierLike(base.GetLookAheadToken(2));
		}

		/// <summary>
		/// Needs two 145 tokens in a row; IsRightShiftAssignmentAhead instead needs a 145 token
		/// followed by a 155 token.
		/// </summary>
		private bool IsRightShiftAhead()
		{
			if (!base.TokenIs(base.LookAheadToken, 145))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 145);
		}

		private bool IsRightShiftAssignmentAhead()
		{
			if (!base.TokenIs(base.LookAheadToken, 145))
			{
				return false;
			}

			return base.TokenIs(base.GetLookAheadToken(2), 155);
		}
	}
}
