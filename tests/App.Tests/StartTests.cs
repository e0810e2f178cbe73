/*
 * Tests the command-line entry Program.Run by passing arguments and capturing its output and error
 * writers: a C# outline with one syntax error, and the exit codes for bad arguments (1) and a
 * missing file (2).
 */
using System;
using System.IO;
using Xunit;

namespace App.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Calls Program.Run with string writers and returns its exit code along with both captured
		/// texts.
		/// </summary>
		private static int Run(out string output, out string error, params string[] args)
		{
			StringWriter outputWriter = new StringWriter();
			StringWriter errorWriter = new StringWriter();
			int exitCode = Program.Run(args, outputWriter, errorWriter);
			output = outputWriter.ToString();
			error = errorWriter.ToString();
			return exitCode;
		}

		[Fact]
		public void Parse_PrintsTheOutlineAndSyntaxErrorsOfACSharpFile()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cs");
			File.WriteAllText(path, "using System;\nnamespace N\n{\n    class C\n    {\n        int f;\n        void M() { f = 1 }\n    }\n}\n");
			try
			{
				string output, error;
				Assert.Equal(0, Run(out output, out error, "parse", path));
				// Removing carriage returns and the final newline leaves one entry per printed
				// line on any platform.
				string[] lines = output.Replace("\r", "").TrimEnd('\n').Split('\n');
				Assert.Equal(new[] { "using System (line 1)", "namespace N (line 2)", "  class C (line 4)", "    field f (line 6)", "    method M (line 7)" }, new ArraySegment<string>(lines, 0, 5));
				Assert.Equal(6, lines.Length);
				Assert.StartsWith("error (line 7): ", lines[5]);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void Run_RejectsWrongArgumentsAndMissingFiles()
		{
			string output, error;
			// No arguments at all gives exit code 1 and a usage message on the error writer.
			Assert.Equal(1, Run(out output, out error));
			Assert.Contains("Usage", error);
			Assert.Equal(1, Run(out output, out error, "parse"));
			Assert.Equal(1, Run(out output, out error, "unknown", "x.cs"));

			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cs");
			// A path that does not exist gives exit code 2, names the path on the error writer and
			// prints nothing to the output writer.
			Assert.Equal(2, Run(out output, out error, "parse", missing));
			Assert.Contains(missing, error);
			Assert.Equal("", output);
		}
	}
}
