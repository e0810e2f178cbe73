namespace App.DotNetParsing {
internal partial class VisualBasicSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

	/// <summary>Matches zero or more <c>Modifiers</c>.</summary>
	/// <param name="modifiers">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers"/> that were matched.</param>
	/// <returns><c>true</c> if zero or more <c>Modifiers</c> were matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchModifiers(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers) {
		modifiers = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.None;
		while (IsInMultiMatchSet(0, LookAheadToken)) {
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifier;
			if (!MatchModifier(out modifier)) return false; // Back-up and return false
			else modifiers |= modifier;
		}
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>QualifiedIdentifier</c>.</summary>
	/// <param name="qualifiedIdentifier">The matched <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier"/>.</param>
	/// <returns><c>true</c> if a <c>QualifiedIdentifier</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchQualifiedIdentifier(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier qualifiedIdentifier) {
		qualifiedIdentifier = null;
		int startOffset = LookAheadToken.StartOffset;
		textBuffer.Length = 0;
		if (TokenIs(LookAheadToken, 100)) {
			if (Match(100)) textBuffer.Append(StringDecoder.ep(""));
			if (!Match(206)) return false; // Back-up and return false
			else textBuffer.Append(StringDecoder.ep("/"));
			if (!MatchIdentifierOrKeyword(out qualifiedIdentifier)) return false; // Back-up and return false
			else textBuffer.Append(qualifiedIdentifier.Text);
		} else {
			if (!IsInMultiMatchSet(1, LookAheadToken)) return false; // Back-up and return false
			if (MatchSimpleIdentifier()) textBuffer.Append(TokenText);
		}
		while (IsMemberAccessAhead(false)) {
			if (!Match(206)) return false; // Back-up and return false
			AdvanceToNext();
			textBuffer.Append(StringDecoder.ep("/"));
			textBuffer.Append(TokenText);
		}
		qualifiedIdentifier = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier(textBuffer.ToString(), new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, Token.EndOffset));
		return true;
	}	
	/// <summary>Matches a <c>TypeParameterList</c>.</summary>
	/// <param name="typeParameters">The <see cref="QuaneniaSoftware.SyntaxEditor.AstNodeList"/> containing the matched type parameters.</param>
	/// <returns><c>true</c> if a <c>TypeParameterList</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchTypeParameterList(out QuaneniaSoftware.SyntaxEditor.AstNodeList typeParameters) {
		typeParameters = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
		if (!Match(199)) return false; // Back-up and return false
		if (!Match(138)) return false; // Back-up and return false
		QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference;
		if (!MatchTypeParameter(out typeReference)) return false; // Back-up and return false
		else typeParameters.Add(typeReference);
		while (TokenIs(LookAheadToken, 205)) {
			if (!Match(205)) return false; // Back-up and return false
			if (!MatchTypeParameter(out typeReference)) return false; // Back-up and return false
			else typeParameters.Add(typeReference);
		}
		Match(200);
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>TypeParameter</c>.</summary>
	/// <param name="typeReference">The matched <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference"/>.</param>
	/// <returns><c>true</c> if a <c>TypeParameter</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchTypeParameter(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference) {
		typeReference = null;
		if (!MatchSimpleIdentifier()) return false; // Back-up and return false
		typeReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference((TokenText), (Token.TextRange));
		typeReference.IsGenericParameter = true;
		if (TokenIs(LookAheadToken, 43)) {
			if (!Match(43)) return false; // Back-up and return false
			if (IsInMultiMatchSet(2, LookAheadToken)) {
				if (!MatchConstraint(typeReference)) return false; // Back-up and return false
			} else {
				if (!TokenIs(LookAheadToken, 201)) return false; // Back-up and return false
				Match(201);
				if (!MatchConstraint(typeReference)) return false; // Back-up and return false
				while (TokenIs(LookAheadToken, 205)) {
					if (!Match(205)) return false; // Back-up and return false
					if (!MatchConstraint(typeReference)) return false; // Back-up and return false
				}
				Match(202);
			}
		}
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>TypeParameterConstraint</c>.</summary>
	/// <param name="genericTypeReference">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference"/> containing the generic parameter to add the constraint to.</param>
	/// <returns><c>true</c> if a <c>TypeParameterConstraint</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchConstraint(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference genericTypeReference) {
		if (IsInMultiMatchSet(3, LookAheadToken)) {
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference;
			if (!MatchTypeName(out typeReference, false)) return false; // Back-up and return false
			if (genericTypeReference != null) genericTypeReference.GenericTypeParameterConstraints.Add(typeReference);
		} else {
			if (!TokenIs(LookAheadToken, 131)) return false; // Back-up and return false
			if (!Match(131)) return false; // Back-up and return false
			if (genericTypeReference != null) genericTypeReference.HasGenericParameterDefaultConstructorConstraint = true;
		}
		return true; // Successfully matched branch
	}	
	/// <summary>Matches zero or more <c>Attributes</c>.</summary>
	/// <param name="attributeSections">The <see cref="QuaneniaSoftware.SyntaxEditor.IAstNodeList"/> to add any matched attribute sections to.</param>
	/// <returns><c>true</c> if zero or more <c>Attributes</c> were matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchAttributes(QuaneniaSoftware.SyntaxEditor.IAstNodeList attributeSections) {
		while (TokenIs(LookAheadToken, 220)) {
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attributeSection = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection();
			attributeSection.StartOffset = LookAheadToken.StartOffset;
			if (!Match(220)) return false; // Back-up and return false
			if (!MatchAttributeList(attributeSection)) return false; // Back-up and return false
			Match(222);
			attributeSection.EndOffset = Token.EndOffset;
			attributeSections.Add(attributeSection);
			if (TokenIs(LookAheadToken, 205)) Match(205);
		}
		return true; // Successfully matched branch
	}	
	/// <summary>Matches an <c>AttributeList</c>.</summary>
	/// <param name="attributeSection">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection"/> to add the matched attributes to.</param>
	/// <returns><c>true</c> if an <c>AttributeList</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchAttributeList(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attributeSection) {
		if (!MatchAttribute(attributeSection)) return false; // Back-up and return false
		// Continue as long as a comma is followed by another attribute
		while (TokenIs(LookAheadToken, 205) && (IsIdentifierToken(GetLookAheadToken(2)) || TokenIs(GetLookAheadToken(2), 100))) {
			if (!Match(205)) return false; // Back-up and return false
			if (!MatchAttribute(attributeSection)) return false; // Back-up and return false
		}
		if (TokenIs(LookAheadToken, 205)) Match(205);
		return true; // Successfully matched branch
	}	
	/// <summary>Matches an <c>Attribute</c>.</summary>
	/// <param name="attributeSection">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection"/> to add the matched attribute to.</param>
	/// <returns><c>true</c> if an <c>Attribute</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchAttribute(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attributeSection) {
		int startOffset = LookAheadToken.StartOffset;
		string target = null;
		if (IsTokenAfterIdentifier(207)) {
			if (!MatchSimpleIdentifier()) return false; // Back-up and return false
			else target = TokenText;
			if (!Match(207)) return false; // Back-up and return false
		}
		QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference = null;
		if (!MatchTypeName(out typeReference, false)) return false; // Back-up and return false
		QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute(typeReference);
		attribute.StartOffset = startOffset;
		attribute.Target = target;
		if (TokenIs(LookAheadToken, 199))
			if (!MatchAttributeArguments(attribute)) return false; // Back-up and return false
		attribute.EndOffset = Token.EndOffset;
		attributeSection.Attributes.Add(attribute);
		return true; // Successfully matched branch
	}	
	/// <summary>Matches attribute arguments and adds them to the specified attribute.</summary>
	/// <param name="attribute">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute"/> to match attributes for.</param>
	/// <returns><c>true</c> if zero or more <c>AttributeArguments</c> were matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchAttributeArguments(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
		if (!Match(199)) return false; // Back-up and return false
		if (IsIdentifierToken(LookAheadToken) || IsKeywordToken(LookAheadToken) || IsInMultiMatchSet(4, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead() ||
			(TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 }))) {
			if (!MatchAttributeArgument(attribute)) return false; // Back-up and return false
			while (TokenIs(LookAheadToken, 205)) {
				if (!Match(205)) return false; // Back-up and return false
				if (!MatchAttributeArgument(attribute)) return false; // Back-up and return false
			}
		}
		if (!Match(200)) return false; // Back-up and return false
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>AttributeArgument</c> and adds it to the specified attribute.</summary>
	/// <param name="attribute">The <see cref="QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute"/> to match attributes for.</param>
	/// <returns><c>true</c> if a <c>AttributeArgument</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchAttributeArgument(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
		string name = null;
		QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
		int startOffset = LookAheadToken.StartOffset;
		if (IsIdentifierToken(LookAheadToken) || IsKeywordToken(LookAheadToken)) {
			if (TokenIs(GetLookAheadToken(2), 208)) {
				name = LookAheadTokenText;
				AdvanceToNext();
				AdvanceToNext();
			}
		}
		if (!MatchExpression(out expression)) return false; // Back-up and return false
		attribute.Arguments.Add(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument(name, expression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, Token.EndOffset)));
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>CompilationUnit</c>.</summary>
	/// <returns><c>true</c> if a <c>CompilationUnit</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchCompilationUnit() {
		scopeStack = new System.Collections.Stack();
		nestingDepth = 0;
		compilationUnit = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CompilationUnit();
		compilationUnit.SourceLanguage = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DotNetLanguage.VB;
		compilationUnit.StartOffset = LookAheadToken.StartOffset;
		// Option statements
		while (TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5) || TokenIs(LookAheadToken, 141)) {
			if (TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5)) MatchStatementTerminator();
			else if (TokenIs(LookAheadToken, 141)) {
				if (!MatchOptionsStatement()) {
					while (!IsAtEnd) {
						if (TokenIs(LookAheadToken, 141) || TokenIs(LookAheadToken, 107) || TokenIs(LookAheadToken, 220) || TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5) || IsInMultiMatchSet(5, LookAheadToken)) break;
						SkipStatementEnd();
					}
				}
			} else return false; // Back-up and return false
		}
		// Imports statements
		while (TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5) || TokenIs(LookAheadToken, 107)) {
			if (TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5)) MatchStatementTerminator();
			else if (TokenIs(LookAheadToken, 107)) {
				if (!MatchImportsStatement()) {
					while (!IsAtEnd) {
						if (TokenIs(LookAheadToken, 107) || TokenIs(LookAheadToken, 220) || TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5) || IsInMultiMatchSet(5, LookAheadToken)) break;
						SkipStatementEnd();
					}
				}
			} else return false; // Back-up and return false
		}
		AttachComments(compilationUnit.Comments, false);
		// Attribute statements
		while ((TokenIs(LookAheadToken, 220) && TokenIs(GetLookAheadToken(3), 207)) || TokenIs(LookAheadToken, 207) || TokenIs(LookAheadToken, 5)) {
			if (!MatchAttributesStatement()) return false; // Back-up and return false
		}
		// Namespace members
		bool errorReported = false;
		while (!IsAtEnd) {
			if (TokenIs(LookAheadToken, 5)) SkipTrivia();
			else if (TokenIs(LookAheadToken, 141)) {
				ReportSyntaxError(LookAheadToken.TextRange, StringDecoder.ep(""));
				SkipStatementEnd();
			} else if (TokenIs(LookAheadToken, 107)) {
				ReportSyntaxError(LookAheadToken.TextRange, StringDecoder.ep(""));
				SkipStatementEnd();
			} else if (IsInMultiMatchSet(5, LookAheadToken)) {
				errorReported = false;
				while (IsInMultiMatchSet(6, LookAheadToken)) {
					if (!MatchNamespaceMemberDeclaration()) return false; // Back-up and return false
				}
			} else {
				if (!errorReported) {
					ReportSyntaxError(StringDecoder.ep(""));
					errorReported = true;
				}
				SkipStatementEnd();
			}
		}
		compilationUnit.EndOffset = LookAheadToken.EndOffset;
		scopeStack = null;
		AttachComments(compilationUnit.Comments, false);
		if (LexicalParser is DocumentationCommentParser) {
			compilationUnit.DocumentationCommentTextRanges = ((DocumentationCommentParser)LexicalParser).DocumentationCommentTextRanges;
			compilationUnit.RegionTextRanges = ((DocumentationCommentParser)LexicalParser).RegionTextRanges;
		}
		return true; // Successfully matched branch
	}	
	/// <summary>Matches a <c>StatementTerminator</c>.</summary>
	/// <returns><c>true</c> if a <c>StatementTerminator</c> was matched; otherwise, <c>false</c>.</returns>
	protected virtual bool MatchStatementTerminator() {
		if (TokenIs(LookAheadToken, 5)) {
			if (Match(5)) SkipTrivia();
			else SkipStatementEnd();
		} else if (TokenIs(LookAheadToken, 207)) {
			if (!Match(207)) SkipStatementEnd();
		} else return false; // Back-up and return false
		return true; // Successfully matched branch
	}}}
