/*
 * Tests the VB editing features in three layers. The indent and stats commands are run through
 * Program.Run on a temporary file. Program.IndentVisualBasic is called at the start offset of
 * every line to check block, modifier and line-continuation rules.
 * TabStopHelper.AdjustTabStopLevel is called on a Document to check when a typed change alters a
 * line's tab stop level.
 */
using System;
using System.IO;
using App.DotNetParsing;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The VB editor jobs of the start (smart indent and text statistics), then the indent rules they rest on.
	/// </summary>
	public class VBEditorTests
	{
		/// <summary>
		/// Runs a command of the start on a file that holds the text and returns the lines it prints.
		/// </summary>
		private static string[] RunStart(string command, string text, params string[] moreArgs)
		{
			// GetTempFileName creates the file, and the finally block deletes it even when an
			// assertion fails.
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllText(path, text);
				string[] args = new string[2 + moreArgs.Length];
				args[0] = command;
				args[1] = path;
				moreArgs.CopyTo(args, 2);
				StringWriter output = new StringWriter();
				StringWriter error = new StringWriter();
				// Every command run here must succeed, so any exit code other than 0 fails the
				// test.
				Assert.Equal(0, Program.Run(args, output, error));
				// Empty entries are dropped, so the final newline adds no empty line.
				return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// The level the start gives each line of the text (lines are separated by '\n').
		/// </summary>
		private static int[] Levels(string text)
		{
			string[] lines = text.Split('\n');
			int[] levels = new int[lines.Length];
			int offset = 0;
			for (int index = 0; index < lines.Length; index++)
			{
				levels[index] = Program.IndentVisualBasic(text, offset);
				// The +1 steps over the '\n', so for "Module M\nSub ..." the second line starts at
				// offset 9.
				offset += lines[index].Length + 1;
			}
			return levels;
		}

		[Fact]
		public void IndentPrintsTheLevelOfTheLineAtTheOffset()
		{
			string text = "Module M\nSub Run()\n    If x Then\n        y()\n    End If\nEnd Sub\nEnd Module\n";
			// Module, Sub and If each add one level, so the y() line is at level 3.
			Assert.Equal(new[] { "3" }, RunStart("indent", text, text.IndexOf("y()").ToString()));
		}

		[Fact]
		public void StatsPrintsTheCommentLineCounts()
		{
			string text = "''' <summary>\n''' Doc.\n''' </summary>\nModule M\n    ' plain\n    REM old style\n    Dim x = 1 ' trailing\n    Dim s = \"'\"\nEnd Module\n";
			// The text mixes full-line ' and REM comments, a trailing comment and an apostrophe
			// inside a string, so both counts are checked.
			Assert.Equal(new[] { "CommentLines: 5", "PureCommentLines: 3" }, RunStart("stats", text));
		}

		[Fact]
		public void BlockOpenersIndentTheirBodyAndClosersTakeTheOpenersLevel()
		{
			string text = String.Join("\n", new[] {
				"Module M",
				"Function F(ByVal a As Integer, ByVal b As Integer) As Integer",
				"If a > b Then",
				"Return a",
				"ElseIf a = b Then",
				"Return 0",
				"Else",
				"a = b",
				"End If",
				"For i = 1 To 3",
				"a += i",
				"Next",
				"Select Case a",
				"Case 1",
				"Return 1",
				"End Select",
				"Try",
				"a = 1",
				"Catch",
				"Finally",
				"End Try",
				"Using r = Open()",
				"r.Read()",
				"End Using",
				"n = 0 : While n < a",
				"n += 1",
				"End While",
				"With r",
				".Close()",
				"End With",
				"End Function",
				"End Module" });
			// ElseIf, Else, Case, Catch, Finally and each End line take their opener's level (2),
			// and block bodies take 3; a While after "n = 0 :" still opens a block.
			Assert.Equal(new[] { 0, 1, 2, 3, 2, 3, 2, 3, 2, 2, 3, 2, 2, 2, 3, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 3, 2, 2, 3, 2, 1, 0 }, Levels(text));
		}

		[Fact]
		public void ModifiersBeforeTheKeywordAreSkipped()
		{
			string text = String.Join("\n", new[] {
				"Public Class C",
				"Private Shared ReadOnly Property P As Integer",
				"Get",
				"Return 1",
				"End Get",
				"End Property",
				"Protected Overridable Sub S()",
				"x = 1",
				"End Sub",
				"End Class" });
			// Access and other modifiers before Property or Sub do not stop the keyword from
			// opening a block, and Get inside the property opens another.
			Assert.Equal(new[] { 0, 1, 2, 3, 2, 1, 1, 2, 1, 0 }, Levels(text));
		}

		[Fact]
		public void ContinuedLinesBelongToTheStatementTheyContinue()
		{
			string text = String.Join("\n", new[] {
				"Module M",
				"Sub S(ByVal a As Integer, _",
				"ByVal b As Integer)",
				"Dim q = From c In a _",
				"Select c",
				"x()",
				"End Sub",
				"Public _",
				"Sub T()",
				"y()",
				"End Sub",
				"End Module" });
			// The continued second line of the Sub header takes the body level 2, the query's
			// "Select c" is not read as Select Case, and "Public _" followed by "Sub T()" still
			// opens a block.
			Assert.Equal(new[] { 0, 1, 2, 2, 2, 2, 1, 1, 1, 2, 1, 0 }, Levels(text));
		}

		[Fact]
		public void AdjustLeavesReadOnlyTextAndTypedTextThatIsNotThePatternAlone()
		{
			Document document = new Document("Sub S()\nx()", new VBSyntaxLanguage());

			document.ReadOnly = true;
			// A read-only document is left unchanged.
			TabStopHelper.AdjustTabStopLevel(document, 8, "");
			Assert.Equal(0, document.Lines[1].TabStopLevel);

			document.ReadOnly = false;
			// Offset 11 is the end of "x()" on the second line, which starts at 8; with nothing
			// typed, the level stays 0.
			TabStopHelper.AdjustTabStopLevel(document, 11, "");
			Assert.Equal(0, document.Lines[1].TabStopLevel);

			TabStopHelper.AdjustTabStopLevel(document, 9, "x");
			// With "x" typed at offset 9, the line takes level 1, the body level of Sub S.
			Assert.Equal(1, document.Lines[1].TabStopLevel);
		}
	}
}
