namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
		/// <summary>
		/// The token sets that the rules test with IsInMultiMatchSet, indexed [set, token ID]. A set that guards a
		/// loop holds only tokens that the guarded rule consumes, so no loop can spin on a token it refuses.
		/// </summary>
		private static readonly bool[,] queryMultiMatchSets = CreateMultiMatchSets();

		private static bool[,] CreateMultiMatchSets()
		{
			// Identifiers: the identifier, the contextual keywords but await (which the unary and statement rules
			// take first) and the keywords that MatchSimpleIdentifier takes as names (add, get, partial, remove, set)
			int[] identifiers = Range(17, 17, 19, 20, 22, 34, 38, 38, 67, 67, 86, 86, 92, 92, 96, 96);
			// Predefined types: bool byte char decimal double float int long object sbyte short string uint ulong ushort
			int[] predefinedTypes = { 41, 43, 46, 51, 55, 64, 72, 77, 81, 94, 97, 101, 109, 110, 113 };
			// Numeric types (predefined types but bool, object and string) and integral types
			int[] numericTypes = { 43, 46, 51, 55, 64, 72, 77, 94, 97, 109, 110, 113 };
			int[] integralTypes = { 43, 46, 72, 77, 94, 97, 109, 110, 113 };
			// Primary expression start: literals, true, false, null, names, predefined types, '(', this, base, new,
			// typeof, sizeof, checked, unchecked, delegate
			int[] primaryStart = Join(Range(11, 16), new int[] { 106, 61, 80, 126, 104, 40, 79, 108, 98, 47, 111, 53 }, identifiers, predefinedTypes);
			// Expression start: the primary start and the unary operators + - ! ~ * & ++ --
			int[] expressionStart = Join(primaryStart, new int[] { 133, 134, 141, 142, 135, 138, 147, 148 });
			// Modifiers: exactly the tokens MatchModifier takes (but async, which the rules test on their own)
			int[] modifiers = { 89, 88, 74, 87, 37, 60, 79, 86, 95, 100, 84, 90, 115, 117, 112 };
			// Type declaration keywords: class struct interface enum delegate
			int[] typeKeywords = { 48, 102, 73, 57, 53 };
			// Type start: class types (names, object, string), simple types (numeric types, bool) and void
			int[] typeStart = Join(identifiers, new int[] { 81, 101, 41, 116 }, numericTypes);
			// Embedded statement start
			int[] embeddedStatementStart = Join(expressionStart, new int[] { 122, 132, 69, 103, 118, 54, 65, 66, 42, 50, 68, 93, 105, 107, 47, 111, 76, 114, 119, 112, 63 });
			int[] structMemberStart = Join(new int[] { 49, 116, 70, 59, 58, 63 }, typeKeywords, typeStart);
			int[] fixedParameterStart = Join(new int[] { 91, 83 }, typeStart);
			int[] namespaceMemberStart = Join(new int[] { 78, 124 }, modifiers, typeKeywords);

			int[][] sets = new int[37][];
			sets[0] = expressionStart;
			sets[1] = numericTypes;
			sets[2] = integralTypes;
			sets[3] = identifiers;
			sets[4] = Join(identifiers, new int[] { 81, 101 });
			sets[5] = Join(numericTypes, new int[] { 41 });
			sets[6] = predefinedTypes;
			sets[7] = Join(expressionStart, new int[] { 91, 83 });
			sets[8] = new int[] { 128, 165, 147, 148, 126, 124 };
			sets[9] = primaryStart;
			sets[10] = Range(143, 143, 156, 164);
			sets[11] = embeddedStatementStart;
			sets[12] = new int[] { 44, 52 };
			// The switch block also lets an identifier start a section; the section loop must then take it too
			sets[13] = new int[] { 44, 52, 17 };
			sets[14] = Join(expressionStart, new int[] { 21 });
			sets[15] = Join(embeddedStatementStart, new int[] { 49 }, typeStart);
			sets[16] = sets[15];
			sets[17] = identifiers; // identifiers include where (33), which starts a constraint clause
			sets[18] = namespaceMemberStart;
			sets[19] = namespaceMemberStart;
			sets[20] = Join(new int[] { 124 }, modifiers, typeKeywords);
			sets[21] = modifiers;
			sets[22] = modifiers;
			// Class members: the struct members but fixed-size buffers, and destructors
			sets[23] = Join(Without(structMemberStart, 63), new int[] { 142 });
			sets[24] = structMemberStart;
			sets[25] = fixedParameterStart;
			sets[26] = Join(fixedParameterStart, new int[] { 85, 124 });
			sets[27] = Join(new int[] { 124, 38, 92 }, modifiers);
			sets[28] = typeKeywords;
			sets[29] = typeStart;
			sets[30] = Join(identifiers, new int[] { 104 });
			sets[31] = Join(new int[] { 124, 67, 96 }, modifiers);
			sets[32] = Join(expressionStart, new int[] { 122, 99 });
			sets[33] = Join(new int[] { 124, 79, 58 }, typeStart);
			sets[34] = Join(new int[] { 124 }, identifiers);
			sets[35] = fixedParameterStart;
			sets[36] = new int[] { 25, 29, 33, 28, 31 };

			bool[,] table = new bool[sets.Length, 185];
			for (int set = 0; set < sets.Length; set++)
			{
				foreach (int tokenID in sets[set])
					table[set, tokenID] = true;
			}
			return table;
		}

		/// <summary>
		/// Returns the token IDs of the inclusive ranges given as pairs of first and last ID.
		/// </summary>
		private static int[] Range(params int[] bounds)
		{
			System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
			for (int index = 0; index + 1 < bounds.Length; index += 2)
			{
				for (int id = bounds[index]; id <= bounds[index + 1]; id++)
					ids.Add(id);
			}
			return ids.ToArray();
		}

		private static int[] Join(params int[][] parts)
		{
			System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
			foreach (int[] part in parts)
				ids.AddRange(part);
			return ids.ToArray();
		}

		private static int[] Without(int[] ids, int tokenID)
		{
			return System.Array.FindAll(ids, id => id != tokenID);
		}
	}
}
