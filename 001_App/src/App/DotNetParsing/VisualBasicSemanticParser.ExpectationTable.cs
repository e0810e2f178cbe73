/*
 * Builds, once per process, the boolean table behind the parser's set tests. Named token-ID arrays
 * are composed with Join into larger start sets and placed by position into 34 sets. Each set
 * becomes one table row whose columns are token IDs, so a test is a single indexed read,
 * expectationTable[set, id]. A set's index is its position in the array, so reordering the
 * assignments changes what every index means.
 */
namespace App.DotNetParsing
{
	/// <summary>
	/// Holds the token sets that the parser's IsInMultiMatchSet calls test.
	/// </summary>
	internal partial class VisualBasicSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
		/// <summary>The number of token IDs each set covers.</summary>
		private const int ExpectationTableWidth = 250;

		/// <summary>
		/// Runs before the type is first used, so the table is filled before any parse.
		/// </summary>
		static VisualBasicSemanticParser()
		{
			int[] modifiers = { 76, 78, 95, 125, 126, 130, 135, 136, 145, 146, 147, 149, 150, 152, 153, 155, 164, 165, 168, 191, 193, 194 };
			int[] identifiers = { 20, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35 };
			int[] nonModuleTypes = { 59, 77, 87, 111, 172 };
			int[] integralTypes = { 46, 110, 119, 161, 166, 182, 183, 185 };
			// Join appends rather than merges: 8 listed IDs plus the 8 integral types give 16
			// entries.
			int[] builtInTypes = Join(new int[] { 44, 57, 73, 74, 81, 137, 167, 171 }, integralTypes);
			int[] qualifiedNameStart = Join(new int[] { 100 }, identifiers);
			// Start sets nest: qualifiedNameStart (1 + 15 = 16 IDs) and builtInTypes (16) make 32
			// entries, and the expression and statement sets below build on these.
			int[] typeNameStart = Join(qualifiedNameStart, builtInTypes);
			int[] conversions = { 51, 52, 53, 54, 55, 56, 58, 60, 61, 64, 65, 66, 67, 69, 70, 71 };
			// The first tokens of MatchPrimaryExpression (a leading '.', If( and queries are told by the predicates)
			int[] primaryStart = Join(Join(new int[] { 178, 92, 11, 12, 13, 14, 15, 16, 17, 18, 134, 199, 121, 122, 39, 98, 181, 99, 100, 127, 128, 131, 68, 79, 180, 105, 96 }, identifiers), Join(builtInTypes, conversions));
			int[] expressionStart = Join(new int[] { 133, 215, 216 }, primaryStart);
			int[] statementExpressionStart = Join(new int[] { 48 }, primaryStart);
			int[] statementStart = Join(new int[] { 78, 168, 62, 192, 174, 154, 38, 158, 122, 104, 162, 190, 80, 94, 176, 179, 89, 139, 159, 102, 91, 63, 170, 160, 156, 88, 186 }, statementExpressionStart);
			int[] typeDeclarationStart = Join(Join(new int[] { 220, 124 }, modifiers), nonModuleTypes);
			int[] parameterModifiers = { 45, 47, 142, 148 };

			// The array length sets the table's row count, so a new set needs this size raised as
			// well as its own assignment.
			int[][] sets = new int[34][];
			sets[0] = modifiers;
			sets[1] = identifiers;
			sets[2] = Join(new int[] { 131 }, typeNameStart);
			sets[3] = typeNameStart;
			sets[4] = expressionStart;
			sets[5] = Join(new int[] { 129 }, typeDeclarationStart);
			sets[6] = Join(new int[] { 5, 207, 129 }, typeDeclarationStart);
			sets[7] = typeDeclarationStart;
			sets[8] = nonModuleTypes;
			sets[9] = qualifiedNameStart;
			sets[10] = builtInTypes;
			sets[11] = integralTypes;
			sets[12] = Join(new int[] { 220 }, identifiers);
			sets[13] = modifiers;
			sets[14] = Join(Join(nonModuleTypes, identifiers), new int[] { 62, 72, 75, 90, 96, 140, 151, 173 });
			sets[15] = new int[] { 220, 38, 158, 154 };
			sets[16] = statementStart;
			sets[17] = Join(Join(new int[] { 220 }, parameterModifiers), identifiers);
			sets[18] = identifiers;
			sets[19] = Join(new int[] { 220, 97, 163 }, modifiers);
			sets[20] = new int[] { 215, 216, 214, 217, 218, 213, 118, 123, 41, 143, 195, 219, 226, 227, 221, 225, 222, 220, 224, 223, 133, 115, 113 };
			sets[21] = Join(nonModuleTypes, new int[] { 90, 96, 151, 173 });
			sets[22] = parameterModifiers;
			sets[23] = Join(new int[] { 201 }, expressionStart);
			sets[24] = expressionStart;
			sets[25] = statementExpressionStart;
			sets[26] = new int[] { 221, 228, 229, 230, 231, 232, 233, 234, 235, 236 };
			sets[27] = statementStart;
			sets[28] = new int[] { 112, 221, 225, 222, 220, 224, 223 };
			sets[29] = conversions;
			sets[30] = new int[] { 206, 211, 212, 209, 199 };
			// Several rows repeat another row's contents (0 and 13, 3 and 31, 16 and 27), yet each
			// index still gets a row of its own.
			sets[31] = typeNameStart;
			sets[32] = new int[] { 221, 225, 220, 222, 223, 224, 112, 114, 118 };
			sets[33] = new int[] { 28, 22, 162, 26, 35, 32, 33, 34, 116, 29, 31 };

			expectationTable = new bool[sets.Length, ExpectationTableWidth];
			// Every ID must lie in 0..249: a larger or negative one makes the type initializer
			// fail with TypeInitializationException. An ID listed twice, as Join can produce, just
			// sets the same cell again.
			for (int set = 0; set < sets.Length; set++)
				foreach (int id in sets[set])
					expectationTable[set, id] = true;
		}

		/// <summary>
		/// Returns the token IDs of both arrays in one array.
		/// </summary>
		private static int[] Join(int[] first, int[] second)
		{
			// The first array's IDs come first, then the second's; duplicates are kept.
			int[] result = new int[first.Length + second.Length];
			first.CopyTo(result, 0);
			second.CopyTo(result, first.Length);
			return result;
		}
	}
}
