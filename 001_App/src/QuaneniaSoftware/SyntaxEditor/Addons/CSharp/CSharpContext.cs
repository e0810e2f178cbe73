using System;
using System.Collections;
using System.Text;
using App.Parsing.CSharp;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.CSharp {

	/// <summary>
	/// Represents the contextual characteristics and offset of a document position, for C#.
	/// </summary>
	public class CSharpContext : DotNetContext {

		/// <summary>
		/// Initializes a new instance of the <see cref="CSharpContext"/> class.
		/// </summary>
		internal CSharpContext(DotNetContext baseContext, SyntaxLanguage language, int offset) : this(baseContext, language, offset, DotNetContextType.None, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CSharpContext"/> class.
		/// </summary>
		internal CSharpContext(DotNetContext baseContext, SyntaxLanguage language, int offset, DotNetContextType type, ArrayList items) : base(baseContext, language, offset, type, items) {
		}

		#region GetCodeContextAtOffset

		/// <summary>
		/// Builds the unresolved code context for the expression whose last token holds the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <returns>A <see cref="CSharpContext"/> that describes the expression.</returns>
		private static CSharpContext GetCodeContextAtOffset(Document document, int offset) {
			DotNetContextType contextType = DotNetContextType.NamespaceTypeOrMember;
			TextStream textStream = document.GetTextStream(offset);
			int initialExpressionStartOffset = textStream.Token.StartOffset;
			textStream.Offset = initialExpressionStartOffset;
			int[] indexerParameterCounts = null;
			IDomTypeReference[] genericTypeArguments = null;
			string argumentsText = null;

			// Move back over whitespace and trailing argument lists, indexers and type argument lists
			while (!textStream.IsAtDocumentStart) {
				if ((textStream.Token.ID == CSharpTokenID.Whitespace) || (textStream.Token.ID == CSharpTokenID.LineTerminator))
					textStream.ReadTokenReverse();
				else if (ReadBracketsReverse(textStream, ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText))
					textStream.ReadTokenReverse();
				else
					break;
			}

			// Create the item for the last token of the expression
			DotNetContextItem item = new DotNetContextItem(textStream.Token.TextRange, document.GetTokenText(textStream.Token));
			ApplyPendingArguments(item, ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
			ArrayList items = new ArrayList();

			switch (textStream.Token.ID) {
				case CSharpTokenID.DecimalIntegerLiteral:
					item.Type = DotNetContextItemType.Number;
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.DecimalIntegerLiteral, items);
				case CSharpTokenID.HexadecimalIntegerLiteral:
					item.Type = DotNetContextItemType.Number;
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.HexadecimalIntegerLiteral, items);
				case CSharpTokenID.StringLiteral:
				case CSharpTokenID.VerbatimStringLiteral:
					item.Type = DotNetContextItemType.StringLiteral;
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.StringLiteral, items);
				case CSharpTokenID.This:
					item.Type = DotNetContextItemType.This;
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.ThisAccess, items);
				case CSharpTokenID.Base:
					item.Type = DotNetContextItemType.Base;
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.BaseAccess, items);
				case CSharpTokenID.Using:
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.UsingDeclaration, null);
				case CSharpTokenID.New:
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.NewObjectDeclaration, null);
				case CSharpTokenID.Is:
				case CSharpTokenID.As:
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.IsType, null);
				case CSharpTokenID.OpenParenthesis:
					// The type in typeof(...)
					if (PeekSignificantTokenReverse(textStream) == CSharpTokenID.TypeOf)
						return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.TypeOfType, null);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset);
				default:
					if (IsIdentifier(textStream.Token.ID)) {
						items.Add(item);
						break;
					}
					if (!TypeKeywords.IsNativeType(textStream.Token.ID))
						return new CSharpContext(null, document.Language, initialExpressionStartOffset);

					// Split the native type into its namespace and type name
					string[] typeNameParts = DotNetProjectResolver.TranslateKeyword(DotNetLanguage.CSharp, item.Text).Split('.');
					items.Add(new DotNetContextItem(DotNetContextItemType.Namespace, new TextRange(textStream.Token.StartOffset, textStream.Token.StartOffset + typeNameParts[0].Length), typeNameParts[0]));
					item.Type = DotNetContextItemType.Type;
					item.Text = typeNameParts[1];
					items.Add(item);
					return new CSharpContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.NativeType, items);
			}

			// Walk back through the member access chain
			bool startsWithDot = false;
			bool isComplete = false;
			while (!textStream.IsAtDocumentStart) {
				IToken previousToken = textStream.ReadTokenReverse();
				if (IsWhitespaceOrComment(previousToken.ID))
					continue;

				switch (previousToken.ID) {
					case CSharpTokenID.StringLiteral:
					case CSharpTokenID.VerbatimStringLiteral:
						if (startsWithDot) {
							items.Insert(0, new DotNetContextItem(DotNetContextItemType.StringLiteral, previousToken.TextRange, document.GetTokenText(previousToken)));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						isComplete = true;
						break;
					case CSharpTokenID.This:
						if (startsWithDot) {
							contextType = DotNetContextType.ThisMemberAccess;
							items.Insert(0, new DotNetContextItem(DotNetContextItemType.This, previousToken.TextRange, document.GetTokenText(previousToken)));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						isComplete = true;
						break;
					case CSharpTokenID.Base:
						if (startsWithDot) {
							contextType = DotNetContextType.BaseMemberAccess;
							items.Insert(0, new DotNetContextItem(DotNetContextItemType.Base, previousToken.TextRange, document.GetTokenText(previousToken)));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						isComplete = true;
						break;
					case CSharpTokenID.New:
						contextType = DotNetContextType.NewObjectDeclaration;
						isComplete = true;
						break;
					case CSharpTokenID.Is:
					case CSharpTokenID.As:
						contextType = DotNetContextType.IsType;
						isComplete = true;
						break;
					case CSharpTokenID.Using:
						contextType = DotNetContextType.UsingDeclaration;
						isComplete = true;
						break;
					case CSharpTokenID.Assignment:
						// using Alias = Namespace...
						if ((IsIdentifier(PeekSignificantTokenReverse(textStream))) && (textStream.GoToPreviousNonWhitespaceOrCommentToken()) &&
							(PeekSignificantTokenReverse(textStream) == CSharpTokenID.Using))
							contextType = DotNetContextType.UsingDeclaration;
						isComplete = true;
						break;
					case CSharpTokenID.OpenParenthesis:
						if (PeekSignificantTokenReverse(textStream) == CSharpTokenID.TypeOf)
							contextType = DotNetContextType.TypeOfType;
						isComplete = true;
						break;
					case CSharpTokenID.CloseParenthesis:
					case CSharpTokenID.CloseSquareBrace:
					case CSharpTokenID.GreaterThan:
						if ((startsWithDot) && (ReadBracketsReverse(textStream, ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText)))
							continue;
						isComplete = true;
						break;
					case CSharpTokenID.Dot:
						if (!startsWithDot) {
							startsWithDot = true;
							continue;
						}
						isComplete = true;
						break;
					default:
						if (IsIdentifier(previousToken.ID)) {
							if (startsWithDot) {
								items.Insert(0, new DotNetContextItem(previousToken.TextRange, document.GetTokenText(previousToken)));
								ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
							}
							else
								isComplete = true;
							break;
						}
						if ((startsWithDot) && (TypeKeywords.IsNativeType(previousToken.ID))) {
							items.Insert(0, new DotNetContextItem(DotNetContextItemType.Type, previousToken.TextRange, DotNetProjectResolver.TranslateKeyword(DotNetLanguage.CSharp, document.GetTokenText(previousToken))));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						isComplete = true;
						break;
				}

				startsWithDot = false;
				if (isComplete)
					break;
			}

			if ((contextType == DotNetContextType.NamespaceTypeOrMember) && (items.Count == 0))
				contextType = DotNetContextType.None;

			return new CSharpContext(null, document.Language, initialExpressionStartOffset, contextType, items);
		}

		/// <summary>
		/// Returns whether the token ID is an identifier or a contextual keyword.
		/// </summary>
		private static bool IsIdentifier(int tokenId) {
			return (tokenId == CSharpTokenID.Identifier) || ((tokenId > CSharpTokenID.ContextualKeywordStart) && (tokenId < CSharpTokenID.ContextualKeywordEnd));
		}

		/// <summary>
		/// Returns whether the token ID is whitespace, a line terminator or a comment.
		/// </summary>
		private static bool IsWhitespaceOrComment(int tokenId) {
			switch (tokenId) {
				case CSharpTokenID.Whitespace:
				case CSharpTokenID.LineTerminator:
				case CSharpTokenID.SingleLineComment:
				case CSharpTokenID.MultiLineComment:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the ID of the nearest significant token before the current token, without moving.
		/// </summary>
		private static int PeekSignificantTokenReverse(TextStream textStream) {
			int offset = textStream.Offset;
			int tokenId = (textStream.GoToPreviousNonWhitespaceOrCommentToken() ? textStream.Token.ID : CSharpTokenID.Invalid);
			textStream.Offset = offset;
			return tokenId;
		}

		/// <summary>
		/// Reads back over the bracketed group that ends with the current token (an argument list, an indexer or a type argument list),
		/// leaves the stream at its opening bracket and records it as pending for the item before it.
		/// </summary>
		/// <returns>Whether the current token closed such a group.</returns>
		private static bool ReadBracketsReverse(TextStream textStream, ref IDomTypeReference[] genericTypeArguments, ref int[] indexerParameterCounts, ref string argumentsText) {
			int closeId = textStream.Token.ID;
			int openId;
			switch (closeId) {
				case CSharpTokenID.CloseParenthesis:
					openId = CSharpTokenID.OpenParenthesis;
					break;
				case CSharpTokenID.CloseSquareBrace:
					openId = CSharpTokenID.OpenSquareBrace;
					break;
				case CSharpTokenID.GreaterThan:
					openId = CSharpTokenID.LessThan;
					break;
				default:
					return false;
			}

			// Find the opening bracket
			int closeOffset = textStream.Offset;
			int depth = 1;
			while (!textStream.IsAtDocumentStart) {
				int tokenId = textStream.ReadTokenReverse().ID;
				if (tokenId == closeId)
					depth++;
				else if ((tokenId == openId) && (--depth == 0))
					break;
			}
			if (depth != 0) {
				textStream.Offset = closeOffset;
				return false;
			}
			int openOffset = textStream.Offset;

			TextRange innerTextRange = new TextRange(openOffset + 1, closeOffset);
			switch (closeId) {
				case CSharpTokenID.CloseParenthesis:
					argumentsText = textStream.Document.GetSubstring(innerTextRange);
					break;
				case CSharpTokenID.CloseSquareBrace:
					DotNetContextItem.InsertIndexerParameterCount(ref indexerParameterCounts, CountArguments(textStream, innerTextRange));
					break;
				default:
					genericTypeArguments = GetTypeArguments(textStream, innerTextRange);
					break;
			}
			textStream.Offset = openOffset;
			return true;
		}

		/// <summary>
		/// Counts the comma-separated arguments in a text range.
		/// </summary>
		private static int CountArguments(TextStream textStream, TextRange textRange) {
			int count = 0;
			int depth = 0;
			textStream.Offset = textRange.StartOffset;
			while (textStream.Offset < textRange.EndOffset) {
				IToken token = textStream.ReadToken();
				switch (token.ID) {
					case CSharpTokenID.OpenParenthesis:
					case CSharpTokenID.OpenSquareBrace:
					case CSharpTokenID.OpenCurlyBrace:
						depth++;
						break;
					case CSharpTokenID.CloseParenthesis:
					case CSharpTokenID.CloseSquareBrace:
					case CSharpTokenID.CloseCurlyBrace:
						depth--;
						break;
					case CSharpTokenID.Comma:
						if (depth == 0)
							count++;
						break;
					default:
						if ((count == 0) && !IsWhitespaceOrComment(token.ID))
							count = 1;
						break;
				}
			}
			return count;
		}

		/// <summary>
		/// Reads the comma-separated type arguments in a text range (the inside of <c>&lt;...&gt;</c>).
		/// </summary>
		/// <returns>The type references that were read, or <see langword="null"/> if none were found.</returns>
		private static IDomTypeReference[] GetTypeArguments(TextStream textStream, TextRange textRange) {
			ArrayList typeReferences = new ArrayList();
			StringBuilder typeName = new StringBuilder();
			TypeReference typeReference = null;
			textStream.Offset = textRange.StartOffset;
			while (textStream.Offset <= textRange.EndOffset) {
				IToken token = textStream.Token;
				if ((token.ID == CSharpTokenID.Comma) || (textStream.Offset >= textRange.EndOffset)) {
					// The end of a type argument
					if (typeName.Length > 0) {
						typeReference = new TypeReference(DotNetProjectResolver.TranslateKeyword(DotNetLanguage.CSharp, typeName.ToString()), TextRange.Deleted);
						typeReferences.Add(typeReference);
					}
					typeName.Length = 0;
					if (textStream.Offset >= textRange.EndOffset)
						break;
				}
				else if (token.ID == CSharpTokenID.LessThan) {
					// Nested type arguments belong to the type name before them
					int nestedStartOffset = token.EndOffset;
					int depth = 1;
					while ((depth > 0) && (textStream.Offset < textRange.EndOffset)) {
						textStream.ReadToken();
						if (textStream.Token.ID == CSharpTokenID.LessThan)
							depth++;
						else if (textStream.Token.ID == CSharpTokenID.GreaterThan)
							depth--;
					}
					if (typeName.Length > 0) {
						typeReference = new TypeReference(DotNetProjectResolver.TranslateKeyword(DotNetLanguage.CSharp, typeName.ToString()), TextRange.Deleted);
						IDomTypeReference[] nestedTypeArguments = GetTypeArguments(textStream, new TextRange(nestedStartOffset, textStream.Offset));
						if (nestedTypeArguments != null) {
							foreach (TypeReference nestedTypeArgument in nestedTypeArguments)
								typeReference.GenericTypeArguments.Add(nestedTypeArgument);
						}
						typeReferences.Add(typeReference);
						typeName.Length = 0;
					}
					textStream.Offset = textStream.Token.EndOffset;
					continue;
				}
				else if ((token.ID == CSharpTokenID.Dot) || (IsIdentifier(token.ID)) || (TypeKeywords.IsNativeType(token.ID)))
					typeName.Append(textStream.TokenText);
				textStream.ReadToken();
			}
			if (typeReferences.Count > 0)
				return (IDomTypeReference[])typeReferences.ToArray(typeof(IDomTypeReference));
			return null;
		}

		/// <summary>
		/// Moves the pending type arguments, indexer parameter counts and arguments text onto an item.
		/// </summary>
		private static void ApplyPendingArguments(DotNetContextItem item, ref IDomTypeReference[] genericTypeArguments, ref int[] indexerParameterCounts, ref string argumentsText) {
			item.GenericTypeArguments = genericTypeArguments;
			genericTypeArguments = null;
			item.IndexerParameterCounts = indexerParameterCounts;
			indexerParameterCounts = null;
			item.ArgumentsText = argumentsText;
			argumentsText = null;
		}

		#endregion

		#region GetDocumentationCommentContextAtOffset

		/// <summary>
		/// Determines the documentation comment tag context at the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <returns>A <see cref="CSharpContext"/> whose item, if any, is the enclosing documentation comment tag.</returns>
		private static CSharpContext GetDocumentationCommentContextAtOffset(Document document, int offset) {
			TextStream textStream = document.GetTextStream(offset);
			textStream.GoToCurrentTokenStart();
			int targetOffset = textStream.Offset;
			Stack closedTags = new Stack();

			while (!textStream.IsAtDocumentStart) {
				textStream.GoToPreviousToken();
				switch (textStream.Token.ID) {
					case CSharpTokenID.DocumentationCommentTag: {
						bool isStartTag, isEndTag;
						string tagName;
						SplitDocumentationTag(textStream.TokenText, out isStartTag, out isEndTag, out tagName);
						if (tagName.Trim().Length > 0) {
							if ((isStartTag) && (!isEndTag)) {
								if (closedTags.Count == 0) {
									// The start tag of the enclosing element was found
									ArrayList items = new ArrayList();
									items.Add(new DotNetContextItem(DotNetContextItemType.DocumentationCommentParentTag, textStream.Token.TextRange, tagName));
									return new CSharpContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, items);
								}
								closedTags.Pop();
							}
							else if (!isStartTag)
								closedTags.Push(tagName.Trim());
						}
						break;
					}
					case CSharpTokenID.Whitespace:
					case CSharpTokenID.LineTerminator:
					case CSharpTokenID.DocumentationCommentDelimiter:
					case CSharpTokenID.DocumentationCommentText:
						break;
					default:
						return new CSharpContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, null);
				}
			}

			return new CSharpContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, null);
		}

		/// <summary>
		/// Returns whether the specified token lies within a documentation comment.
		/// </summary>
		private static bool IsDocumentationCommentToken(IToken token) {
			switch (token.ID) {
				case CSharpTokenID.DocumentationCommentDelimiter:
				case CSharpTokenID.DocumentationCommentText:
				case CSharpTokenID.DocumentationCommentTag:
					return true;
			}
			return (token.LexicalStateID == CSharpLexer.DocumentationCommentStateID);
		}

		#endregion

		#region GetContextAtOffset / GetContextBeforeOffset

		/// <summary>
		/// Determines the context at the specified document offset (the expression whose last token holds it).
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to which the <paramref name="document"/> belongs.</param>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to use to resolve context information.</param>
		/// <returns>A <see cref="CSharpContext"/> that describes the context at the specified document offset.</returns>
		public static CSharpContext GetContextAtOffset(Document document, int offset, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver) {
			IToken tokenAtOffset = document.Tokens.GetTokenAtOffset(offset);

			CSharpContext context;
			if (IsDocumentationCommentToken(tokenAtOffset))
				context = GetDocumentationCommentContextAtOffset(document, offset);
			else if (tokenAtOffset.LexicalStateID == CSharpLexer.DefaultStateID)
				context = GetCodeContextAtOffset(document, offset);
			else
				return new CSharpContext(null, document.Language, offset);

			context.ResolveForCode(document, compilationUnit, projectResolver);
			return context;
		}

		/// <summary>
		/// Determines the context at the point immediately before the specified document offset (where a member list is shown).
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to which the <paramref name="document"/> belongs.</param>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to use to resolve context information.</param>
		/// <returns>A <see cref="CSharpContext"/> that describes the context at the document position immediately before the specified document offset.</returns>
		public static CSharpContext GetContextBeforeOffset(Document document, int offset, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver) {
			TextStream textStream = document.GetTextStream(offset);

			// Move to the token before the offset
			if (offset == textStream.Token.StartOffset)
				textStream.ReadTokenReverse();
			else
				textStream.Offset = textStream.Token.StartOffset;

			// Documentation comments
			if (IsDocumentationCommentToken(textStream.Token)) {
				CSharpContext documentationCommentContext = GetDocumentationCommentContextAtOffset(document, textStream.Offset);
				documentationCommentContext.ResolveForCode(document, compilationUnit, projectResolver);
				return documentationCommentContext;
			}

			// Only code in the default lexical state has a context; comments and literals have none
			if (textStream.Token.LexicalStateID != CSharpLexer.DefaultStateID)
				return new CSharpContext(null, document.Language, offset);
			switch (textStream.Token.ID) {
				case CSharpTokenID.SingleLineComment:
				case CSharpTokenID.MultiLineComment:
				case CSharpTokenID.CharacterLiteral:
				case CSharpTokenID.StringLiteral:
				case CSharpTokenID.VerbatimStringLiteral:
					return new CSharpContext(null, document.Language, offset);
			}

			// The name being typed
			TextRange initializationTextRange = TextRange.Deleted;
			if ((IsIdentifier(textStream.Token.ID)) || ((textStream.Token.ID >= CSharpTokenID.KeywordStart) && (textStream.Token.ID <= CSharpTokenID.KeywordEnd))) {
				initializationTextRange = textStream.Token.TextRange;
				textStream.ReadTokenReverse();
			}

			// Find the end of the expression that precedes the offset
			int expressionOffset = -1;
			while (true) {
				int tokenId = textStream.Token.ID;
				if (tokenId == CSharpTokenID.Dot) {
					expressionOffset = textStream.Offset - 1;
					break;
				}
				if ((tokenId == CSharpTokenID.New) || (tokenId == CSharpTokenID.Using) || (tokenId == CSharpTokenID.Is) || (tokenId == CSharpTokenID.As) ||
					((tokenId == CSharpTokenID.OpenParenthesis) && (PeekSignificantTokenReverse(textStream) == CSharpTokenID.TypeOf))) {
					expressionOffset = textStream.Token.StartOffset;
					break;
				}
				if ((!IsWhitespaceOrComment(tokenId)) || (textStream.IsAtDocumentStart))
					break;
				textStream.ReadTokenReverse();
			}

			CSharpContext context = new CSharpContext(null, document.Language, offset, DotNetContextType.AnyCode, null);
			if (expressionOffset >= 0)
				context = GetCodeContextAtOffset(document, expressionOffset);
			context.InitializationTextRange = initializationTextRange;
			context.ResolveForCode(document, compilationUnit, projectResolver);
			return context;
		}

		#endregion

		/// <summary>
		/// Resolves the argument types of the specified item, parsing its arguments text first.
		/// </summary>
		internal override void ResolveArguments(DotNetContextItem item, IDomType contextType) {
			if ((item.ResolvedArguments == null) && (item.UnresolvedArguments == null) && (item.ArgumentsText != null)) {
				CSharpSyntaxLanguage language = Language as CSharpSyntaxLanguage;
				if (language == null)
					return;

				// Parse the arguments text
				ITextBufferReader reader = new StringTextBufferReader(item.ArgumentsText, 0, 0);
				MergableLexicalParserManager manager = new MergableLexicalParserManager(reader, language, null);
				CSharpLexicalParser lexicalParser = new CSharpLexicalParser(language, manager);
				lexicalParser.InitializeTokens();
				CSharpSemanticParser semanticParser = new CSharpSemanticParser(lexicalParser);
				IAstNodeList arguments = semanticParser.ParseCompilationUnit();
				item.UnresolvedArguments = new Expression[(arguments != null ? arguments.Count : 0)];
				for (int index = 0; index < item.UnresolvedArguments.Length; index++)
					item.UnresolvedArguments[index] = arguments[index] as Expression;
			}
			base.ResolveArguments(item, contextType);
		}

		/// <summary>
		/// Resolves the context items against the compilation unit and project.
		/// </summary>
		internal override void ResolveForCode(Document document, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver) {
			base.ResolveForCode(document, compilationUnit, projectResolver);
			new App.Parsing.CSharp.CompletionContextResolver(this).Resolve(document);
		}
	}
}
