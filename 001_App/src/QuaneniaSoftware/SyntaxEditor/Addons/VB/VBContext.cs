/*
 * Works out the editing context at a caret offset in a Visual Basic document: what kind of
 * expression, declaration or documentation tag surrounds it, and what its names refer to.
 * GetContextAtOffset and GetContextBeforeOffset are the entry points. They pick either the
 * documentation-comment walk (GetXmlDocCommentContextAtOffset) or the code walk
 * (GetCodeContextAtOffset), and each walk reads tokens backwards to build an unresolved list of
 * context items. ResolveForCode must run next. It binds those items against the compilation unit
 * and project resolver, and hands member-access chains to ResolveMemberAccess, which walks the
 * items left to right while carrying a current type. Items, Type and the declaration nodes are
 * inherited state that these methods change in place; a failed resolution sets Type to None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using App.DotNetParsing;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.VB
{
	/// <summary>
	/// Represents the contextual characteristics and offset of a document position, for Visual Basic.
	/// </summary>
	public class VBContext : DotNetContext
	{
		#region Constants

		/// <summary>
		/// Lexical state IDs compared with IToken.LexicalStateID. State 0 is the only one in which
		/// code contexts are built, and state 1 marks documentation comments.
		/// </summary>
		private const int DefaultLexicalStateID = 0;
		private const int DocumentationCommentLexicalStateID = 1;

		/// <summary>
		/// Token IDs compared with IToken.ID. GetTypeArguments treats FirstKeywordTokenID through
		/// LastKeywordTokenID, inclusive, as the keyword range.
		/// </summary>
		private const int WhitespaceTokenID = 4;
		private const int LineTerminatorTokenID = 5;
		private const int DocumentationCommentDelimiterTokenID = 8;
		private const int DocumentationCommentTextTokenID = 9;
		private const int DocumentationCommentTagTokenID = 10;
		private const int DecimalIntegerLiteralTokenID = 11;
		private const int HexadecimalIntegerLiteralTokenID = 12;
		private const int StringLiteralTokenID = 16;
		private const int IdentifierTokenID = 20;
		private const int FirstKeywordTokenID = 38;
		private const int AsTokenID = 43;
		private const int ImportsTokenID = 107;
		private const int MeTokenID = 121;
		private const int MyBaseTokenID = 127;
		private const int MyClassTokenID = 128;
		private const int NewTokenID = 131;
		private const int OfTokenID = 138;
		private const int LastKeywordTokenID = 195;
		private const int OpenParenthesisTokenID = 199;
		private const int CloseParenthesisTokenID = 200;
		private const int OpenCurlyBraceTokenID = 201;
		private const int CommaTokenID = 205;
		private const int DotTokenID = 206;
		private const int SubtractionTokenID = 216;
		private const int EqualityTokenID = 221;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="VBContext"/> class.
		/// </summary>
		internal VBContext(DotNetContext baseContext, SyntaxLanguage language, int offset) : this(baseContext, language, offset, DotNetContextType.None, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VBContext"/> class.
		/// </summary>
		internal VBContext(DotNetContext baseContext, SyntaxLanguage language, int offset, DotNetContextType type, ArrayList items) : base(baseContext, language, offset, type, items)
		{
		}
	
		#endregion

		#region Functions

		#region GetCodeContextAtOffset

		/// <summary>
		/// Builds the unresolved code context for the expression that ends at the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <returns>A <see cref="VBContext"/> that describes the expression.</returns>
		private static VBContext GetCodeContextAtOffset(Document document, int offset)
		{
			// Stays NamespaceTypeOrMember unless a token met during the backward walk changes it.
			DotNetContextType contextType = DotNetContextType.NamespaceTypeOrMember;
			// The stream starts on the token that contains the offset. Its start offset becomes
			// the TargetOffset of every context this method returns.
			TextStream textStream = document.GetTextStream(offset);
			int initialExpressionStartOffset = textStream.Token.StartOffset;
			textStream.Offset = initialExpressionStartOffset;
			// Pending values picked up from a parenthesized group. ApplyPendingArguments moves
			// them onto the next item created, so each group belongs to the name just before it.
			int[] indexerParameterCounts = null;
			IDomTypeReference[] genericTypeArguments = null;
			string argumentsText = null;

			// Move back over whitespace and trailing argument lists
			while (!textStream.IsAtDocumentStart)
			{
				int tokenId = textStream.Token.ID;
				if (tokenId == WhitespaceTokenID)
				{
					textStream.ReadTokenReverse();
				}
				else if (tokenId == CloseParenthesisTokenID)
				{
					// closeParenthesisOffset marks where the argument text ends and where
					// GetTypeArguments must stop reading.
					int parameterCount = 0;
					int closeParenthesisOffset = textStream.Offset;
					// Every token between the parentheses is read backwards and passed to
					// CountArgument. Nested groups are skipped as a whole by CountArgument.
					while ((!textStream.IsAtDocumentStart) && (textStream.ReadTokenReverse().ID != OpenParenthesisTokenID))
						parameterCount = CountArgument(textStream, closeParenthesisOffset, parameterCount, ref genericTypeArguments);

					// A non-null genericTypeArguments means the group was an "(Of ...)" type
					// argument list. Such a group records no indexer count and no argument text.
					if (genericTypeArguments == null)
					{
						// The text is captured only when at least one character lies between the
						// parentheses. For "Foo()" with "(" at 3 and ")" at 4, 4 < 4 fails and
						// argumentsText stays null.
						if (textStream.Offset + 1 < closeParenthesisOffset)
							argumentsText = document.GetSubstring(new TextRange(textStream.Offset + 1, closeParenthesisOffset));
						DotNetContextItem.InsertIndexerParameterCount(ref indexerParameterCounts, parameterCount);
					}
					// Steps off the opening parenthesis so the loop next examines the token that
					// precedes the group.
					textStream.ReadTokenReverse();
				}
				else
					break;
			}

			// Create the item for the last token of the expression
			DotNetContextItem item = new DotNetContextItem(textStream.Token.TextRange, textStream.Document.GetTokenText(textStream.Token));
			ApplyPendingArguments(item, ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
			ArrayList items = new ArrayList();

			// The kind of the last token decides the context. Literal, keyword and native-type
			// endings return at once, and only an identifier continues into the member-access walk
			// below.
			switch (textStream.Token.ID)
			{
				// No expression ends here. This case checks whether the character at the original
				// offset is a dot, which would begin a With-block member access such as ".Name".
				case WhitespaceTokenID:
				case LineTerminatorTokenID:
				{
					// A dot that starts an expression accesses the With block's expression
					VBContext withContext = new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.NamespaceTypeOrMember, null);
					// Rereads at the caller's offset rather than at the token start, because the
					// dot is looked for at exactly that position.
					textStream.Offset = offset;
					textStream.ReadCharacter();
					if (textStream.Token.ID == DotTokenID)
					{
						// Finds the first non-whitespace token before the dot. If that token is
						// one of the listed IDs or a native type keyword, the dot qualifies it as
						// ordinary member access and StartsWithDot stays false. Any other token
						// sets StartsWithDot, and ResolveForCode then prefixes the With
						// expression.
						while (!textStream.IsAtDocumentStart)
						{
							textStream.ReadTokenReverse();
							int tokenId = textStream.Token.ID;
							if (tokenId == WhitespaceTokenID)
								continue;

							switch (tokenId)
							{
								case 11:
								case 12:
								case 13:
								case 14:
								case 16:
								case 20:
								case MyBaseTokenID:
								case MyClassTokenID:
									break;
								default:
									if (!NativeTypes.IsNativeType(tokenId))
										withContext.StartsWithDot = true;
									break;
							}
							break;
						}
					}
					// The With context has no items of its own. ResolveForCode fills them from the
					// enclosing WithStatement when StartsWithDot is set.
					return withContext;
				}
				case DecimalIntegerLiteralTokenID:
					item.Type = DotNetContextItemType.Number;
					items.Add(item);
					// Only the token directly before the literal is checked, so a subtraction
					// operator changes the item text only when it immediately precedes the number.
					if ((!textStream.IsAtDocumentStart) && (textStream.PeekTokenReverse().ID == SubtractionTokenID))
						item.Text = StringDecoder.ep(",") + item.Text;
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.DecimalIntegerLiteral, items);
				case HexadecimalIntegerLiteralTokenID:
					item.Type = DotNetContextItemType.Number;
					items.Add(item);
					if ((!textStream.IsAtDocumentStart) && (textStream.PeekTokenReverse().ID == SubtractionTokenID))
						item.Text = StringDecoder.ep(",") + item.Text;
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.HexadecimalIntegerLiteral, items);
				case StringLiteralTokenID:
					item.Type = DotNetContextItemType.StringLiteral;
					items.Add(item);
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.StringLiteral, items);
				// An identifier is the only ending that falls through to the member-access walk
				// after the switch.
				case IdentifierTokenID:
					items.Add(item);
					break;
				// An expression that ends in the As keyword yields an AsType context with no
				// items, so nothing remains to resolve by name.
				case AsTokenID:
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.AsType, null);
				case ImportsTokenID:
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.UsingDeclaration, null);
				case MeTokenID:
					item.Type = DotNetContextItemType.This;
					items.Add(item);
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.ThisAccess, items);
				case MyBaseTokenID:
					item.Type = DotNetContextItemType.Base;
					items.Add(item);
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.BaseAccess, items);
				case NewTokenID:
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.NewObjectDeclaration, null);
				// Any other token that is not a native type keyword gives an empty context, which
				// the three-argument constructor creates with type None.
				default:
				{
					if (!NativeTypes.IsNativeType(textStream.Token.ID))
						return new VBContext(null, document.Language, initialExpressionStartOffset);

					// Split the native type into its namespace and type name
					string[] typeNameParts = DotNetProjectResolver.TranslateKeyword(DotNetLanguage.VB, item.Text).Split('.');
					if (typeNameParts.Length < 2)
						return new VBContext(null, document.Language, initialExpressionStartOffset);
					items.Add(new DotNetContextItem(DotNetContextItemType.Namespace, new TextRange(textStream.Token.StartOffset, textStream.Token.StartOffset + typeNameParts[0].Length), typeNameParts[0]));
					item.Type = DotNetContextItemType.Type;
					item.TextRange = new TextRange(textStream.Token.EndOffset - typeNameParts[1].Length, textStream.Token.EndOffset);
					item.Text = typeNameParts[1];
					items.Add(item);
					return new VBContext(null, document.Language, initialExpressionStartOffset, DotNetContextType.NativeType, items);
				}
			}

			// Walk back through the member access chain
			bool startsWithDot = false;
			bool isComplete = false;
			while (!textStream.IsAtDocumentStart)
			{
				IToken previousToken = textStream.ReadTokenReverse();
				// Whitespace and comments are skipped, but a line terminator falls to the default
				// branch. That ends the chain unless it is a native type, so a chain never spans
				// lines.
				if (((previousToken.IsWhitespace) || (previousToken.IsComment)) && (previousToken.ID != LineTerminatorTokenID))
					continue;

				switch (previousToken.ID)
				{
					// A string literal before a dot, as in a literal followed by ".Length", starts
					// the chain. Its item text comes from the StringDecoder.ep call, not from the
					// literal.
					case StringLiteralTokenID:
						items.Insert(0, new DotNetContextItem(DotNetContextItemType.StringLiteral, previousToken.TextRange, StringDecoder.ep("")));
						ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						isComplete = true;
						break;
					case IdentifierTokenID:
						// An identifier joins the chain only when a dot separates it from the item
						// after it. Two adjacent identifiers end the walk without adding the
						// earlier one.
						if (startsWithDot)
						{
							items.Insert(0, new DotNetContextItem(previousToken.TextRange, textStream.Document.GetTokenText(previousToken)));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						else
							isComplete = true;
						break;
					case AsTokenID:
						contextType = DotNetContextType.AsType;
						isComplete = true;
						break;
					case 59:
					case 77:
					case 87:
					case 111:
					case 124:
					case 129:
					case 172:
						// Declaration keywords precede a name being declared
						contextType = DotNetContextType.None;
						isComplete = true;
						break;
					// After the Imports keyword, the stream moves forward from the expression
					// start. If an equality token follows, the name is an alias being declared and
					// gets no context; otherwise it is a namespace import.
					case ImportsTokenID:
						textStream.Offset = initialExpressionStartOffset;
						textStream.GoToNextNonWhitespaceOrCommentToken();
						if (textStream.PeekToken().ID == EqualityTokenID)
							contextType = DotNetContextType.None;
						else
							contextType = DotNetContextType.UsingDeclaration;
						isComplete = true;
						break;
					// Me and MyBase become the first item of the chain and mark member access on
					// the current type or its base type. MyClass is not handled here and so goes
					// to the default branch.
					case MeTokenID:
						contextType = DotNetContextType.ThisMemberAccess;
						items.Insert(0, new DotNetContextItem(DotNetContextItemType.This, previousToken.TextRange, textStream.Document.GetTokenText(previousToken)));
						ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						isComplete = true;
						break;
					case MyBaseTokenID:
						contextType = DotNetContextType.BaseMemberAccess;
						items.Insert(0, new DotNetContextItem(DotNetContextItemType.Base, previousToken.TextRange, textStream.Document.GetTokenText(previousToken)));
						ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						isComplete = true;
						break;
					// New is seen only after the type name's items, so "New Foo.Bar" yields the
					// items Foo and Bar in a NewObjectDeclaration context.
					case NewTokenID:
						contextType = DotNetContextType.NewObjectDeclaration;
						isComplete = true;
						break;
					case OpenParenthesisTokenID:
						isComplete = true;
						break;
					case CloseParenthesisTokenID:
						// A call or index result that is then dotted, as in "a(1).b", has its
						// arguments counted. The continue skips the reset at the bottom, keeping
						// startsWithDot true, so the identifier before the group joins the chain
						// and receives the pending counts.
						if (startsWithDot)
						{
							int parameterCount = 0;
							int closeParenthesisOffset = textStream.Offset;
							while ((!textStream.IsAtDocumentStart) && (textStream.ReadTokenReverse().ID != OpenParenthesisTokenID))
								parameterCount = CountArgument(textStream, closeParenthesisOffset, parameterCount, ref genericTypeArguments);

							if (genericTypeArguments == null)
							{
								if (textStream.Offset + 1 < closeParenthesisOffset)
									argumentsText = document.GetSubstring(new TextRange(textStream.Offset + 1, closeParenthesisOffset));
								DotNetContextItem.InsertIndexerParameterCount(ref indexerParameterCounts, parameterCount);
							}
							continue;
						}
						isComplete = true;
						break;
					case DotTokenID:
						// A first dot only arms startsWithDot. A second dot in a row, as in
						// "a..b", ends the chain.
						if (!startsWithDot)
						{
							startsWithDot = true;
							continue;
						}
						isComplete = true;
						break;
					case EqualityTokenID:
						// Steps back two tokens from the equality sign and checks for Imports. A
						// match means the expression is the target of an Imports alias and
						// resolves as a namespace.
						textStream.GoToPreviousNonWhitespaceOrCommentToken();
						textStream.GoToPreviousNonWhitespaceOrCommentToken();
						if ((!textStream.IsAtDocumentEnd) && (textStream.PeekToken().ID == ImportsTokenID))
							contextType = DotNetContextType.UsingDeclaration;
						isComplete = true;
						break;
					default:
						// A native type keyword before a dot, as in a keyword followed by
						// ".MaxValue", becomes a Type item. Its token key is lowercased before
						// translation, so the name does not depend on the letter case typed.
						if (NativeTypes.IsNativeType(previousToken.ID))
						{
							string typeName = DotNetProjectResolver.TranslateKeyword(DotNetLanguage.VB, VBTokenID.GetTokenKey(previousToken.ID).ToLowerInvariant());
							items.Insert(0, new DotNetContextItem(DotNetContextItemType.Type, previousToken.TextRange, typeName));
							ApplyPendingArguments((DotNetContextItem)items[0], ref genericTypeArguments, ref indexerParameterCounts, ref argumentsText);
						}
						isComplete = true;
						break;
				}

				// Reached for every token not ended by continue. The flag therefore holds only for
				// the token read immediately after a dot.
				startsWithDot = false;
				if (isComplete)
					break;
			}

			// A name context that gathered no items has nothing to resolve and falls back to None.
			if ((contextType == DotNetContextType.NamespaceTypeOrMember) && (items.Count == 0))
				contextType = DotNetContextType.None;

			VBContext context = new VBContext(null, document.Language, initialExpressionStartOffset, contextType, items);
			// The local flag is still true here only when the walk reached the document start
			// right after a dot or a dotted argument group. Every completed walk resets it first.
			context.StartsWithDot = startsWithDot;
			return context;
		}

		/// <summary>
		/// Evaluates a token read backwards inside an argument list and returns the updated argument count.
		/// </summary>
		private static int CountArgument(TextStream textStream, int closeParenthesisOffset, int parameterCount, ref IDomTypeReference[] genericTypeArguments)
		{
			// Called once for each token read backwards inside a group. It returns the number of
			// arguments seen so far, and a group with any content counts at least 1. For "(a,b)"
			// it reads b (1), the comma (2), then a (still 2).
			switch (textStream.Token.ID)
			{
				case OfTokenID:
					// "Of" counts as a type argument list only directly after the opening
					// parenthesis. The list is parsed forward, then the offset is put back so the
					// caller's backward loop resumes at the same place.
					if ((!textStream.IsAtDocumentStart) && (textStream.PeekTokenReverse().ID == OpenParenthesisTokenID))
					{
						int ofOffset = textStream.Offset;
						textStream.ReadToken();
						genericTypeArguments = GetTypeArguments(textStream, closeParenthesisOffset);

						// Restore the offset
						textStream.Offset = ofOffset;
					}
					return parameterCount;
				case CloseParenthesisTokenID:
					// A nested group is jumped over as a whole through its matching token, so
					// commas inside it are not counted.
					textStream.GoToPreviousMatchingToken(textStream.Token);
					return Math.Max(1, parameterCount);
				case CommaTokenID:
					// A comma adds an argument only once something after it has been counted. A
					// comma read while the count is still 0 adds nothing.
					if (parameterCount > 0)
						return parameterCount + 1;
					return parameterCount;
				default:
					return Math.Max(1, parameterCount);
			}
		}

		/// <summary>
		/// Moves the pending type arguments, indexer parameter counts and arguments text onto an item.
		/// </summary>
		private static void ApplyPendingArguments(DotNetContextItem item, ref IDomTypeReference[] genericTypeArguments, ref int[] indexerParameterCounts, ref string argumentsText)
		{
			// Each pending value moves to the item and its ref variable is cleared, so one group
			// is never attached to two items.
			item.GenericTypeArguments = genericTypeArguments;
			genericTypeArguments = null;
			item.IndexerParameterCounts = indexerParameterCounts;
			indexerParameterCounts = null;
			item.ArgumentsText = argumentsText;
			argumentsText = null;
		}

		#endregion

		#region GetXmlDocCommentContextAtOffset

		/// <summary>
		/// Determines the documentation comment tag context at the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <returns>A <see cref="VBContext"/> whose item, if any, is the enclosing documentation comment tag.</returns>
		private static VBContext GetXmlDocCommentContextAtOffset(Document document, int offset)
		{
			// Walks backwards from the start of the current token. A stack holds end tags seen on
			// the way, and each start tag cancels one of them. The first start tag found with an
			// empty stack is the enclosing element. For "<summary><c>x</c>|", the walk pushes c,
			// pops it at "<c>", and returns summary.
			TextStream textStream = document.GetTextStream(offset);
			textStream.GoToCurrentTokenStart();
			int targetOffset = textStream.Offset;
			Stack closedTags = new Stack();

			while (!textStream.IsAtDocumentStart)
			{
				textStream.GoToPreviousToken();
				switch (textStream.Token.ID)
				{
					case DocumentationCommentTagTokenID:
					{
						bool isStartTag, isEndTag;
						string tagName;
						SplitDocumentationTag(textStream.TokenText, out isStartTag, out isEndTag, out tagName);
						// Tags whose name is blank are ignored and do not change the stack.
						if (tagName.Trim().Length > 0)
						{
							if (isStartTag)
							{
								if (closedTags.Count == 0)
								{
									// The start tag of the enclosing element was found
									ArrayList items = new ArrayList();
									items.Add(new DotNetContextItem(DotNetContextItemType.DocumentationCommentParentTag, textStream.Token.TextRange, tagName));
									((DotNetContextItem)items[0]).TextRange = textStream.Token.TextRange;
									return new VBContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, items);
								}
								// Pops without comparing names, so pairing is by count only.
								closedTags.Pop();
							}
							else if (isEndTag)
								closedTags.Push(tagName.Trim());
						}
						break;
					}
					case WhitespaceTokenID:
					case LineTerminatorTokenID:
					case DocumentationCommentDelimiterTokenID:
					case DocumentationCommentTextTokenID:
						break;
					default:
						// Any token outside the documentation comment ends the search with no
						// parent tag item.
						return new VBContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, null);
				}
			}

			return new VBContext(null, document.Language, targetOffset, DotNetContextType.DocumentationCommentTag, null);
		}

		#endregion

		#region GetTypeArguments

		/// <summary>
		/// Reads the comma-separated type arguments that start at the current position of a <see cref="TextStream"/>.
		/// </summary>
		/// <param name="textStream">The text stream, positioned after the <c>Of</c> keyword.</param>
		/// <param name="endOffset">The offset at which reading stops.</param>
		/// <returns>The type references that were read, or <see langword="null"/> if none were found.</returns>
		private static IDomTypeReference[] GetTypeArguments(TextStream textStream, int endOffset)
		{
			// Reads forward from the token after Of until endOffset. Dots, identifiers and keyword
			// tokens are joined into one qualified name. The name ends at a comma or an opening
			// parenthesis, or at a closing parenthesis, which is consumed. For "(Of String,
			// List(Of Integer))" the result is String and List, and List holds Integer as a nested
			// argument.
			ArrayList typeReferences = new ArrayList();

			while (textStream.Offset < endOffset)
			{
				if (textStream.Token.IsWhitespace)
					textStream.GoToNextNonWhitespaceToken();

				// Only an identifier or a native type keyword can begin a type name. Anything else
				// adds nothing but still reaches the comma check below.
				if ((textStream.Token.ID == IdentifierTokenID) || (NativeTypes.IsNativeType(textStream.Token.ID)))
				{
					// Gather the qualified type name
					string typeName = textStream.Document.GetTokenText(textStream.Token);
					while (textStream.Offset < endOffset)
					{
						// The token is advanced before it is checked, so the first token's text,
						// already in typeName, is never appended twice.
						textStream.ReadToken();
						if (textStream.Token.IsWhitespace)
							continue;

						int tokenId = textStream.Token.ID;
						if ((tokenId == OpenParenthesisTokenID) || (tokenId == CommaTokenID))
							break;
						if (tokenId == CloseParenthesisTokenID)
						{
							textStream.ReadToken();
							break;
						}
						if ((tokenId == DotTokenID) || (tokenId == IdentifierTokenID) || ((tokenId >= FirstKeywordTokenID) && (tokenId <= LastKeywordTokenID)))
							typeName += textStream.Document.GetTokenText(textStream.Token);
					}

					if (typeName.Length > 0)
					{
						// Read nested type arguments
						IDomTypeReference[] nestedTypeArguments = null;
						// A name that stopped at an opening parenthesis has its own argument list.
						// The Of keyword is stepped over and the recursive call reads the inner
						// list up to the same endOffset.
						if (textStream.Token.ID == OpenParenthesisTokenID)
						{
							textStream.ReadToken();
							if (textStream.Token.ID == OfTokenID)
								textStream.ReadToken();
							nestedTypeArguments = GetTypeArguments(textStream, endOffset);
						}

						// Keywords are translated to type names before the reference is built.
						// Nested arguments are then given this reference as their parent node.
						TypeReference typeReference = new TypeReference(DotNetProjectResolver.TranslateKeyword(DotNetLanguage.VB, typeName), TextRange.Deleted);
						if (nestedTypeArguments != null)
						{
							IAstNode[] nodes = new IAstNode[nestedTypeArguments.Length];
							nestedTypeArguments.CopyTo(nodes, 0);
							foreach (IAstNode node in nodes)
								node.ParentNode = typeReference;
							typeReference.GenericTypeArguments.AddRange(nodes);
						}
						typeReferences.Add(typeReference);
					}
				}

				// Only a comma continues the list. After a nested list or a closing parenthesis,
				// reading stops.
				if (textStream.Token.ID != CommaTokenID)
					break;

				textStream.ReadToken();
				if (textStream.Token.IsWhitespace)
					textStream.GoToNextNonWhitespaceToken();
			}

			// Returning null rather than an empty array matters, because callers test for null to
			// tell a type argument list from arguments.
			if (typeReferences.Count > 0)
				return (IDomTypeReference[])typeReferences.ToArray(typeof(IDomTypeReference));
			return null;
		}

		#endregion

		#region FindStandardModuleMember

		/// <summary>
		/// Finds a shared member of a standard module in the specified namespace whose name matches the first item.
		/// </summary>
		private IDomMember FindStandardModuleMember(DotNetProjectResolver projectResolver, string namespaceName)
		{
			// Standard modules are searched in the order the resolver returns them, and the first
			// one with a shared member named like the first item wins. The name is always taken
			// from Items[0], so this lookup serves only the start of a chain.
			ICollection standardModules = projectResolver.GetStandardModules(TypeDeclarationNode, namespaceName, DomBindingFlags.Default);
			foreach (IDomType standardModule in standardModules)
			{
				IDomMember member = projectResolver.GetMember(TypeDeclarationNode, standardModule, Items[0].Text, DomBindingFlags.Static | DomBindingFlags.ExcludeIndexers | GetLookupBindingFlags(0) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable);
				if (member != null)
					return member;
			}
			return null;
		}

		#endregion

		#region ValidExpressionState

		/// <summary>
		/// Returns whether the specified token lies within an XML documentation comment.
		/// </summary>
		private static bool ValidExpressionState(IToken token)
		{
			// The three documentation-comment token IDs count regardless of their lexical state.
			// Any other token counts only in the documentation-comment lexical state.
			switch (token.ID)
			{
				case DocumentationCommentDelimiterTokenID:
				case DocumentationCommentTextTokenID:
				case DocumentationCommentTagTokenID:
					return true;
			}
			return (token.LexicalStateID == DocumentationCommentLexicalStateID);
		}

		#endregion

		#region ResolveArguments

		/// <summary>
		/// Resolves the argument types of the specified item.
		/// </summary>
		internal override void ResolveArguments(DotNetContextItem item, IDomType contextType)
		{
			// Results are cached on the item. A second call returns at once, even if some
			// arguments resolved to null.
			if (item.ResolvedArguments != null)
				return;

			// The argument text is parsed only when no parsed arguments exist yet, and only for a
			// VBSyntaxLanguage. With another language the item stays unresolved.
			if ((item.UnresolvedArguments == null) && (item.ArgumentsText != null))
			{
				VBSyntaxLanguage language = Language as VBSyntaxLanguage;
				if (language == null)
					return;

				// Parse the arguments text
				ITextBufferReader reader = new StringTextBufferReader(item.ArgumentsText, 0, 0);
				MergableLexicalParserManager manager = new MergableLexicalParserManager(reader, language, StringDecoder.ep(""));
				DocumentationCommentParser lexicalParser = new DocumentationCommentParser(language, manager);
				lexicalParser.InitializeTokens();
				VisualBasicSemanticParser semanticParser = new VisualBasicSemanticParser(lexicalParser);
				// Each top-level node of the parsed text becomes one argument. Nodes that are not
				// expressions leave a null slot, and that slot's resolved type also stays null.
				IAstNodeList arguments = semanticParser.BuildCompilationUnit();
				if ((arguments != null) && (arguments.Count > 0))
				{
					item.UnresolvedArguments = new Expression[arguments.Count];
					for (int index = 0; index < item.UnresolvedArguments.Length; index++)
						item.UnresolvedArguments[index] = arguments[index] as Expression;
				}
			}

			if (item.UnresolvedArguments != null)
			{
				item.ResolvedArguments = new IDomTypeReference[item.UnresolvedArguments.Length];
				for (int index = 0; index < item.ResolvedArguments.Length; index++)
				{
					Expression argument = item.UnresolvedArguments[index];
					if (argument != null)
						item.ResolvedArguments[index] = ExpressionResolver.Resolve(this, contextType, argument);
				}
			}
		}

		#endregion

		#region ResolveForCode

		/// <summary>
		/// Resolves the context items against the compilation unit and project.
		/// </summary>
		/// <param name="document">The document that contains the context.</param>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to which the <paramref name="document"/> belongs.</param>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to use to resolve context information.</param>
		internal override void ResolveForCode(Document document, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver)
		{
			// The unit and resolver are stored before any early return, so even a None context
			// keeps them.
			CompilationUnit = compilationUnit;
			ProjectResolver = projectResolver;
			if ((compilationUnit == null) || (IsEmpty()))
			{
				Type = DotNetContextType.None;
				return;
			}

			// ContainingNode is the node that contains the target offset. Both branches below and
			// the import lookup start from it.
			ContainingNode = compilationUnit.GetContainingNode(TargetOffset);
			if (Type == DotNetContextType.DocumentationCommentTag)
			{
				// Find the declaration that follows the documentation comment
				IAstNode node = new AstNodeLocator().FindNodeAtOrAfter(compilationUnit, TargetOffset);
				if ((node is AstNode) && (node.StartOffset >= TargetOffset))
				{
					if ((((AstNode)node).NodeCategory != DotNetNodeCategory.TypeDeclaration) && (TargetOffset < node.ParentNode.StartOffset))
						node = node.ParentNode as AstNode;

					if ((node.ParentNode == null) || ((node.ParentNode is IBlockAstNode) && (TargetOffset >= ((IBlockAstNode)node.ParentNode).BlockStartOffset)))
					{
						if (node is IDomMember)
							MemberDeclarationNode = (IDomMember)node;
						else if (node is IDomType)
							TypeDeclarationNode = (IDomType)node;
					}
				}
			}
			else
			{
				// Determine the containing type
				TypeDeclarationNode = ContainingNode as TypeDeclaration;
				if ((TypeDeclarationNode == null) && (ContainingNode is AstNode))
					TypeDeclarationNode = ((AstNode)ContainingNode).ParentTypeDeclaration;
				if (TypeDeclarationNode != null)
					TypeDeclarationNode = TypeDeclarationNode.Resolve(projectResolver);

				// Determine the containing member
				MemberDeclarationNode = ContainingNode as IDomMember;
				if ((MemberDeclarationNode == null) && (ContainingNode != null))
				{
					// The nearest member ancestor is used. A local variable declarator counts as a
					// member, so it is skipped to the enclosing member, and a type declaration is
					// never kept as the member.
					MemberDeclarationNode = ContainingNode.FindAncestor(typeof(IDomMember)) as IDomMember;
					if ((MemberDeclarationNode is VariableDeclarator) && (((VariableDeclarator)MemberDeclarationNode).IsLocal))
						MemberDeclarationNode = ((AstNode)MemberDeclarationNode).FindAncestor(typeof(IDomMember)) as IDomMember;
				}
				if ((MemberDeclarationNode != null) && (((AstNode)MemberDeclarationNode).NodeCategory == DotNetNodeCategory.TypeDeclaration))
					MemberDeclarationNode = null;

				// No context within the name of a member declaration
				if ((MemberDeclarationNode is TypeMemberDeclaration) && (((TypeMemberDeclaration)MemberDeclarationNode).Name != null) &&
					(((TypeMemberDeclaration)MemberDeclarationNode).Name.Contains(TargetOffset)))
				{
					Type = DotNetContextType.None;
					return;
				}

				if (StartsWithDot)
				{
					// The count before prefixing shows whether the With expression added any
					// items. If it added none, the dotted access cannot be resolved and the
					// context becomes None.
					int itemCount = (Items != null ? Items.Length : 0);

					// Prefix the items with the expression of the enclosing With block
					if (MemberDeclarationNode != null)
					{
						WithStatement withStatement = ContainingNode as WithStatement;
						if (withStatement == null)
							withStatement = ContainingNode.FindAncestor(typeof(WithStatement)) as WithStatement;
						// Only With expressions that are simple names or invocations are expanded.
						// Their context is computed recursively at the expression's last
						// character, and its items are inserted first. For "With customer"
						// followed by ".Name", the items become customer, Name.
						if ((withStatement != null) && ((withStatement.Expression is SimpleName) || (withStatement.Expression is InvocationExpression)))
						{
							VBContext withContext = GetContextAtOffset(document, withStatement.Expression.EndOffset - 1, compilationUnit, projectResolver);
							if ((withContext.Type != DotNetContextType.None) && (withContext.Items != null) && (withContext.Items.Length > 0))
								InsertItems(0, withContext.Items);
						}
					}

					if ((Items != null ? Items.Length : 0) == itemCount)
					{
						Type = DotNetContextType.None;
						return;
					}
					Type = DotNetContextType.NamespaceTypeOrMember;
				}
			}

			// Attach generic type arguments to the containing node
			if (Items != null)
			{
				// Type arguments built by GetTypeArguments have no parent at the top level. Each
				// one is given the containing node as its parent so it sits in the compilation
				// unit's tree.
				foreach (DotNetContextItem item in Items)
				{
					if (item.GenericTypeArguments != null)
					{
						foreach (IDomTypeReference typeArgument in item.GenericTypeArguments)
							((IAstNode)typeArgument).ParentNode = ContainingNode;
					}
				}
			}

			string[] importedNamespaces;
			Hashtable namespaceAliases;
			// Imports visible at the containing node. The aliases are used only by
			// ResolveMemberAccess.
			compilationUnit.GetImportedNamespaces(ContainingNode, out importedNamespaces, out namespaceAliases);
			ImportedNamespaces = importedNamespaces;

			switch (Type)
			{
				// Literal and general code contexts need nothing beyond the imports.
				case DotNetContextType.AnyCode:
				case DotNetContextType.DecimalIntegerLiteral:
				case DotNetContextType.HexadecimalIntegerLiteral:
					return;
				case DotNetContextType.DocumentationCommentTag:
					DocumentationComment = GetDocumentationCommentText(document);
					return;
				case DotNetContextType.AsType:
				case DotNetContextType.BaseMemberAccess:
				case DotNetContextType.IsTypeOfType:
				case DotNetContextType.NamespaceTypeOrMember:
				case DotNetContextType.NewObjectDeclaration:
				case DotNetContextType.ThisMemberAccess:
				case DotNetContextType.TryCastType:
				case DotNetContextType.TypeOfType:
					// Without a resolver or items, type-position contexts keep their Type, while
					// member-access and name contexts become None.
					if ((projectResolver == null) || (Items == null))
					{
						switch (Type)
						{
							case DotNetContextType.AsType:
							case DotNetContextType.IsTypeOfType:
							case DotNetContextType.NewObjectDeclaration:
							case DotNetContextType.TryCastType:
							case DotNetContextType.TypeOfType:
								break;
							default:
								Type = DotNetContextType.None;
								break;
						}
						return;
					}
					ResolveMemberAccess(projectResolver, importedNamespaces, namespaceAliases);
					return;
				// MyBase resolves to the declared base type. When no base type is declared, a
				// reference built from the StringDecoder.ep name is used instead. An item with
				// indexer counts tries the base type's indexer first and, if one is found, becomes
				// a BaseMemberAccess.
				case DotNetContextType.BaseAccess:
				{
					if (TypeDeclarationNode == null)
						break;
					IDomTypeReference baseTypeReference = TypeDeclarationNode.BaseType;
					if (baseTypeReference == null)
						baseTypeReference = new TypeReference(StringDecoder.ep(""), TextRange.Deleted);
					IDomType baseType = baseTypeReference.Resolve(projectResolver);
					if (baseType == null)
						break;
					if (Items[0].IndexerParameterCounts != null)
					{
						Items[0].ResolvedInfo = ResolveArrayTarget(projectResolver, baseType, 0, false);
						if (Items[0].ResolvedInfo != null)
						{
							Items[0].Type = DotNetContextItemType.Member;
							Type = DotNetContextType.BaseMemberAccess;
							return;
						}
					}
					Items[0].ResolvedInfo = baseType;
					return;
				}
				// Items[1] is resolved to the native type through the resolver, while Items[0]
				// keeps its namespace text as its resolved value.
				case DotNetContextType.NativeType:
				{
					IDomType nativeType = null;
					if (projectResolver != null)
						nativeType = projectResolver.GetNativeType(StringDecoder.ep("") + Items[1].Text);
					if (nativeType == null)
						break;
					Items[0].ResolvedInfo = Items[0].Text;
					Items[1].ResolvedInfo = nativeType;
					return;
				}
				// A string literal resolves to the native type named by the StringDecoder.ep call,
				// or to that type's indexer when the literal is indexed.
				case DotNetContextType.StringLiteral:
					if (projectResolver == null)
					{
						Type = DotNetContextType.None;
						return;
					}
					if (Items[0].IndexerParameterCounts != null)
					{
						Items[0].ResolvedInfo = ResolveArrayTarget(projectResolver, projectResolver.GetNativeType(StringDecoder.ep("")), 0, false);
						if (Items[0].ResolvedInfo != null)
						{
							Items[0].Type = DotNetContextItemType.Member;
							Type = DotNetContextType.NamespaceTypeOrMember;
							return;
						}
					}
					Items[0].ResolvedInfo = projectResolver.GetNativeType(StringDecoder.ep(""));
					return;
				case DotNetContextType.ThisAccess:
					if (TypeDeclarationNode == null)
						break;
					if (Items[0].IndexerParameterCounts != null)
					{
						Items[0].ResolvedInfo = ResolveArrayTarget(projectResolver, TypeDeclarationNode, 0, false);
						if (Items[0].ResolvedInfo != null)
						{
							Items[0].Type = DotNetContextItemType.Member;
							Type = DotNetContextType.ThisMemberAccess;
							return;
						}
					}
					Items[0].ResolvedInfo = TypeDeclarationNode;
					return;
				// Each item resolves to the name built so far, with the StringDecoder.ep text
				// placed between parts. Items A, B, C resolve to A, then A and B joined, then all
				// three joined.
				case DotNetContextType.UsingDeclaration:
					if (Items != null)
					{
						StringBuilder namespaceName = new StringBuilder();
						foreach (DotNetContextItem item in Items)
						{
							if (namespaceName.Length > 0)
								namespaceName.Append(StringDecoder.ep("/"));
							namespaceName.Append(item.Text);
							item.Type = DotNetContextItemType.Namespace;
							item.ResolvedInfo = namespaceName.ToString();
						}
					}
					return;
			}

			// Reached through the break statements above, whenever a resolution step found
			// nothing.
			Type = DotNetContextType.None;
		}

		/// <summary>
		/// Gathers the text of the documentation comment that surrounds the target offset.
		/// </summary>
		private string GetDocumentationCommentText(Document document)
		{
			// Walks back to the first token of the comment block, then forward, collecting text
			// and tag tokens until a token outside the comment appears. An empty string results
			// when the document is null.
			StringBuilder text = new StringBuilder();
			if (document != null)
			{
				TextStream textStream = document.GetTextStream(TargetOffset);

				// Move back to the start of the comment
				bool isOutsideComment = false;
				// PeekTokenReverse looks at the previous token without moving, so the stream stops
				// on the first token that belongs to the comment.
				while (!textStream.IsAtDocumentStart)
				{
					switch (textStream.PeekTokenReverse().ID)
					{
						case WhitespaceTokenID:
						case LineTerminatorTokenID:
						case DocumentationCommentDelimiterTokenID:
						case DocumentationCommentTextTokenID:
						case DocumentationCommentTagTokenID:
							break;
						default:
							isOutsideComment = true;
							break;
					}
					if (isOutsideComment)
						break;
					textStream.ReadTokenReverse();
				}

				// Read the comment text
				isOutsideComment = false;
				while (!textStream.IsAtDocumentEnd)
				{
					switch (textStream.Token.ID)
					{
						case LineTerminatorTokenID:
							// Each line terminator is replaced by the StringDecoder.ep text.
							// Delimiters and whitespace tokens are left out of the result.
							text.Append(StringDecoder.ep("!"));
							break;
						case DocumentationCommentTextTokenID:
						case DocumentationCommentTagTokenID:
							text.Append(textStream.TokenText);
							break;
						case WhitespaceTokenID:
						case DocumentationCommentDelimiterTokenID:
							break;
						default:
							isOutsideComment = true;
							break;
					}
					if (isOutsideComment)
						break;
					textStream.ReadToken();
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Resolves each item of a member access chain.
		/// </summary>
		private void ResolveMemberAccess(DotNetProjectResolver projectResolver, string[] importedNamespaces, Hashtable namespaceAliases)
		{
			// index is the item being resolved. name accumulates the qualified name of an
			// unresolved prefix. isStaticAccess means the next member must be shared because a
			// type or namespace precedes it. isResolved is set once a current type is known.
			int index = 0;
			StringBuilder name = new StringBuilder();
			bool isStaticAccess = false;
			bool isResolved = false;
			IDomType currentType = null;

			switch (Type)
			{
				// MyBase and Me chains resolve their first item before the loop. An indexed first
				// item takes the indexer's return type, and the loop then starts at index 1.
				case DotNetContextType.BaseMemberAccess:
				{
					if (TypeDeclarationNode == null)
					{
						Type = DotNetContextType.None;
						return;
					}
					IDomTypeReference baseTypeReference = TypeDeclarationNode.BaseType;
					if (baseTypeReference == null)
						baseTypeReference = new TypeReference(StringDecoder.ep(""), TextRange.Deleted);
					IDomType baseType = baseTypeReference.Resolve(projectResolver);
					if ((baseType != null) && (Items[index].IndexerParameterCounts != null))
					{
						Items[index].ResolvedInfo = ResolveArrayTarget(projectResolver, baseType, index, false);
						IDomMember indexer = Items[index].ResolvedInfo as IDomMember;
						if ((indexer != null) && (indexer.ReturnType != null))
						{
							Items[index].Type = DotNetContextItemType.Member;
							baseType = projectResolver.ResolveConstructedReturnType(this, index, baseType);
						}
						else
							Items[index].ResolvedInfo = baseType;
					}
					else
						Items[index].ResolvedInfo = baseType;

					if (baseType == null)
					{
						Type = DotNetContextType.None;
						return;
					}
					name.Append(baseType.FullName);
					currentType = baseType;
					isResolved = true;
					index++;
					break;
				}
				case DotNetContextType.ThisMemberAccess:
				{
					if ((TypeDeclarationNode != null) && (Items[index].IndexerParameterCounts != null))
					{
						Items[index].ResolvedInfo = ResolveArrayTarget(projectResolver, TypeDeclarationNode, index, false);
						IDomMember indexer = Items[index].ResolvedInfo as IDomMember;
						if ((indexer != null) && (indexer.ReturnType != null))
						{
							Items[index].Type = DotNetContextItemType.Member;
							TypeDeclarationNode = projectResolver.ResolveConstructedReturnType(this, index, TypeDeclarationNode);
						}
						else
							Items[index].ResolvedInfo = TypeDeclarationNode;
					}
					else
						Items[index].ResolvedInfo = TypeDeclarationNode;

					if (TypeDeclarationNode == null)
					{
						Type = DotNetContextType.None;
						return;
					}
					name.Append(TypeDeclarationNode.FullName);
					currentType = TypeDeclarationNode;
					isResolved = true;
					index++;
					break;
				}
			}

			// Each item is resolved in turn. Any item that cannot be bound sets Type to None and
			// stops resolution.
			for (; index < Items.Length; index++)
			{
				if (isResolved)
				{
					// Resolve a member of the current type
					if (currentType == null)
					{
						Type = DotNetContextType.None;
						return;
					}

					// A delegate followed by more items is invoked through a member item inserted
					// before the current one, which continues from the method's return type. After
					// the insert, the continue advances index to the original item, now one place
					// later.
					if (currentType.Type == DomTypeType.Delegate)
					{
						IDomMember invokeMethod = currentType.GetMember(new IDomType[] { currentType }, StringDecoder.ep(""), DomBindingFlags.Public | DomBindingFlags.Instance);
						if ((invokeMethod != null) && (invokeMethod.ReturnType != null))
						{
							DotNetContextItem invokeItem = new DotNetContextItem(DotNetContextItemType.Member, new TextRange(Items[index].TextRange.StartOffset), StringDecoder.ep(""));
							invokeItem.ResolvedInfo = invokeMethod;
							InsertItems(index, new DotNetContextItem[] { invokeItem });
							currentType = projectResolver.ResolveConstructedReturnType(this, index, currentType);
							continue;
						}
					}

					IDomMember member = projectResolver.GetBestMember(TypeDeclarationNode, currentType, Items[index].Text,
						DomBindingFlags.ExcludeIndexers | (isStaticAccess ? DomBindingFlags.Static : DomBindingFlags.Instance) | GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable, this, index);
					// Extension members are tried only for instance access, never after a type
					// name.
					if ((member == null) && (!isStaticAccess))
						member = projectResolver.FindExtensionMember(TypeDeclarationNode, importedNamespaces, currentType, Items[index].Text, DomBindingFlags.Instance | GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes);

					if (member != null)
					{
						if (Type == DotNetContextType.NewObjectDeclaration)
							Type = DotNetContextType.NamespaceTypeOrMember;
						Items[index].Type = DotNetContextItemType.Member;
						Items[index].ResolvedInfo = member;
						isStaticAccess = false;
						if (member.ReturnType != null)
						{
							currentType = projectResolver.ResolveConstructedReturnType(this, index, currentType);
							// For a method, one parameter count is taken as its own call, so
							// indexing is resolved only when there are more counts. Any other
							// member is indexed whenever it has counts.
							if ((currentType != null) && (Items[index].IndexerParameterCounts != null) && ((member.MemberType != DomMemberType.Method) || (Items[index].IndexerParameterCounts.Length > 1)))
								currentType = ResolveIndexer(projectResolver, currentType, ref index, member);
						}
						else
							currentType = null;
						continue;
					}

					// Try a nested type
					if (name.Length > 0)
						name.Append(StringDecoder.ep("/"));
					name.Append(Items[index].Text);
					// A name that is not a member is tried as a nested type. The lookup ignores
					// case, and the type allows only shared access unless it follows New.
					currentType = projectResolver.GetType(this, name.ToString(), DomBindingFlags.IgnoreCase);
					if (currentType == null)
					{
						Type = DotNetContextType.None;
						return;
					}
					Items[index].Type = DotNetContextItemType.Type;
					Items[index].ResolvedInfo = currentType;
					isStaticAccess = (Type != DotNetContextType.NewObjectDeclaration);
					continue;
				}

				if (name.Length > 0)
					name.Append(StringDecoder.ep("/"));
				name.Append(Items[index].Text);

				// String literals
				if ((index == 0) && (Items[index].Type == DotNetContextItemType.StringLiteral))
				{
					currentType = projectResolver.GetNativeType(StringDecoder.ep(""));
					if (currentType != null)
					{
						Items[index].ResolvedInfo = currentType;
						isResolved = true;
						continue;
					}
				}

				// The first item is tried in order as a local or parameter, a member of the
				// containing type, then a shared member of any enclosing type.
				if ((index == 0) && (TypeDeclarationNode != null))
				{
					// Local variables and parameters
					currentType = FindLocalDeclarationType(projectResolver, name.ToString(), index);
					if (currentType != null)
					{
						if (Items[index].IndexerParameterCounts != null)
							currentType = ResolveIndexer(projectResolver, currentType, ref index, currentType);
						else
							Items[index].ResolvedInfo = currentType;
						isResolved = true;
						continue;
					}

					// Members of the containing type
					currentType = TypeDeclarationNode;
					// The lookup always includes shared members. A member is accepted only if it
					// is a constructor exactly when the context follows New.
					IDomMember member = projectResolver.GetBestMember(currentType, currentType, Items[index].Text,
						DomBindingFlags.ExcludeIndexers | DomBindingFlags.Static | (isStaticAccess ? DomBindingFlags.Static : DomBindingFlags.Instance) | GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable, this, index);
					if ((member == null) && (!isStaticAccess))
						member = projectResolver.FindExtensionMember(currentType, importedNamespaces, currentType, Items[index].Text, DomBindingFlags.Instance | GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes);

					if ((member != null) && ((Type == DotNetContextType.NewObjectDeclaration) == (member.MemberType == DomMemberType.Constructor)))
					{
						isResolved = true;
						Items[index].Type = DotNetContextItemType.Member;
						Items[index].ResolvedInfo = member;
						isStaticAccess = false;
						// index is advanced after AddTypeLevel gets the current position, so the
						// return-type resolution and the indexer check use the next position.
						AddTypeLevel(index++, currentType);
						if (member.ReturnType != null)
						{
							currentType = projectResolver.ResolveConstructedReturnType(this, index, currentType);
							if ((currentType != null) && (Items[index].IndexerParameterCounts != null) && ((member.MemberType != DomMemberType.Method) || (Items[index].IndexerParameterCounts.Length > 1)))
								currentType = ResolveIndexer(projectResolver, currentType, ref index, member);
						}
						else
							currentType = null;
						continue;
					}

					// Shared members of the declaring types
					IDomType declaringType = TypeDeclarationNode.DeclaringType as IDomType;
					// Walks outward through the enclosing types and takes the first shared member
					// found. Leaving the loop with a non-null declaringType means a match was
					// found.
					while (declaringType != null)
					{
						member = projectResolver.GetMember(currentType, declaringType, Items[index].Text, DomBindingFlags.Static | DomBindingFlags.ExcludeIndexers | GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable);
						if (member != null)
						{
							isResolved = true;
							Items[index].Type = DotNetContextItemType.Member;
							Items[index].ResolvedInfo = member;
							isStaticAccess = true;
							currentType = null;
							if (member.ReturnType != null)
								currentType = projectResolver.ResolveConstructedReturnType(this, index, declaringType);
							break;
						}
						declaringType = declaringType.DeclaringType as IDomType;
					}
					if (declaringType != null)
						continue;
				}

				// Types
				int genericArgumentCount = 0;
				// A generic name is looked up with a suffix made of the StringDecoder.ep text and
				// the argument count. A constructed type is built only when the count equals the
				// definition's parameter count.
				if ((Items[index].GenericTypeArguments != null) && (Items[index].GenericTypeArguments.Length > 0))
					genericArgumentCount = Items[index].GenericTypeArguments.Length;
				currentType = projectResolver.GetType(this, name.ToString() + (genericArgumentCount > 0 ? StringDecoder.ep("a") + genericArgumentCount : string.Empty), DomBindingFlags.Default);
				if (currentType != null)
				{
					if ((genericArgumentCount > 0) && (currentType.IsGenericTypeDefinition))
					{
						ICollection typeParameters = currentType.GenericTypeArguments;
						if ((typeParameters != null) && (genericArgumentCount == typeParameters.Count))
							currentType = new ConstructedGenericType(currentType, Items[index].GenericTypeArguments);
					}
					Items[index].Type = DotNetContextItemType.Type;
					Items[index].ResolvedInfo = currentType;
					isResolved = true;
					isStaticAccess = (Type != DotNetContextType.NewObjectDeclaration);
					continue;
				}

				if (index == 0)
				{
					// Namespace aliases
					if (namespaceAliases.ContainsKey(Items[index].Text))
					{
						name.Remove(name.Length - Items[index].Text.Length, Items[index].Text.Length);
						name.Append(namespaceAliases[Items[index].Text]);
						Items[index].Type = DotNetContextItemType.NamespaceAlias;
						Items[index].ResolvedInfo = name.ToString();
						isStaticAccess = true;
						continue;
					}

					// Standard module members
					IDomMember moduleMember = FindStandardModuleMember(projectResolver, string.Empty);
					if (moduleMember == null)
					{
						foreach (string importedNamespace in ImportedNamespaces)
						{
							moduleMember = FindStandardModuleMember(projectResolver, importedNamespace);
							if (moduleMember != null)
								break;
						}
					}
					if (moduleMember != null)
					{
						Items[index].Type = DotNetContextItemType.Member;
						Items[index].ResolvedInfo = moduleMember;
						isStaticAccess = true;
						currentType = null;
						if (moduleMember.ReturnType != null)
							currentType = moduleMember.ReturnType.Resolve(projectResolver);
						continue;
					}
				}

				// Namespaces
				if (projectResolver.HasNamespace(name.ToString()))
				{
					Items[index].Type = DotNetContextItemType.Namespace;
					Items[index].ResolvedInfo = name.ToString();
					isStaticAccess = true;
					continue;
				}

				if (importedNamespaces != null)
				{
					bool isNamespaceFound = false;
					foreach (string importedNamespace in importedNamespaces)
					{
						if (projectResolver.HasNamespace(importedNamespace + StringDecoder.ep("/") + name))
						{
							Items[index].Type = DotNetContextItemType.Namespace;
							Items[index].ResolvedInfo = importedNamespace + StringDecoder.ep("/") + name;
							isStaticAccess = true;
							isNamespaceFound = true;
							break;
						}
					}
					if (isNamespaceFound)
						continue;
				}

				Type = DotNetContextType.None;
				return;
			}
		}

		/// <summary>
		/// Finds the type of the local variable or parameter with the specified name.
		/// </summary>
		private IDomType FindLocalDeclarationType(DotNetProjectResolver projectResolver, string name, int index)
		{
			// All locals and parameters in scope are compared with the name, ignoring case. The
			// first declaration whose type resolves wins and sets the item type. A same-named
			// declaration whose type fails to resolve is passed over.
			ArrayList declarations = new ArrayList();
			RecursivelyAddAllLocalVariablesAndParameters(this, declarations);
			IDomType declarationType = null;
			foreach (AstNode declaration in declarations)
			{
				if (string.Compare(GetNodeName(declaration), name, true) != 0)
					continue;

				if (declaration is VariableDeclarator)
				{
					VariableDeclarator variableDeclarator = (VariableDeclarator)declaration;
					declarationType = projectResolver.ResolveType(GetVariableTypeReference(variableDeclarator, TypeDeclarationNode));
					if (declarationType != null)
						Items[index].Type = (variableDeclarator.IsConstant ? DotNetContextItemType.Constant : DotNetContextItemType.Variable);
				}
				else if (declaration is ParameterDeclaration)
				{
					ParameterDeclaration parameterDeclaration = (ParameterDeclaration)declaration;
					IDomTypeReference parameterType = parameterDeclaration.ParameterType;
					// A lambda parameter's type is inferred through ExpressionResolver instead of
					// being read from its declaration.
					if (parameterDeclaration.ParentNode is LambdaExpression)
						parameterType = ExpressionResolver.GetLambdaParameterType(this, parameterDeclaration);
					declarationType = projectResolver.ResolveType(parameterType);
					if (declarationType != null)
						Items[index].Type = DotNetContextItemType.Parameter;
				}

				if (declarationType != null)
					break;
			}
			return declarationType;
		}

		/// <summary>
		/// Resolves the indexer or array access of the item at the specified index and returns the resulting type.
		/// </summary>
		private IDomType ResolveIndexer(DotNetProjectResolver projectResolver, IDomType type, ref int index, object unresolvedInfo)
		{
			// An array element type marks the item ArrayItem. An indexer marks it Member and
			// continues from the indexer's return type. Otherwise the item gets unresolvedInfo
			// back and the type is returned unchanged.
			Items[index].ResolvedInfo = ResolveArrayTarget(projectResolver, type, index, true);

			IDomType arrayItemType = Items[index].ResolvedInfo as IDomType;
			if (arrayItemType != null)
			{
				Items[index].Type = DotNetContextItemType.ArrayItem;
				return arrayItemType;
			}

			IDomMember indexer = Items[index].ResolvedInfo as IDomMember;
			if ((indexer != null) && (indexer.ReturnType != null))
			{
				Items[index].Type = DotNetContextItemType.Member;
				AddTypeLevel(index++, type);
				return projectResolver.ResolveConstructedReturnType(this, index, type);
			}

			Items[index].ResolvedInfo = unresolvedInfo;
			return type;
		}

		#endregion
	
		#region GetContextAtOffset
	
		/// <summary>
		/// Determines the context at the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to which the <paramref name="document"/> belongs.</param>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to use to resolve context information.</param>
		/// <returns>A <see cref="VBContext"/> that describes the context at the specified document offset.</returns>
		public static VBContext GetContextAtOffset(Document document, int offset, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver)
		{
			// Documentation comments are checked first. Other tokens yield a code context only in
			// the default lexical state, and the rest get an empty context.
			IToken tokenAtOffset = document.Tokens.GetTokenAtOffset(offset);

			// Special handling for XML documentation
			if (ValidExpressionState(tokenAtOffset))
			{
				// Get the context
				VBContext xmlDocContext = GetXmlDocCommentContextAtOffset(document, offset);
				xmlDocContext.ResolveForCode(document, compilationUnit, projectResolver);
				return xmlDocContext;
			}

			// Check that we are in the default lexical state
			if (tokenAtOffset.LexicalStateID == DefaultLexicalStateID)
			{
				// Get the context
				VBContext context = GetCodeContextAtOffset(document, offset);
				context.ResolveForCode(document, compilationUnit, projectResolver);
				return context;
			}

			return new VBContext(null, document.Language, offset);
		}

		#endregion

		#region GetContextBeforeOffset

		/// <summary>
		/// Determines the context at the point immediately before the specified document offset.
		/// </summary>
		/// <param name="document">The document to evaluate.</param>
		/// <param name="offset">The document offset to evaluate.</param>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to which the <paramref name="document"/> belongs.</param>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to use to resolve context information.</param>
		/// <param name="commitUncommittedContexts">Whether uncommitted context types are allowed.</param>
		/// <returns>A <see cref="VBContext"/> that describes the context at the document position immediately before the specified document offset.</returns>
		public static VBContext GetContextBeforeOffset(Document document, int offset, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver, bool commitUncommittedContexts)
		{
			// An offset at a token start means the caret follows the previous token, so the stream
			// steps back to it. Otherwise it moves to the start of the token that contains the
			// offset.
			TextStream textStream = document.GetTextStream(offset);

			// Move to the token before the offset
			if (offset == textStream.Token.StartOffset)
				textStream.ReadTokenReverse();
			else
				textStream.Offset = textStream.Token.StartOffset;

			int expressionOffset = -1;

			// Special handling for XML documentation
			if (ValidExpressionState(textStream.Token))
			{
				VBContext xmlDocContext = GetXmlDocCommentContextAtOffset(document, textStream.Offset);
				string tagText = string.Empty;
				if (textStream.Token.ID == DocumentationCommentTagTokenID)
				{
					bool startsWithBracket = (textStream.Character == '<');
					// After "<" the typed tag name runs from the next character to the offset. For
					// "<sum|" the range covers "sum". An empty name passes the letter check, so a
					// bare "<" is accepted.
					xmlDocContext.InitializationTextRange = new TextRange(textStream.Offset + (startsWithBracket ? 1 : 0), offset);
					if (xmlDocContext.InitializationTextRange.Length > 0)
						tagText = document.GetSubstring(xmlDocContext.InitializationTextRange);

					// Only tag names made of letters are accepted
					bool isValidTagName = true;
					foreach (char character in tagText)
					{
						if (!char.IsLetter(character))
						{
							isValidTagName = false;
							break;
						}
					}
					if (!isValidTagName)
						return new VBContext(null, document.Language, offset);
				}
				xmlDocContext.ResolveForCode(document, compilationUnit, projectResolver);
				return xmlDocContext;
			}

			// Only code in the default lexical state has a context
			if (textStream.Token.LexicalStateID != DefaultLexicalStateID)
				return new VBContext(null, document.Language, offset);

			// Comments and literals have no context
			switch (textStream.Token.ID)
			{
				case 6:
				case 7:
				case 15:
				case 16:
				case 17:
					return new VBContext(null, document.Language, offset);
			}

			TextRange initializationTextRange = TextRange.Deleted;
			// An identifier being typed becomes the InitializationTextRange, and the walk
			// continues from the token before it. For "obj.Na|" the range covers "Na".
			if (textStream.Token.ID == IdentifierTokenID)
			{
				initializationTextRange = textStream.Token.TextRange;
				textStream.ReadTokenReverse();
			}

			// Find the end of the expression that precedes the offset
			bool wasAtDocumentStart = textStream.IsAtDocumentStart;
			// wasAtDocumentStart lets the token at the document start be examined once before the
			// loop ends.
			while ((!wasAtDocumentStart) || (!textStream.IsAtDocumentStart))
			{
				wasAtDocumentStart = textStream.IsAtDocumentStart;
				int tokenId = textStream.Token.ID;
				if (tokenId == DotTokenID)
				{
					// The context is taken at the character before the dot, that is, at the end of
					// the qualifying expression.
					expressionOffset = textStream.Offset - 1;
					break;
				}
				if ((tokenId == AsTokenID) || (tokenId == NewTokenID) || (tokenId == ImportsTokenID))
				{
					expressionOffset = textStream.Token.StartOffset;
					break;
				}
				// An opening parenthesis counts only when committing. The context is then the
				// expression being called, just before the parenthesis.
				if ((commitUncommittedContexts) && (tokenId == OpenParenthesisTokenID))
				{
					expressionOffset = textStream.Offset - 1;
					break;
				}
				// Any other non-whitespace token leaves expressionOffset at -1, and the result is
				// a general AnyCode context.
				if (tokenId != WhitespaceTokenID)
					break;
				textStream.ReadTokenReverse();
			}

			// Create the return context
			VBContext context = new VBContext(null, document.Language, offset, DotNetContextType.AnyCode, null);
			if (expressionOffset >= 0)
				context = GetCodeContextAtOffset(document, expressionOffset);
			context.InitializationTextRange = initializationTextRange;
			context.ResolveForCode(document, compilationUnit, projectResolver);

			// A delegate that is being invoked gets its invoke method appended
			if (context.TargetItem != null)
			{
				IDomType targetType = context.TargetItem.ResolvedInfo as IDomType;
				if ((targetType != null) && (targetType.Type == DomTypeType.Delegate))
				{
					// An invocation is assumed when committing. Otherwise the characters from the
					// target's end to the offset are scanned for "(".
					bool isInvoked = commitUncommittedContexts;
					if (!isInvoked)
					{
						textStream.Offset = context.TargetItem.TextRange.EndOffset;
						while (textStream.Offset < offset)
						{
							if (textStream.ReadCharacter() == '(')
							{
								isInvoked = true;
								break;
							}
						}
					}

					if (isInvoked)
					{
						IDomMember invokeMethod = targetType.GetMember(null, StringDecoder.ep(""), DomBindingFlags.Public | DomBindingFlags.Instance);
						if (invokeMethod != null)
						{
							// The invoke method item has an empty range at the target's end and is
							// appended after all other items.
							DotNetContextItem invokeItem = new DotNetContextItem(DotNetContextItemType.Member, new TextRange(context.TargetItem.TextRange.EndOffset), StringDecoder.ep(""));
							invokeItem.ResolvedInfo = invokeMethod;
							context.InsertItems(context.Items.Length, new DotNetContextItem[] { invokeItem });
						}
					}
				}
			}

			// Determine the text range of the argument list
			if ((commitUncommittedContexts) && (context.TargetItem != null))
			{
				bool isInvocation = false;
				// expressionOffset + 1 is the opening parenthesis found by the walk above. Only
				// resolved members, or types after New, count as invocations.
				if (document[expressionOffset + 1] == '(')
				{
					isInvocation = ((context.TargetItem.Type == DotNetContextItemType.Member) && (context.TargetItem.ResolvedInfo is IDomMember)) ||
						((context.Type == DotNetContextType.NewObjectDeclaration) && (context.TargetItem.ResolvedInfo is IDomType));
				}

				if (isInvocation)
				{
					// The scan starts after the parenthesis. Nested parentheses and braces are
					// jumped over through their matching tokens, and the scan ends at the first
					// token not allowed in an argument list.
					textStream.Offset = expressionOffset + 2;
					while (!textStream.IsAtDocumentEnd)
					{
						int tokenId = textStream.Token.ID;
						if ((tokenId == OpenParenthesisTokenID) || (tokenId == OpenCurlyBraceTokenID))
							textStream.GoToNextMatchingToken(textStream.Token);
						else if (!IsArgumentListToken(tokenId))
							break;
						textStream.ReadToken();
					}
					context.ParameterTextRange = new TextRange(expressionOffset + 2, textStream.Offset + 1);
				}
			}

			return context;
		}

		/// <summary>
		/// Returns whether the specified token may appear within an argument list.
		/// </summary>
		private static bool IsArgumentListToken(int tokenId)
		{
			// Token IDs that may appear inside an argument list, including those of the
			// Whitespace, Identifier, As, Me, New, Of, Comma, Dot and Equality constants. The
			// closing parenthesis is not included, so the scan in GetContextBeforeOffset ends at
			// the outer closing parenthesis.
			switch (tokenId)
			{
				case 4: case 6: case 7: case 11: case 12: case 13: case 14: case 15: case 16: case 17: case 20:
				case 39: case 41: case 42: case 43: case 44: case 45: case 46: case 47:
				case 51: case 52: case 53: case 54: case 55: case 56: case 57: case 58: case 60: case 61:
				case 64: case 65: case 66: case 67: case 68: case 69: case 70: case 71: case 73: case 74:
				case 79: case 81: case 92:
				case 98: case 100: case 105: case 110: case 112: case 113: case 114: case 115: case 118: case 119:
				case 121: case 122: case 123: case 127: case 128: case 131: case 133: case 134: case 137: case 138:
				case 143: case 144: case 161: case 166: case 167: case 171:
				case 178: case 181: case 182: case 183: case 185: case 187: case 195: case 198:
				case 205: case 206: case 208: case 209:
				case 213: case 214: case 215: case 216: case 217: case 218: case 219: case 220: case 221: case 222:
				case 225: case 226: case 227:
					return true;
				default:
					return false;
			}
		}

		#endregion
	
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether the language this context is used for is case-sensitive.
		/// </summary>
		/// <value><c>true</c> if the language this context is used for is case-sensitive; otherwise, <c>false</c>.</value>
		public override bool IsLanguageCaseSensitive
		{
			// Visual Basic names are case-insensitive, matching the case-insensitive type and
			// local lookups above.
			get { return false; }
		}

		#endregion
	}

}
