/*
 * Recursive-descent matching for variable declarators, their array bounds and initializers, and
 * for operands, where each method consumes tokens through Match and returns false at the first
 * mismatch. MatchVariableIdentifier reads a name, then either token 210 or array modifiers, and
 * falls back to MatchArraySizeInitializationModifier for a bound list. MatchVariableInitializer
 * chooses between a plain expression and MatchArrayElementInitializer, which calls back into
 * MatchVariableInitializer for each element, so nested element lists are handled. Out values are
 * assigned first, so they are always set when a method returns false.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.DotNetParsing {
	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser {
		protected virtual bool MatchVariableIdentifier(out QualifiedIdentifier identifier, out int[] rankIndexes) {
			rankIndexes = null;

			if (!MatchIdentifier(out identifier))
				return false;

			// Only tokens 210 and 199 start a suffix; any other lookahead ends the identifier with
			// rankIndexes still null.
			if ((TokenIs(LookAheadToken, 210)) || (TokenIs(LookAheadToken, 199))) {
				if (TokenIs(LookAheadToken, 210)) {
					if (!Match(210)) return false;
				} else if (TokenIs(LookAheadToken, 199)) {
					bool matchedRank = false;
					// Each modifier overwrites rankIndexes, so only the last one's indexes
					// survive.
					while (IsArrayTypeModifierAhead()) {
						if (!MatchArrayTypeModifier(out rankIndexes)) return false;
						matchedRank = true;
					}
					// With no rank modifier after token 199, the other method is asked to match a
					// bound list, and it consumes 199 itself.
					if ((!matchedRank) && (!MatchArraySizeInitializationModifier(out rankIndexes)))
						return false;
				} else
					return false;
			}

			return true;
		}

		protected virtual bool MatchArraySizeInitializationModifier(out int[] rankIndexes) {
			rankIndexes = null;

			if (IsArrayTypeModifierAhead()) {
				if (!MatchArrayTypeModifier(out rankIndexes)) return false;
			} else {
				if (!Match(199))
					return false;

				Expression exp;
				// Token 11 followed by 177 allows exactly one expression after them; otherwise one
				// or more expressions separated by token 205 are read.
				if (IsTokenPairAhead(11, 177)) {
					if ((!Match(11)) || (!Match(177)) || (!MatchExpression(out exp)))
						return false;
				} else {
					if (!MatchExpression(out exp))
						return false;
					while (TokenIs(LookAheadToken, 205)) {
						if ((!Match(205)) || (!MatchExpression(out exp)))
							return false;
					}
				}

				if (!Match(200))
					return false;

				// Rank modifiers after the closing 200 set rankIndexes; with none, it stays null.
				while (IsArrayTypeModifierAhead()) {
					if (!MatchArrayTypeModifier(out rankIndexes)) return false;
				}
			}

			return true;
		}

		protected virtual bool MatchArrayElementInitializer(out Expression initializer) {
			initializer = new ObjectCollectionInitializerExpression();

			if (!Match(201))
				return false;

			// The element list may be empty, in which case only the closing 202 is required;
			// tokens 22 and 28 start an element only when the token two ahead is not 205 or 200.
			if (IsInMultiMatchSet(23, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || ((TokenIs(LookAheadToken, new int[] { 22, 28 })) && (!TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))) {
				Expression variableInitializer;
				if (!MatchVariableInitializer(out variableInitializer)) return false;
				((ObjectCollectionInitializerExpression)initializer).Initializers.Add(variableInitializer);

				// Elements separated by 205 are appended in source order.
				while (TokenIs(LookAheadToken, 205)) {
					if (!Match(205)) return false;
					if (!MatchVariableInitializer(out variableInitializer)) return false;
					((ObjectCollectionInitializerExpression)initializer).Initializers.Add(variableInitializer);
				}
			}

			if (!Match(202))
			    return false;
 
		    return true;
		}

		protected virtual bool MatchVariableInitializer(out Expression initializer) {
			initializer = null;
			// Same start test as the element list except that it uses multi-match set 4 instead of
			// 23; token 201 instead starts a nested element list.
			if (IsInMultiMatchSet(4, LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || ((TokenIs(LookAheadToken, new int[] { 22, 28 })) && (!TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))) {
				if (!MatchExpression(out initializer))
					return false;
			} else if (TokenIs(LookAheadToken, 201)) {
				if (!MatchArrayElementInitializer(out initializer))
					return false;
			} else
				return false;

			return true;
		}

		/// <summary>
		/// Searches for an 'Operand' at the current position.
		/// </summary>
		/// <param name="operand">The matched 'Operand' node, if successfully matched.</param>
		/// <returns><see langword="true"/> if an 'Operand' is matched; otherwise, <see langword="false"/>.</returns>
		protected virtual bool MatchOperand(out ParameterDeclaration operand) { 
			operand = null;
			TypeReference modifier = new TypeReference(DotNetSyntaxLanguage.UnknownText, TextRange.Deleted);
			string modifierTokenText = null;

			// The start offset is taken before the optional token 47, so the node's span includes
			// it.
			int startOffset = LookAheadToken.StartOffset;

			if (TokenIs(LookAheadToken, 47))
				Match(47);

			if (!MatchSimpleIdentifier())
				return false;
			// TokenText is the identifier just matched, and it is passed to the
			// ParameterDeclaration constructor.
			modifierTokenText = TokenText;
			if (TokenIs(LookAheadToken, 43)) {
				if (!Match(43) || (!MatchTypeName(out modifier, false)))
					return false;
			}

			operand = new ParameterDeclaration(ParameterModifiers.None, modifierTokenText);
			operand.StartOffset = startOffset;
			// The end is that of the last consumed token, either the identifier or the end of the
			// type name.
			operand.EndOffset = Token.EndOffset;
			// Without token 43, the type remains the unknown-text reference built at the start.
			operand.ParameterType = modifier;
			return true;
		}
	}
}
