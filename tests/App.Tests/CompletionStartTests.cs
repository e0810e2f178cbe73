/*
 * Runs Program.Run with the "complete" or "info" command on a temporary source file and checks the
 * lines it prints. Run puts the snippet into the holder and takes the offset from the snippet's
 * "$$". It writes the text without the marker to a uniquely named temp file and passes the
 * command, path and offset as arguments. It requires exit code 0 and empty error output, and it
 * returns the output split into lines with carriage returns and trailing newlines removed. A
 * completion prints "context: " plus the context type first, then the item names.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The <c>complete</c> and <c>info</c> commands on files: "$$" marks the offset and is taken out of the text.
	/// </summary>
	public class CompletionStartTests
	{
		/// <summary>
		/// Copy carries a summary and a param comment for the info test, the two Add overloads
		/// return Int32 and String for the overload test, and the local x is a List&lt;Int32&gt;.
		/// </summary>
		private const string CSharpItem =
			"using System;\nusing System.Collections.Generic;\n" +
			"namespace Demo\n{\n    public class Item\n    {\n" +
			"        /// <summary>Makes a copy of the item.</summary>\n        /// <param name=\"other\">The other item.</param>\n" +
			"        public Item Copy(Item other) { return other; }\n" +
			"        public Int32 Add(Int32 amount) { return amount; }\n        public String Add(String text) { return text; }\n" +
			"        public void Run()\n        {\n            List<Int32> x = new List<Int32>();\n            $$\n        }\n    }\n}\n";

		private static string[] Run(string command, string extension, string text, string code)
		{
			// The file's extension, .cs or .vb, is the only argument that differs between the C#
			// and VB tests.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
			text = text.Replace("$$", code);
			int offset = text.IndexOf("$$");
			File.WriteAllText(path, text.Replace("$$", ""));
			try
			{
				StringWriter output = new StringWriter();
				StringWriter error = new StringWriter();
				Assert.Equal(0, Program.Run(new[] { command, path, offset.ToString() }, output, error));
				Assert.Equal("", error.ToString());
				return output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n');
			}
			finally
			{
				// The temp file is deleted even when an assertion above fails.
				File.Delete(path);
			}
		}

		[Fact]
		public void Complete_ListsTheSortedMembersOfACSharpLocal_AndNothingInAComment()
		{
			// Keeping "Add(1);" after the caret leaves the statement whole; Item is the enclosing
			// class, not a member of List<Int32>, so it must not appear.
			string[] lines = Run("complete", ".cs", CSharpItem, "x.$$Add(1);");
			Assert.Equal("context: NamespaceTypeOrMember", lines[0]);
			Assert.Contains("Add", lines);
			Assert.Contains("Capacity", lines);
			Assert.DoesNotContain("Item", lines);
			// The context line is skipped before the item names are checked for ordinal order.
			string[] members = lines.Skip(1).ToArray();
			Assert.Equal(members.OrderBy(m => m, StringComparer.Ordinal), members);

			// Inside a line comment the output is the context line alone.
			Assert.Equal(new[] { "context: None" }, Run("complete", ".cs", CSharpItem, "// x.$$"));
		}

		[Fact]
		public void Complete_ListsTheMembersOfAVisualBasicLocal_AndNothingInAComment()
		{
			const string text = "Imports System\nImports System.Collections.Generic\nPublic Class Item\n    Public Sub Run()\n" +
				"        Dim x As List(Of Int32) = New List(Of Int32)()\n        $$\n    End Sub\nEnd Class\n";
			string[] lines = Run("complete", ".vb", text, "x.$$Add(1)");
			Assert.Equal("context: NamespaceTypeOrMember", lines[0]);
			Assert.Contains("Add", lines);
			Assert.Contains("Capacity", lines);

			Assert.Equal(new[] { "context: None" }, Run("complete", ".vb", text, "' x.$$"));
		}

		[Fact]
		public void Info_ShowsTheSignatureAndTheSummaryOfACalledMethod()
		{
			// The caret sits inside the called name Copy, and the output lines are joined so that
			// one Contains can match across them.
			string quickInfo = string.Join("\n", Run("info", ".cs", CSharpItem, "Co$$py(this);"));
			Assert.Contains("Copy", quickInfo);
			Assert.Contains("other", quickInfo);
			Assert.Contains("Makes a copy of the item.", quickInfo);
		}

		[Fact]
		public void Complete_ChoosesTheOverloadFromTheArgumentList()
		{
			// Add("s") selects the String overload, so Trim follows, while Add(1) selects the
			// Int32 overload, which offers CompareTo but not Trim.
			string[] onText = Run("complete", ".cs", CSharpItem, "Add(\"s\").$$Trim();");
			Assert.Contains("Trim", onText);
			string[] onNumber = Run("complete", ".cs", CSharpItem, "Add(1).$$CompareTo(2);");
			Assert.Contains("CompareTo", onNumber);
			Assert.DoesNotContain("Trim", onNumber);
		}
	}
}
