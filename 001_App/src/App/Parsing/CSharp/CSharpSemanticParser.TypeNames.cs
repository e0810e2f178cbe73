/*
 * Decides by token lookahead whether a type, cast, local declaration or variable declarator starts
 * here, and parses namespace and type names into AST references for the C# semantic parser. The
 * Is…Ahead and Is…Start checks scan with Peek inside a StartPeek/StopPeek pair, so they test
 * tokens ahead and leave LookAheadToken where it was. The Match… methods then consume the real
 * tokens. Along the way the parser records syntax errors once per start offset, attaches reaped
 * comments to node lists and marks type references that name generic parameters.
 */
namespace App.Parsing.CSharp
{
	using System.Collections;
	using System.Collections.Generic;
	
	using QuaneniaSoftware.SyntaxEditor;
	using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
	using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
	
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
	{
		/// <summary>
		/// Runs inside an open peek. It peeks past one simple type and then any generic argument
		/// groups, each of which may be followed by token 128 and another simple type. It then
		/// skips one optional 146, groups opened by 124 that hold only 129 tokens up to a closing
		/// 125, and any run of 135 tokens.
		/// </summary>
		private bool IsPossibleTypeStart()
		{
			if (!IsSimpleTypeStart())
				return false;

			while (IsGenericArgumentsAhead())
			{
				// Token 144 raises the depth and 145 lowers it. The loop peeks past each token,
				// including the one that brings the depth back to zero, so the peek ends just
				// after the group.
				int depth = 0;
				while (!IsAtEnd)
				{
					if (TokenIsLanguageChange(PeekToken))
						return false;
					switch (PeekToken.ID)
					{
						case 144:
							depth++;
							break;
						case 145:
							depth--;
							break;
					}
					Peek();
					if (depth <= 0)
						break;
				}

				if (!TokenIs(PeekToken, 128))
					break;
				Peek();
				if (!IsSimpleTypeStart())
					return false;
			}

			if (TokenIs(PeekToken, 146))
				Peek();

			while (TokenIs(PeekToken, 124))
			{
				Peek();
				while (!IsAtEnd)
				{
					if (TokenIsLanguageChange(PeekToken))
						return false;
					int id = PeekToken.ID;
					if (id == 125)
					{
						Peek();
						break;
					}
					// Any token in the group other than 129 or the closing 125 means this is not a
					// type.
					if (id != 129)
						return false;
					Peek();
				}
			}

			while (TokenIs(PeekToken, 135))
				Peek();

			return true;
		}
		
		/// <summary>
		/// Consumes one peeked token and accepts it outright if it is one of the listed keyword
		/// IDs. Token 116 counts only when a 135 follows, and that 135 is consumed. Otherwise the
		/// token must be identifier-like, and the loop then peeks across identifiers joined by 128,
		/// or by 131 once.
		/// </summary>
		private bool IsSimpleTypeStart()
		{
			IToken token = Peek();
			if (TokenIsLanguageChange(token))
				return false;

			switch (token.ID)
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
				case 94:
				case 97:
				case 101:
				case 109:
				case 110:
				case 113:
					return true;
				case 116:
					if (!TokenIs(PeekToken, 135))
						return false;
					Peek();
					return true;
			}

			if (!IsIdentifierLike(token))
				return false;

			// Tracks whether the last token consumed was an identifier. Two identifiers in a row,
			// or two 128 tokens in a row, end the name with success without consuming the second
			// token.
			bool afterIdentifier = true;
			while (!IsAtEnd)
			{
				if (TokenIsLanguageChange(PeekToken))
					return false;
				switch (PeekToken.ID)
				{
					case 124:
					case 127:
					case 135:
					case 144:
					case 146:
						return true;
					case 128:
						if (!afterIdentifier)
							return true;
						Peek();
						afterIdentifier = false;
						break;
					case 131:
						// The identifier after 131 is only checked here. Clearing the flag lets
						// the default branch consume it on the next pass.
						Peek();
						if (!IsIdentifierLike(PeekToken))
							return false;
						afterIdentifier = false;
						break;
					default:
						if (!IsIdentifierLike(PeekToken) || afterIdentifier)
							return true;
						Peek();
						afterIdentifier = true;
						break;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Falls back to LookAheadToken when no peek is active, so it works both inside another
		/// peek and on its own. Example: for 144, identifier, 145, the depth goes 1, 1, 0. The loop
		/// stops on the 145, and the Peek after the loop moves past it, so the switch tests the
		/// token that follows the group.
		/// </summary>
		private bool IsGenericArgumentsAhead()
		{
			IToken token = PeekToken;
			if (token == null)
				token = LookAheadToken;
			if (!TokenIs(token, 144))
				return false;

			StartPeek();
			try
			{
				int depth = 0;
				while (!IsAtEnd)
				{
					if (TokenIsLanguageChange(PeekToken))
						return false;
					switch (PeekToken.ID)
					{
						case 144:
							depth++;
							break;
						case 145:
							depth--;
							break;
						case 124:
						case 125:
						case 128:
						case 129:
						case 146:
							break;
						default:
							// Only brackets, separators, native type keywords and identifiers may
							// appear between the brackets. Any other token rules out generic
							// arguments.
							if (!TypeKeywords.IsNativeType(PeekToken.ID) && !IsIdentifierLike(PeekToken))
								return false;
							break;
					}
					if (depth <= 0)
						break;
					Peek();
				}

				Peek();
				if (TokenIsLanguageChange(PeekToken))
					return false;

				switch (PeekToken.ID)
				{
					case 82:
					case 104:
					case 122:
					case 124:
					case 125:
					case 126:
					case 127:
					case 129:
					case 130:
					case 132:
					case 145:
					case 146:
					case 152:
					case 153:
						return true;
					// A following 128 is also consumed, so the caller's peek continues after it.
					case 128:
						Peek();
						return true;
				}

				if (IsIdentifierLike(PeekToken))
					return true;
				// Any other follower counts only if its ID lies strictly between 133 and 168.
				return (PeekToken.ID > 133) && (PeekToken.ID < 168);
			}
			finally
			{
				StopPeek();
			}
		}
		
		/// <summary>
		/// Requires LookAheadToken 126, then a possible type and a 127 inside the peek. The token
		/// after the 127 must be in multi-match set 0 or start a default value expression.
		/// </summary>
		private bool IsParenthesizedCastAhead()
		{
			if (!TokenIs(LookAheadToken, 126))
				return false;

			StartPeek();
			try
			{
				Peek();
				if (!IsPossibleTypeStart())
					return false;
				if (!TokenIs(Peek(), 127))
					return false;
				if (IsInMultiMatchSet(0, PeekToken))
					return true;
				return IsDefaultValueExpressionStart();
			}
			finally
			{
				StopPeek();
			}
		}
		
		/// <summary>
		/// Returns false for null and true only for the exact strings "B" and "C".
		/// </summary>
		private bool IsNonEmpty(string name)
		{
			if (name == null)
				return false;
			return (name == "B") || (name == "C");
		}
		
		private bool IsLocalVariableDeclarationAhead()
		{
			StartPeek();
			try
			{
				// Token 34 is accepted on its own in place of a type, and either form must be
				// followed by an identifier.
				if (TokenIs(PeekToken, 34))
					Peek();
				else if (!IsPossibleTypeStart())
					return false;
				return IsIdentifierLike(PeekToken);
			}
			finally
			{
				StopPeek();
			}
		}
		
		private bool IsVariableDeclaratorStart()
		{
			if (!IsIdentifierLike(LookAheadToken))
				return false;

			IToken token = GetLookAheadToken(2);
			if (TokenIsLanguageChange(token))
				return false;

			int id = token.ID;
			// Token 129, 132 or 143 at lookahead position 2, after the identifier, marks a
			// declarator.
			return (id == 129) || (id == 132) || (id == 143);
		}
		
		/// <summary>
		/// With checkSelf false, the top reference is never compared itself, and only its generic
		/// arguments are checked recursively. A reference whose name equals any type parameter is
		/// marked, and its own arguments are not visited.
		/// </summary>
		private void MarkGenericParameters(IAstNodeList typeParameters, TypeReference typeReference, bool checkSelf)
		{
			if ((typeParameters == null) || (typeReference == null))
				return;

			if (checkSelf)
			{
				foreach (TypeReference typeParameter in typeParameters)
				{
					if (typeParameter.Name == typeReference.Name)
					{
						typeReference.IsGenericParameter = true;
						return;
					}
				}
			}

			if (typeReference.GenericTypeArguments != null)
			{
				foreach (TypeReference typeArgument in typeReference.GenericTypeArguments)
					MarkGenericParameters(typeParameters, typeArgument, true);
			}
		}
		
		internal IAstNodeList ParseCompilationUnit()
		{
			nodeStack = new Stack();
			compilationUnit = new CompilationUnit();
			compilationUnit.SourceLanguage = DotNetLanguage.CSharp;
			compilationUnit.StartOffset = LookAheadToken.StartOffset;
			AstNodeList argumentList = new AstNodeList(null);
			MatchArgumentList(out argumentList);
			compilationUnit.EndOffset = LookAheadToken.EndOffset;
			return argumentList;
		}
		
		private void AttachComments(IAstNodeList nodes, bool sort)
		{
			CSharpLexicalParser lexicalParser = LexicalParser as CSharpLexicalParser;
			if (lexicalParser == null)
				return;

			// Only comments inside the parent node's text range are reaped. Sorting the parent's
			// children by start offset puts the appended comments in source order.
			Comment[] comments = lexicalParser.ReapComments(nodes.ParentNode.TextRange);
			if (comments == null)
				return;

			for (int index = 0; index < comments.Length; index++)
				nodes.Add(comments[index]);

			if (sort)
				nodes.ParentNode.ChildNodes.SortByStartOffset();
		}
		
		private string GetDocumentationComments()
		{
			CSharpLexicalParser lexicalParser = LexicalParser as CSharpLexicalParser;
			if (lexicalParser != null)
				return lexicalParser.ReapDocumentationComments();
			return null;
		}
		
		protected override void ReportSyntaxError(TextRange textRange, string message)
		{
			// Skips an error that has the same start offset as the last one recorded, so one bad
			// position does not report twice in a row.
			if ((compilationUnit.SyntaxErrors.Count > 0) &&
				(((SyntaxError)compilationUnit.SyntaxErrors[compilationUnit.SyntaxErrors.Count - 1]).TextRange.StartOffset == textRange.StartOffset))
				return;

			compilationUnit.SyntaxErrors.Add(new SyntaxError(textRange, message));
		}
		
		public void Parse()
		{
			MatchCompilationUnit();
		}
		
		protected virtual bool MatchNamespaceName(out QualifiedIdentifier identifier)
		{
			if (!MatchQualifiedIdentifier(out identifier))
				return false;

			if (TokenIs(LookAheadToken, 131))
			{
				if (!Match(131))
					return false;
				string alias = identifier.Text;
				if (!MatchQualifiedIdentifier(out identifier))
					return false;
				// The alias and the name are joined with a slash. For example, alias "A" with name
				// "B.C" gives "A/B.C".
				identifier.Text = alias + "/" + identifier.Text;
			}
			return true;
		}
		
		protected virtual bool MatchTypeName(bool allowUnbound, out TypeReference typeReference)
		{
			typeReference = null;
			QualifiedIdentifier identifier;
			AstNodeList typeArguments = null;

			if (!MatchQualifiedIdentifier(out identifier))
				return false;

			if (TokenIs(LookAheadToken, 131))
			{
				Match(131);
				string alias = identifier.Text;
				if (!MatchQualifiedIdentifier(out identifier))
					return false;
				identifier.Text = alias + "/" + identifier.Text;
			}

			while (IsGenericArgumentsAhead())
			{
				// For an unbound form, where 144 is followed by 129 or 145, the brackets and
				// commas are consumed without building type arguments.
				if (allowUnbound && (MatchesTwoTokens(144, 129) || MatchesTwoTokens(144, 145)))
				{
					if (TokenIs(LookAheadToken, 144))
					{
						if (!Match(144))
							return false;
						while (TokenIs(LookAheadToken, 129))
							Match(129);
						if (!Match(145))
							return false;
					}
				}
				else if (TokenIs(LookAheadToken, 144))
				{
					if (!MatchTypeArgumentList(out typeArguments))
						return false;
				}

				if (IsDotThenIdentifier())
				{
					if (!Match(128))
						return false;
					QualifiedIdentifier nestedIdentifier;
					if (!MatchQualifiedIdentifier(out nestedIdentifier))
						return false;
					// A nested type after 128 is appended with a slash, and its reset type
					// arguments mean only the arguments on the last segment are kept on the
					// reference.
					identifier.Text = identifier.Text + "/" + nestedIdentifier.Text;
					typeArguments = null;
				}
			}

			typeReference = new TypeReference(identifier.Text, identifier.TextRange);
			if (typeArguments != null)
				typeReference.GenericTypeArguments.AddRange(typeArguments.ToArray());
			return true;
		}
		
		protected virtual bool MatchType(out TypeReference typeReference)
		{
			return MatchTypeCore(false, false, out typeReference);
		}
		
		protected virtual bool MatchTypeCore(bool allowUnbound, bool isExpressionContext, out TypeReference typeReference)
		{
			if (!MatchNonArrayType(allowUnbound, isExpressionContext, out typeReference))
				return false;

			// Rank specifiers are parsed after the non-array type and stored on the reference it
			// produced.
			int[] arrayRanks;
			if (!MatchRankSpecifier(out arrayRanks))
				return false;

			typeReference.ArrayRanks = arrayRanks;
			return true;
		}
		
		protected virtual bool MatchSimpleType(out TypeReference typeReference)
		{
			typeReference = null;

			if (IsInMultiMatchSet(1, LookAheadToken))
				return MatchNumericType(out typeReference);

			if (!TokenIs(LookAheadToken, 41))
				return false;
			if (!Match(41))
				return false;

			typeReference = new TypeReference("", Token.TextRange);
			return true;
		}
	}
}
