/*
 * Runs one command named by the first argument against a source file and writes the result to the
 * writers it is given. `parse` picks the C# or VB parser by file extension, builds a compilation
 * unit, and prints an indented outline followed by its syntax errors. `indent` replays VB
 * indentation line by line. `stats` prints VB comment counts. `complete` and `info` share argument
 * checks and hand off to `Complete`. The result is an exit code: 0 on success, 1 on bad arguments
 * or an unknown extension, 2 when the file can't be read.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using App.DotNetParsing;
using App.Parsing.CSharp;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App
{
	/// <summary>
	/// Starts the language services from the command line: <c>App.exe COMMAND ...</c>.
	/// </summary>
	internal static partial class Program
	{
		/// <summary>
		/// The entry point.
		/// </summary>
		/// <param name="args">The command and its arguments.</param>
		/// <returns>0 on success; 1 on wrong arguments; 2 when the file can't be read.</returns>
		private static int Main(string[] args)
		{
			// Run's result becomes the process exit code.
			return Run(args, Console.Out, Console.Error);
		}

		/// <summary>
		/// Runs a command and writes its result to <paramref name="output"/>.
		/// </summary>
		/// <param name="args">The command and its arguments.</param>
		/// <param name="output">Where the result goes.</param>
		/// <param name="error">Where usage text and error messages go.</param>
		/// <returns>The exit code.</returns>
		internal static int Run(string[] args, TextWriter output, TextWriter error)
		{
			// A null or empty argument array falls through to the usage text and exit code 1.
			if ((args == null) || (args.Length == 0))
				return Usage(error);

			// Command names are matched exactly and case-sensitively, so "Parse" is treated as
			// unknown and gets the usage text.
			switch (args[0])
			{
				case "parse":
					if (args.Length != 2)
						return Usage(error);
					string text;
					// ReadFile has already written the reason to the error writer, so only the
					// exit code is left to return.
					if (!ReadFile(args[1], error, out text))
						return 2;
					CompilationUnit compilationUnit;
					// The extension is lower-cased, so "Foo.VB" gives ".vb" and still parses as
					// Visual Basic.
					switch (Path.GetExtension(args[1]).ToLowerInvariant())
					{
						case ".cs":
							compilationUnit = ParseCSharp(text);
							break;
						case ".vb":
							compilationUnit = ParseVisualBasic(text);
							break;
						// Any other extension is rejected with exit code 1, even though the file
						// was read.
						default:
							error.WriteLine("Unknown language of '{0}': expected a .cs or .vb file.", args[1]);
							return 1;
					}
					WriteOutline(compilationUnit, text, output);
					return 0;

				case "indent":
					int offset;
					// The offset must parse as an integer and be non-negative; "abc" or "-1" both
					// lead to the usage text.
					if ((args.Length != 3) || !int.TryParse(args[2], out offset) || (offset < 0))
						return Usage(error);
					if (!ReadFile(args[1], error, out text))
						return 2;
					// An offset equal to the text length is accepted as the position after the
					// last character; for a 10-character file, 10 passes and 11 is rejected.
					if (offset > text.Length)
					{
						error.WriteLine("Offset {0} is past the end of {1} ({2} characters).", offset, args[1], text.Length);
						return 1;
					}
					// The text is indented as Visual Basic whatever the file's extension is.
					output.WriteLine(IndentVisualBasic(text, offset));
					return 0;

				case "stats":
					if (args.Length != 2)
						return Usage(error);
					if (!ReadFile(args[1], error, out text))
						return 2;
					// The statistics also read the text as Visual Basic, regardless of extension.
					VBTextStatistics statistics = new VBTextStatistics(text);
					output.WriteLine("CommentLines: {0}", statistics.CommentLines);
					output.WriteLine("PureCommentLines: {0}", statistics.PureCommentLines);
					return 0;

				case "complete":
				// Both commands take the same FILE OFFSET arguments; the flag passed below tells
				// Complete whether quick info was asked for.
				case "info":
					if ((args.Length != 3) || !int.TryParse(args[2], out offset) || (offset < 0))
						return Usage(error);
					if (!ReadFile(args[1], error, out text))
						return 2;
					// Complete's return value is used directly as the exit code.
					return Complete(args[0] == "info", args[1], text, offset, output, error);

				default:
					return Usage(error);
			}
		}

		/// <summary>
		/// Writes the usage text.
		/// </summary>
		private static int Usage(TextWriter error)
		{
			error.WriteLine("Usage: App.exe COMMAND ...");
			error.WriteLine("Commands:");
			error.WriteLine("  parse FILE    parses FILE (C# .cs or VB .vb) and prints its outline and syntax errors");
			error.WriteLine("  indent FILE OFFSET  indents the VB lines of FILE up to the one at OFFSET as the editor does and prints its tab-stop level");
			error.WriteLine("  stats FILE    prints the comment line counts of the VB text FILE");
			error.WriteLine("  complete FILE OFFSET  prints the code-completion context before OFFSET in FILE (.cs or .vb) and its member list");
			error.WriteLine("  info FILE OFFSET  prints the quick info of the expression at OFFSET in FILE (.cs or .vb)");
			// Returning 1 lets every caller write `return Usage(error)` in one statement.
			return 1;
		}

		/// <summary>
		/// Reads the text of a file, or reports why it can't be read.
		/// </summary>
		private static bool ReadFile(string path, TextWriter error, out string text)
		{
			// The out value is null on every failing path, and callers read it only after a true
			// result.
			text = null;
			if (!File.Exists(path))
			{
				error.WriteLine("File not found: {0}", path);
				return false;
			}
			try
			{
				// File.ReadAllText detects the encoding from a byte order mark, otherwise reads
				// UTF-8.
				text = File.ReadAllText(path);
				return true;
			}
			catch (IOException ex)
			{
				// Only I/O and access errors are turned into a message and false; any other
				// exception propagates out of Run.
				error.WriteLine("Can't read {0}: {1}", path, ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				error.WriteLine("Can't read {0}: {1}", path, ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Parses C# source text into a compilation unit.
		/// </summary>
		/// <param name="text">The source text.</param>
		/// <returns>The compilation unit (with its syntax errors).</returns>
		internal static CompilationUnit ParseCSharp(string text)
		{
			// The steps run in order: language, a reader over the whole string, a manager joining
			// reader and language, tokenizing, then the semantic parse. The tokens are built
			// before the semantic parser is created over the lexical parser.
			CSharpSyntaxLanguage language = new CSharpSyntaxLanguage();
			ITextBufferReader reader = new StringTextBufferReader(text, 0, 0);
			MergableLexicalParserManager manager = new MergableLexicalParserManager(reader, language, null);
			CSharpLexicalParser lexicalParser = new CSharpLexicalParser(language, manager);
			lexicalParser.InitializeTokens();
			CSharpSemanticParser semanticParser = new CSharpSemanticParser(lexicalParser);
			semanticParser.Parse();
			return semanticParser.CompilationUnit;
		}

		/// <summary>
		/// Parses Visual Basic source text into a compilation unit.
		/// </summary>
		/// <param name="text">The source text.</param>
		/// <returns>The compilation unit (with its syntax errors).</returns>
		internal static CompilationUnit ParseVisualBasic(string text)
		{
			VBSyntaxLanguage language = new VBSyntaxLanguage();
			ITextBufferReader reader = new StringTextBufferReader(text, 0, 0);
			MergableLexicalParserManager manager = new MergableLexicalParserManager(reader, language, null);
			// Same sequence as ParseCSharp, with the VB language, a DocumentationCommentParser in
			// the lexical parser's place, and the VB semantic parser.
			DocumentationCommentParser lexicalParser = new DocumentationCommentParser(language, manager);
			lexicalParser.InitializeTokens();
			VisualBasicSemanticParser semanticParser = new VisualBasicSemanticParser(lexicalParser);
			semanticParser.Parse();
			return semanticParser.CompilationUnit;
		}

		/// <summary>
		/// Indents the lines of Visual Basic source text top down, as the editor does when each line is typed,
		/// up to the line at an offset.
		/// </summary>
		/// <param name="text">The source text.</param>
		/// <param name="offset">An offset in the line whose level is wanted.</param>
		/// <returns>The tab-stop level of that line.</returns>
		internal static int IndentVisualBasic(string text, int offset)
		{
			Document document = new Document(text, new VBSyntaxLanguage());
			// This is the line holding the offset; every line from the first up to and including
			// it is adjusted, top down.
			int lineIndex = document.Lines.IndexOf(offset);
			for (int index = 0; index <= lineIndex; index++)
			{
				// The caret stands where the text of the line starts (each adjustment replaces the indentation, so lines are read again)
				DocumentLine line = document.Lines[index];
				int start = line.StartOffset;
				// Skips leading spaces and tabs. For "\t  If x Then", start ends three characters
				// past the line start. On a blank line it stops at EndOffset.
				while ((start < line.EndOffset) && ((document[start] == ' ') || (document[start] == '\t')))
					start++;
				TabStopHelper.AdjustTabStopLevel(document, start, String.Empty);
			}
			// The level is read after the loop, so it reflects the adjustments made to this line
			// and all lines above it.
			return document.Lines[lineIndex].TabStopLevel;
		}

		#region Outline

		/// <summary>
		/// Writes one line per using directive, namespace, type and member, then one line per syntax error.
		/// </summary>
		internal static void WriteOutline(CompilationUnit compilationUnit, string text, TextWriter output)
		{
			// Built once from the source text, so every outline and error line number comes from
			// the same line table.
			LineFinder lines = new LineFinder(text);
			// The extern alias section may be null. When present, its directives print at depth 0,
			// before the usings.
			if (compilationUnit.ExternAliasDirectives != null)
			{
				foreach (AstNode node in compilationUnit.ExternAliasDirectives.Directives)
					WriteLine(output, lines, 0, "extern-alias", ((ExternAliasDirective)node).Name, node.StartOffset);
			}
			WriteUsings(compilationUnit.UsingDirectives, output, lines, 0);
			WriteMembers(compilationUnit.NamespaceMembers, output, lines, 0);

			foreach (SyntaxError syntaxError in compilationUnit.SyntaxErrors)
			{
				TextRange range = syntaxError.TextRange;
				// The quoted snippet is taken only when the range is non-empty and lies inside the
				// text. An empty range such as 5..5, or one past the end, prints as "".
				string at = ((range.StartOffset >= 0) && (range.EndOffset > range.StartOffset) && (range.EndOffset <= text.Length)) ? text.Substring(range.StartOffset, range.EndOffset - range.StartOffset) : "";
				output.WriteLine("error (line {0}): {1} [at \"{2}\"]", lines.GetLine(range.StartOffset), syntaxError.Message, at);
			}
		}

		private static void WriteUsings(UsingDirectiveSection section, TextWriter output, LineFinder lines, int depth)
		{
			if (section == null)
				return;
			foreach (UsingDirective directive in section.Directives)
			{
				// An aliased directive prints as "Alias = Name"; a missing namespace name leaves
				// only the alias part.
				string name = (directive.NamespaceName != null) ? DisplayName(directive.NamespaceName.Text) : "";
				if (directive.Alias != null)
					name = directive.Alias + " = " + name;
				WriteLine(output, lines, depth, "using", name, directive.StartOffset);
			}
		}

		/// <summary>
		/// Checks run in a fixed order: namespace, type, field, fixed buffer, then anything else
		/// through KindOf. Namespaces and types recurse one depth level deeper. Comments and items
		/// that aren't AstNodes are skipped.
		/// </summary>
		private static void WriteMembers(IAstNodeList members, TextWriter output, LineFinder lines, int depth)
		{
			foreach (IAstNode member in members)
			{
				NamespaceDeclaration namespaceDeclaration = member as NamespaceDeclaration;
				if (namespaceDeclaration != null)
				{
					WriteLine(output, lines, depth, "namespace", NameOf(namespaceDeclaration.Name), namespaceDeclaration.StartOffset);
					WriteUsings(namespaceDeclaration.UsingDirectives, output, lines, depth + 1);
					WriteMembers(namespaceDeclaration.NamespaceMembers, output, lines, depth + 1);
					continue;
				}

				TypeDeclaration typeDeclaration = member as TypeDeclaration;
				if (typeDeclaration != null)
				{
					WriteLine(output, lines, depth, KindOf(typeDeclaration), NameOf(typeDeclaration.Name) + TypeParameters(typeDeclaration.GenericTypeArguments), typeDeclaration.StartOffset);
					// Delegate declarations are listed but not descended into.
					if (!(typeDeclaration is DelegateDeclaration))
						WriteMembers(typeDeclaration.Members, output, lines, depth + 1);
					continue;
				}

				FieldDeclaration fieldDeclaration = member as FieldDeclaration;
				if (fieldDeclaration != null)
				{
					foreach (VariableDeclarator variable in fieldDeclaration.Variables)
						WriteLine(output, lines, depth, variable.IsConstant ? "const" : "field", NameOf(variable.Name), variable.StartOffset);
					continue;
				}

				FixedSizeBufferDeclaration bufferDeclaration = member as FixedSizeBufferDeclaration;
				if (bufferDeclaration != null)
				{
					foreach (VariableDeclarator variable in bufferDeclaration.Variables)
						WriteLine(output, lines, depth, "fixed-buffer", NameOf(variable.Name), variable.StartOffset);
					continue;
				}

				AstNode node = member as AstNode;
				if ((node == null) || (member is Comment))
					continue;
				string name;
				string kind = KindOf(node, out name);
				WriteLine(output, lines, depth, kind, name, node.StartOffset);
			}
		}

		/// <summary>
		/// The first matching declaration class wins; an unmatched type declaration prints as
		/// "type".
		/// </summary>
		private static string KindOf(TypeDeclaration typeDeclaration)
		{
			if (typeDeclaration is ClassDeclaration)
				return "class";
			if (typeDeclaration is StructureDeclaration)
				return "struct";
			if (typeDeclaration is InterfaceDeclaration)
				return "interface";
			if (typeDeclaration is EnumerationDeclaration)
				return "enum";
			if (typeDeclaration is DelegateDeclaration)
				return "delegate";
			if (typeDeclaration is StandardModuleDeclaration)
				return "module";
			return "type";
		}

		private static string KindOf(AstNode node, out string name)
		{
			TypeMemberDeclaration member = node as TypeMemberDeclaration;
			// Nodes that are not TypeMemberDeclarations start with an empty name.
			name = (member != null) ? NameOf(member.Name) : "";

			if (node is MethodDeclaration)
			{
				name += TypeParameters(((MethodDeclaration)node).GenericTypeArguments);
				return "method";
			}
			if (node is InterfaceMethodDeclaration)
			{
				name += TypeParameters(((InterfaceMethodDeclaration)node).GenericTypeArguments);
				return "method";
			}
			if (node is ConstructorDeclaration)
				return "constructor";
			if (node is DestructorDeclaration)
				return "destructor";
			if ((node is PropertyDeclaration) || (node is InterfacePropertyDeclaration))
			{
				// A property or interface property with no name is shown as the indexer "this[]".
				if ((member == null) || (member.Name == null))
				{
					name = "this[]";
					return "indexer";
				}
				return "property";
			}
			if ((node is EventDeclaration) || (node is InterfaceEventDeclaration))
				return "event";
			if (node is OperatorDeclaration)
			{
				// Operators are named by their OperatorType enum value, not by their declared
				// name.
				name = ((OperatorDeclaration)node).OperatorType.ToString();
				return "operator";
			}
			if (node is EnumerationMemberDeclaration)
				return "enum-member";
			// An unrecognized node uses its runtime class name as the kind, so new node types
			// still appear in the outline.
			return node.GetType().Name;
		}

		private static string NameOf(QualifiedIdentifier identifier)
		{
			return (identifier != null) ? DisplayName(identifier.Text) : "";
		}

		/// <summary>
		/// Shows a name as the syntax tree holds it.
		/// </summary>
		private static string DisplayName(string name)
		{
			return name ?? "";
		}

		private static string TypeParameters(IAstNodeList typeParameters)
		{
			// A null or empty list gives "". Otherwise the result looks like "<T, U>", with "?"
			// for any item that isn't a TypeReference.
			if ((typeParameters == null) || (typeParameters.Count == 0))
				return "";
			StringBuilder builder = new StringBuilder("<");
			for (int index = 0; index < typeParameters.Count; index++)
			{
				if (index > 0)
					builder.Append(", ");
				TypeReference typeParameter = typeParameters[index] as TypeReference;
				builder.Append((typeParameter != null) ? DisplayName(typeParameter.Name) : "?");
			}
			return builder.Append(">").ToString();
		}

		private static void WriteLine(TextWriter output, LineFinder lines, int depth, string kind, string name, int offset)
		{
			output.WriteLine("{0}{1} {2} (line {3})", new string(' ', depth * 2), kind, name, lines.GetLine(offset));
		}

		/// <summary>
		/// Finds the 1-based line number of an offset in a text.
		/// </summary>
		private sealed class LineFinder
		{
			private readonly ArrayList lineStarts = new ArrayList();

			public LineFinder(string text)
			{
				lineStarts.Add(0);
				for (int index = 0; index < text.Length; index++)
				{
					// Only '\n' ends a line, so "\r\n" counts once and a lone '\r' does not start
					// a new line.
					if (text[index] == '\n')
						lineStarts.Add(index + 1);
				}
			}

			public int GetLine(int offset)
			{
				int index = lineStarts.BinarySearch(offset);
				return (index >= 0) ? index + 1 : ~index;
			}
		}

		#endregion
	}
}
