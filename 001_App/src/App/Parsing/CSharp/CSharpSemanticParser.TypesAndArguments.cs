/*
 * Recognizes type syntax and call arguments for a recursive-descent parser, building TypeReference
 * and ArgumentExpression nodes from the matched tokens. Each Match method peeks at LookAheadToken
 * to pick a branch and consumes tokens with Match. It returns false as soon as a required token is
 * missing, which can leave its out value null or only partly built. MatchNonArrayType hands off to
 * MatchClassType or MatchSimpleType and then applies nullable and pointer suffixes.
 * MatchArgumentList calls MatchArgument once per comma-separated item, and MatchArgument hands the
 * value itself to MatchExpression.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App.Parsing.CSharp {
internal partial class CSharpSemanticParser: QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {
/// <summary>
/// Chooses a branch from the lookahead: match set 2 goes to MatchIntegralType, tokens 64 and 55 go
/// to MatchFloatingPointType, and token 51 is matched directly. Any other token returns false
/// without consuming input.
/// </summary>
protected virtual bool MatchNumericType(out TypeReference typeReference)
{
typeReference = null;
// The do/while(false) block runs exactly once and serves only to group the branches under a single
// exit.
do {
	if (IsInMultiMatchSet(2, LookAheadToken)) {
		if (!MatchIntegralType(out typeReference)) {
			return false;
		}
	}
	else if (TokenIs(LookAheadToken, 64) || TokenIs(LookAheadToken, 55)) {
		if (!MatchFloatingPointType(out typeReference)) {
			return false;
		}
	}
	else if (TokenIs(LookAheadToken, 51)) {
		if (!Match(51)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else {
		return false;
	}
} while (false);
return true;
}

/// <summary>
/// Each branch consumes a single token and builds a TypeReference whose range is exactly that
/// token's range.
/// </summary>
protected virtual bool MatchIntegralType(out TypeReference typeReference)
{
typeReference = null;
do {
	if (TokenIs(LookAheadToken, 94)) {
		if (!Match(94)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 43)) {
		if (!Match(43)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 97)) {
		if (!Match(97)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 113)) {
		if (!Match(113)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 72)) {
		if (!Match(72)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 109)) {
		if (!Match(109)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 77)) {
		if (!Match(77)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 110)) {
		if (!Match(110)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 46)) {
		if (!Match(46)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else {
		return false;
	}
} while (false);
return true;
}

/// <summary>
/// Accepts only tokens 64 or 55, so any other lookahead fails without consuming input.
/// </summary>
protected virtual bool MatchFloatingPointType(out TypeReference typeReference)
{
typeReference = null;
do {
	if (TokenIs(LookAheadToken, 64)) {
		if (!Match(64)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 55)) {
		if (!Match(55)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else {
		return false;
	}
} while (false);
return true;
}

/// <summary>
/// Names in match set 3 go through MatchTypeName, which receives allowTypeArguments unchanged.
/// Tokens 81 and 101 each produce a reference spanning just that token.
/// </summary>
protected virtual bool MatchClassType(bool allowTypeArguments, out TypeReference typeReference)
{
typeReference = null;
do {
	if (IsInMultiMatchSet(3, LookAheadToken)) {
		if (!MatchTypeName(allowTypeArguments, out typeReference)) {
			return false;
		}
	}
	else if (TokenIs(LookAheadToken, 81)) {
		if (!Match(81)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else if (TokenIs(LookAheadToken, 101)) {
		if (!Match(101)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), Token.TextRange);
	}
	else {
		return false;
	}
} while (false);
return true;
}

protected virtual bool MatchNonArrayType(bool allowTypeArguments, bool checkNullable, out TypeReference typeReference)
{
typeReference = null;
do {
	if (IsInMultiMatchSet(4, LookAheadToken)) {
		if (!MatchClassType(allowTypeArguments, out typeReference)) {
			return false;
		}
	}
	else if (IsInMultiMatchSet(5, LookAheadToken)) {
		if (!MatchSimpleType(out typeReference)) {
			return false;
		}
	}
	else if (TokenIs(LookAheadToken, 116)) {
		// The offset is captured before either token is consumed, so the reference spans both 116
		// and 135 and starts with a PointerLevel of 1.
		int startOffset = LookAheadToken.StartOffset;
		if (!Match(116) || !Match(135)) {
			return false;
		}
		typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(startOffset, Token.EndOffset));
		typeReference.PointerLevel = 1;
	}
	else {
		return false;
	}
	if (TokenIs(LookAheadToken, 146)) {
		int typeEndOffset = typeReference.EndOffset;
		int markStartOffset = LookAheadToken.StartOffset;
		// The mark counts as nullable only when it directly touches the type. For example, a type
		// ending at offset 10 followed by a mark starting at 10 qualifies, but a mark starting at
		// 11 does not.
		bool isNullable = (typeEndOffset == markStartOffset);
		if (isNullable && checkNullable) {
			int index;
			// When checkNullable is set, the token two positions ahead must also be one of these
			// IDs. If it is not, the mark is left unconsumed for the caller.
			int[] array = new int[15] {132, 129, 127, 124, 130, 133, 134, 135, 136, 152, 153, 145, 155, 144, 154};
			index = Array.IndexOf(array, GetLookAheadToken(2).ID);
			isNullable = (index != -1);
		}
		if (isNullable) {
			if (!Match(146)) {
				return false;
			}
			TypeReference innerType = typeReference;
			// The inner type becomes the only generic argument of a wrapper reference, which spans
			// from the inner type's start to the end of the mark.
			typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(innerType.StartOffset, Token.EndOffset));
			typeReference.GenericTypeArguments.Add(innerType);
		}
	}
	// Each trailing 135 token increments PointerLevel and moves EndOffset forward. For example,
	// two such tokens after a plain type give a PointerLevel of 2.
	while (TokenIs(LookAheadToken, 135)) {
		if (!Match(135)) {
			return false;
		}
		typeReference.PointerLevel++;
		typeReference.EndOffset = Token.EndOffset;
	}
} while (false);
return true;
}

/// <summary>
/// Each group of 124 … 125 yields a rank of 1 plus the number of 129 tokens inside it. For example,
/// 124 129 129 125 gives a rank of 3. A missing opening or closing token returns false.
/// </summary>
protected virtual bool MatchRankSpecifier(out int[] ranks)
{
ranks = null;
ArrayList rankList = new ArrayList();
int rank = 0;
while (TokenIs(LookAheadToken, 124)) {
	if (!Match(124)) {
		return false;
	}
	rank = 1;
	while (TokenIs(LookAheadToken, 129)) {
		if (Match(129)) {
			rank++;
		}
	}
	if (!Match(125)) {
		return false;
	}
	rankList.Add(rank);
}
do {
	// When no group matched, ranks stays null instead of becoming an empty array.
	if (rankList.Count > 0) {
		ranks = new int[rankList.Count];
		rankList.CopyTo(ranks, 0);
	}
} while (false);
return true;
}

protected virtual bool MatchArgumentList(out AstNodeList arguments)
{
// The list is created before any matching, so callers always receive a non-null list, even when
// this method fails.
arguments = new AstNodeList(((IAstNode)null));
QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression argument;
bool matched = MatchArgument(out argument);
// A first argument that was only partly parsed is still added before the error is reported.
if (argument != null) {
	arguments.Add(argument);
}
if (!matched) {
	ReportSyntaxError(StringDecoder.ep(""));
	return false;
}
while (TokenIs(LookAheadToken, 129)) {
	if (!Match(129)) {
		return false;
	}
	// A failure after a comma reports an error but still returns true with the arguments parsed so
	// far. The failed argument is not added.
	if (!MatchArgument(out argument)) {
		ReportSyntaxError(StringDecoder.ep(""));
		break;
	}
	arguments.Add(argument);
}
return true;
}

protected virtual bool MatchArgument(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression argument)
{
argument = null;
// This offset is taken before any label is consumed, so ref and out arguments span the label too.
// Plain arguments use only the expression's own range.
int startOffset = LookAheadToken.StartOffset;
//---BACKTRACKING---
if (IsTypeThenToken(130)) {
	QualifiedIdentifier name;
	MatchIdentifier(out name);
	Match(130);
}
//---BACKTRACKING---
do {
	if (TokenIs(LookAheadToken, 21) || (IsInMultiMatchSet(0, LookAheadToken) || IsLambdaExpressionStart()) || (IsQueryExpressionStart() || IsDefaultValueExpressionStart())) {
		bool matched = MatchExpression(out argument);
		if (argument != null) {
			argument = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArgumentExpression(ParameterModifiers.None, argument, argument.TextRange);
		}
		if (!matched) {
			break;
		}
	}
	else if (TokenIs(LookAheadToken, 91)) {
		if (!Match(91)) {
			break;
		}
		bool matched = MatchExpression(out argument);
		if (argument != null) {
			argument = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArgumentExpression(ParameterModifiers.Ref, argument, new TextRange(startOffset, Token.EndOffset));
		}
		if (!matched) {
			break;
		}
	}
	else if (TokenIs(LookAheadToken, 83)) {
		if (!Match(83)) {
			break;
		}
		bool matched = MatchExpression(out argument);
		if (argument != null) {
			argument = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArgumentExpression(ParameterModifiers.Out, argument, new TextRange(startOffset, Token.EndOffset));
		}
		if (!matched) {
			break;
		}
	}
	else {
		break;
	}
	// This is the only success exit. Every break falls through to return false, possibly with
	// argument holding a wrapped partial expression.
	return true;
} while (false);
return false;
}
} // end of class `CSharpSemanticParser'
} // end of namespace `App.Parsing.CSharp'

#pragma warning restore 1591
