/*
 * Tests the VB parser through Program.ParseVisualBasic and through a VisualBasicSemanticParser
 * built directly over a documentation comment lexical parser. Whole units check declarations,
 * statements, comments, regions and error recovery. Argument-list text parsed with the directly
 * built parser returns one ArgumentExpression per argument, which the expression tests use for
 * operators, literals, XML and queries. ErrorProbe calls ReportSyntaxError directly to check that
 * errors are kept once per offset, and one test parses every keyword and operator on a separate
 * thread to catch a parse that never ends.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using App.DotNetParsing;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using Xunit;

namespace App.Tests
{
	public class VBParserTests
	{
		#region Helpers

		private static CompilationUnit Parse(string text)
		{
			return Program.ParseVisualBasic(text);
		}

		/// <summary>Parses the body of one Sub and returns its statements.</summary>
		private static IAstNode[] ParseBody(string body, out CompilationUnit compilationUnit)
		{
			// The body is wrapped in Module M and Sub S, so the method is the module's first
			// member, and its first statement is the block holding the body's statements.
			compilationUnit = Parse("Module M\nSub S()\n" + body + "\nEnd Sub\nEnd Module\n");
			TypeDeclaration module = (TypeDeclaration)compilationUnit.Types[0];
			MethodDeclaration method = (MethodDeclaration)module.Members[0];
			return ((BlockStatement)method.Statements[0]).Statements.Cast<IAstNode>().ToArray();
		}

		private static VisualBasicSemanticParser CreateParser(string text)
		{
			VBSyntaxLanguage language = new VBSyntaxLanguage();
			MergableLexicalParserManager manager = new MergableLexicalParserManager(new StringTextBufferReader(text, 0, 0), language, null);
			DocumentationCommentParser lexicalParser = new DocumentationCommentParser(language, manager);
			lexicalParser.InitializeTokens();
			return new VisualBasicSemanticParser(lexicalParser);
		}

		/// <summary>Parses an argument list text and returns the argument expressions.</summary>
		private static Expression[] ParseArguments(string text)
		{
			// On this bare text the parser returns the argument list rather than a compilation
			// unit.
			IAstNodeList arguments = CreateParser(text).BuildCompilationUnit();
			return arguments.Cast<ArgumentExpression>().Select(argument => argument.Expression).ToArray();
		}

		private static string Text(string text, IAstNode node)
		{
			// Returns the source text a node covers, from its start offset up to its end offset.
			return text.Substring(node.StartOffset, node.EndOffset - node.StartOffset);
		}

		/// <summary>
		/// Parses the text "a" in its constructor so that a compilation unit exists to hold the
		/// errors that Report adds.
		/// </summary>
		private class ErrorProbe : VisualBasicSemanticParser
		{
			public ErrorProbe() : base(CreateLexicalParser())
			{
				BuildCompilationUnit();
			}

			private static DocumentationCommentParser CreateLexicalParser()
			{
				VBSyntaxLanguage language = new VBSyntaxLanguage();
				DocumentationCommentParser lexicalParser = new DocumentationCommentParser(language, new MergableLexicalParserManager(new StringTextBufferReader("a", 0, 0), language, null));
				lexicalParser.InitializeTokens();
				return lexicalParser;
			}

			public void Report(int offset)
			{
				// Each call adds a one-character error starting at the given offset.
				ReportSyntaxError(new TextRange(offset, offset + 1), "x");
			}
		}

		#endregion

		[Fact]
		public void ParseCommandPrintsTheOutlineOfAVisualBasicFile()
		{
			string path = Path.Combine(Path.GetTempPath(), "VBParserTests_" + Guid.NewGuid().ToString("N") + ".vb");
			File.WriteAllText(path, "Imports System\nNamespace N\n  Public Class C\n    Public Sub M()\n    End Sub\n  End Class\nEnd Namespace\n");
			try
			{
				StringWriter output = new StringWriter();
				int exitCode = Program.Run(new string[] { "parse", path }, output, new StringWriter());

				Assert.Equal(0, exitCode);
				// VB declarations are printed with the same words as C#: Imports as using, Sub as
				// method; End lines are not listed.
				Assert.Equal("using System (line 1)\nnamespace N (line 2)\n  class C (line 3)\n    method M (line 4)\n", output.ToString().Replace("\r\n", "\n"));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void DeclarationsOfEveryKindAreParsedWithoutError()
		{
			CompilationUnit unit = Parse(
				"Option Strict On\nImports System\n<Assembly: CLSCompliant(True)>\n<Serializable()> Public Class First\nEnd Class\nNamespace N\n" +
				"Public Interface I\n  Function F(ByVal a As String) As Integer\n  Event E As EventHandler\nEnd Interface\n" +
				"Public Enum Color\n  Red = 1\n  Green\nEnd Enum\n" +
				"Public Delegate Function T(Of X)(ByVal value As X) As X\n" +
				"Public Structure P\n  Public A As Integer\nEnd Structure\n" +
				"Public Class C(Of X)\n  Implements I\n  Private WithEvents _t As Timer\n" +
				"  Public Event E As EventHandler Implements I.E\n" +
				"  Public Property V() As Integer\n    Get\n      Return 1\n    End Get\n    Set(ByVal value As Integer)\n    End Set\n  End Property\n" +
				"  Public Function F(ByVal a As String) As Integer Implements I.F\n    Return 0\n  End Function\n" +
				"  Private Sub Tick(ByVal s As Object, ByVal e As EventArgs) Handles _t.Tick\n  End Sub\n" +
				"  Public Custom Event Done As EventHandler\n    AddHandler(ByVal h As EventHandler)\n    End AddHandler\n" +
				"    RemoveHandler(ByVal h As EventHandler)\n    End RemoveHandler\n    RaiseEvent(ByVal s As Object, ByVal e As EventArgs)\n    End RaiseEvent\n  End Event\nEnd Class\n" +
				"Module Program\nEnd Module\nEnd Namespace\n");

			Assert.Empty(unit.SyntaxErrors);
			Assert.NotNull(unit.OptionStrict);
			Assert.Single(unit.GlobalAttributeSections.Cast<object>());
			Assert.Single(((TypeDeclaration)unit.Types[0]).AttributeSections.Cast<object>());
			// Types declared inside Namespace N are listed in unit.Types after First, so the
			// generic class C(Of X) is at index 5.
			Assert.Equal(new[] { "ClassDeclaration", "InterfaceDeclaration", "EnumerationDeclaration", "DelegateDeclaration", "StructureDeclaration", "ClassDeclaration", "StandardModuleDeclaration" },
				unit.Types.Cast<object>().Select(type => type.GetType().Name).ToArray());
			ClassDeclaration classDeclaration = (ClassDeclaration)unit.Types[5];
			// The WithEvents variable is a field, and the Custom Event is the sixth member.
			Assert.Equal(new[] { "FieldDeclaration", "EventDeclaration", "PropertyDeclaration", "MethodDeclaration", "MethodDeclaration", "EventDeclaration" },
				classDeclaration.Members.Cast<object>().Select(member => member.GetType().Name).ToArray());
			EventDeclaration customEvent = (EventDeclaration)classDeclaration.Members[5];
			Assert.NotNull(customEvent.AddAccessor);
			Assert.NotNull(customEvent.RemoveAccessor);
			Assert.NotNull(customEvent.RaiseEventAccessor);
		}

		[Fact]
		public void HandlesClauseSplitsTheEventFromItsObject()
		{
			string text = "Class C\n  Sub Tick() Handles _timer.Tick\n  End Sub\nEnd Class\n";
			MethodDeclaration method = (MethodDeclaration)((ClassDeclaration)Parse(text).Types[0]).Members[0];
			EventMemberSpecifier handles = (EventMemberSpecifier)method.ImplementedMembers[0];
			IAstNode[] names = handles.ChildNodes.Cast<IAstNode>().ToArray();

			// The Handles clause keeps the object and the event as two separate name nodes.
			Assert.Equal("_timer", Text(text, names[0]));
			Assert.Equal("Tick", Text(text, names[1]));
		}

		[Fact]
		public void StatementsAndBlocksNestAsWritten()
		{
			CompilationUnit unit;
			IAstNode[] statements = ParseBody(
				"If a Then\n  x = 1\nElseIf b Then\n  x = 2\nElse\n  x = 3\nEnd If\n" +
				"Select Case x\n  Case 1, 2\n  Case 3 To 5\n  Case Is > 5\n  Case Else\nEnd Select\n" +
				"For Each n As Integer In list\nNext\n" +
				"Try\n  Throw New Exception()\nCatch ex As Exception When ex IsNot Nothing\nFinally\nEnd Try\n" +
				"With obj\n  .Name = \"n\"\nEnd With\n" +
				"Using r As New Reader()\nEnd Using\n" +
				"Do\n  x += 1\nLoop Until x >= 3\n" +
				"Dim none = Nothing\nReDim Preserve a(20)\nOn Error GoTo Handler\nResume Next\nHandler:", out unit);

			Assert.Empty(unit.SyntaxErrors);
			// Select Case becomes a SwitchStatement, and the closing "Handler:" label becomes a
			// LabeledStatement.
			Assert.Equal(new[] { "IfStatement", "SwitchStatement", "ForEachStatement", "TryStatement", "WithStatement", "UsingStatement", "DoStatement", "LocalVariableDeclaration", "ArrayRedimStatement",
				"UnstructuredErrorOnErrorStatement", "UnstructuredErrorResumeNextStatement", "LabeledStatement" },
				statements.Select(statement => statement.GetType().Name).ToArray());
			Assert.Single(((IfStatement)statements[0]).ElseIfSections.Cast<object>());
			// Case Else counts as a section, giving four sections.
			Assert.Equal(4, ((SwitchStatement)statements[1]).Sections.Count);
			Assert.Single(((TryStatement)statements[3]).CatchClauses.Cast<object>());
		}

		[Fact]
		public void DeclarationsKeepTheirKindAndType()
		{
			CompilationUnit unit;
			IAstNode[] statements = ParseBody("Const k As Integer = 1\nFor Each s In list\nNext", out unit);
			// A local Const is a local declaration marked with the Const modifier.
			Assert.Equal(Modifiers.Const, ((LocalVariableDeclaration)statements[0]).Modifiers);
			// For Each without As keeps the loop variable as a simple name.
			Assert.Equal("s", ((SimpleName)((ForEachStatement)statements[1]).Variable).Name);

			unit = Parse("Structure P\n  Public Shared Operator +(ByVal a As P, ByVal b As P) As P\n    Return a\n  End Operator\nEnd Structure\n");
			Assert.Empty(unit.SyntaxErrors);
			Assert.Equal("P", ((OperatorDeclaration)((TypeDeclaration)unit.Types[0]).Members[0]).ReturnType.Name);
		}

		[Fact]
		public void ArgumentListParseReturnsEachArgument()
		{
			string text = "a, \"x\", f(1, 2), Step:=3";
			IAstNodeList arguments = CreateParser(text).BuildCompilationUnit();

			// The name of a named argument is kept apart from its expression, so the fourth
			// expression is just "3", even though Step is a keyword.
			Assert.Equal(new[] { "a", "\"x\"", "f(1, 2)", "3" }, arguments.Cast<ArgumentExpression>().Select(argument => Text(text, argument.Expression)).ToArray());
			Assert.Equal("Step", ((ArgumentExpression)arguments[3]).Name.Text);
		}

		[Fact]
		public void OperatorsBindByPrecedence()
		{
			Expression[] expressions = ParseArguments("1 + 2 * 3, a Or b And c, s & t + u, 2 ^ 3 * 4, a = b + 1");

			BinaryExpression sum = (BinaryExpression)expressions[0];
			Assert.Equal(OperatorType.Addition, sum.OperatorType);
			// Multiplication binds tighter than addition, so 1 + 2 * 3 is an addition with the
			// product on its right.
			Assert.Equal(OperatorType.Multiply, ((BinaryExpression)sum.RightExpression).OperatorType);
			BinaryExpression or = (BinaryExpression)expressions[1];
			Assert.Equal(OperatorType.ConditionalOr, or.OperatorType);
			Assert.Equal(OperatorType.ConditionalAnd, ((BinaryExpression)or.RightExpression).OperatorType);
			BinaryExpression concatenation = (BinaryExpression)expressions[2];
			Assert.Equal(OperatorType.StringConcatenation, concatenation.OperatorType);
			// + binds tighter than &, so s & t + u concatenates s with t + u.
			Assert.Equal(OperatorType.Addition, ((BinaryExpression)concatenation.RightExpression).OperatorType);
			BinaryExpression product = (BinaryExpression)expressions[3];
			Assert.Equal(OperatorType.Multiply, product.OperatorType);
			// ^ binds tighter than *, so 2 ^ 3 * 4 is a product whose left side is the power.
			Assert.Equal(OperatorType.Exponentiation, ((BinaryExpression)product.LeftExpression).OperatorType);
			BinaryExpression comparison = (BinaryExpression)expressions[4];
			Assert.Equal(OperatorType.Equality, comparison.OperatorType);
			// = is parsed as a comparison here, with b + 1 as its right side.
			Assert.Equal(OperatorType.Addition, ((BinaryExpression)comparison.RightExpression).OperatorType);
		}

		[Fact]
		public void KeywordsAfterADotAreMemberNames()
		{
			string text = "x.GetType(), d.Date";
			Expression[] expressions = ParseArguments(text);

			MemberAccess getType = (MemberAccess)((InvocationExpression)expressions[0]).Expression;
			Assert.Equal("GetType", getType.MemberName.Text);
			// The member name's text range covers exactly the word GetType.
			Assert.Equal("GetType", Text(text, getType.MemberName));
			Assert.Equal("Date", ((MemberAccess)expressions[1]).MemberName.Text);
		}

		[Fact]
		public void LineContinuationJoinsLines()
		{
			// A comment after the continuation underscore does not break the continuation, so
			// three arguments are parsed.
			Assert.Equal(3, ParseArguments("a, _\n  b, _ ' note\n  c").Length);

			CompilationUnit unit;
			IAstNode[] statements = ParseBody("Dim s As String = \"a\" & _\n    \"b\"\nx = 1", out unit);
			Assert.Empty(unit.SyntaxErrors);
			Assert.Equal(2, statements.Length);
		}

		[Fact]
		public void LiteralsAndTypeCharactersAreRecognised()
		{
			Expression[] expressions = ParseArguments("10%, 100L, &H1F, &O17, 1.5R, 2.0, 3D, \"a\"c, \"say \"\"hi\"\"\", #1/1/2000#, True, Nothing, name$");

			Assert.Equal(new[] { LiteralType.DecimalInteger, LiteralType.DecimalInteger, LiteralType.HexadecimalInteger, LiteralType.OctalInteger, LiteralType.Real,
				LiteralType.Real, LiteralType.Real, LiteralType.Character, LiteralType.String, LiteralType.Date, LiteralType.True, LiteralType.Null },
				expressions.Take(12).Select(expression => ((LiteralExpression)expression).LiteralType).ToArray());
			// Doubled quotes stay doubled in the literal's text.
			Assert.Equal("\"say \"\"hi\"\"\"", ((LiteralExpression)expressions[8]).Text);
			// A $ type character after a name gives a simple name, not a literal.
			Assert.IsType<SimpleName>(expressions[12]);
		}

		[Fact]
		public void XmlLiteralsAndAxesAreToldFromComparisons()
		{
			Expression[] expressions = ParseArguments("d = <a><b id=\"1\"/></a>, x.<b>, x.@id, a < b");

			// After "d =", the < starts an XML literal, which becomes the right side of the
			// comparison.
			Assert.Equal(LiteralType.Xml, ((LiteralExpression)((BinaryExpression)expressions[0]).RightExpression).LiteralType);
			Assert.Equal("<b>", ((MemberAccess)expressions[1]).MemberName.Text);
			Assert.Equal(MemberAccessType.XmlAttribute, ((MemberAccess)expressions[2]).MemberAccessType);
			// Between two names, < is still the less-than operator.
			Assert.Equal(OperatorType.LessThan, ((BinaryExpression)expressions[3]).OperatorType);
		}

		[Fact]
		public void OpenGenericTypesKeepTheirArity()
		{
			Expression[] expressions = ParseArguments("GetType(List(Of)), GetType(Dictionary(Of ,))");

			Assert.Single(((TypeOfExpression)expressions[0]).TypeReference.GenericTypeArguments.Cast<object>());
			// An empty Of list keeps one argument slot per comma-separated position, so
			// Dictionary(Of ,) has two.
			Assert.Equal(2, ((TypeOfExpression)expressions[1]).TypeReference.GenericTypeArguments.Count);
		}

		[Fact]
		public void QueryOperatorsAreParsedInOrder()
		{
			// Parses a text that must hold a single query expression and returns the type names of
			// its operators in order.
			Func<string, string[]> operators = text => ((QueryExpression)Assert.Single(ParseArguments(text))).QueryOperators.Cast<object>().Select(node => node.GetType().Name).ToArray();

			Assert.Equal(new[] { "FromQueryOperator", "WhereQueryOperator", "OrderByQueryOperator", "SelectQueryOperator" },
				operators("From c In xs Where c > 1 Order By c Descending Select c"));
			Assert.Equal(new[] { "FromQueryOperator", "JoinQueryOperator", "SelectQueryOperator" },
				operators("From a In xs Group Join b In ys On a Equals b Into g = Group Select a"));
			Assert.Equal(new[] { "AggregateQueryOperator" }, operators("Aggregate n In xs Into Sum(n)"));
		}

		[Fact]
		public void CommentsDocumentationAndRegionsAreCollected()
		{
			string text = "#Region \"Types\"\n''' <summary>\n''' A class.\n''' </summary>\nClass C ' trailing\nEnd Class\n#End Region\n";
			CompilationUnit unit = Parse(text);
			ClassDeclaration classDeclaration = (ClassDeclaration)unit.Types[0];

			Assert.Empty(unit.SyntaxErrors);
			Assert.Contains("A class.", classDeclaration.Documentation);
			// The region range runs from offset 0 to the end of the #End Region line's text.
			Assert.Equal(new TextRange(0, text.IndexOf("#End Region") + "#End Region".Length), (TextRange)unit.RegionTextRanges[0]);
			// The three documentation lines form one range, from the first ''' to the end of
			// </summary>.
			Assert.Equal(new TextRange(text.IndexOf("'''"), text.IndexOf("</summary>") + "</summary>".Length), (TextRange)Assert.Single(unit.DocumentationCommentTextRanges));
			Assert.Contains(classDeclaration.Comments.Cast<object>(), node => node is Comment);
		}

		[Fact]
		public void MissingEndIfIsReportedWhereItBelongsAndParsingGoesOn()
		{
			CompilationUnit unit = Parse("Module M\n  Sub A()\n    If x Then\n      y()\n  End Sub\n  Sub B()\n  End Sub\nEnd Module\n");

			SyntaxError error = (SyntaxError)Assert.Single(unit.SyntaxErrors);
			// The missing End If is reported at the "End Sub" of A, two spaces into its line, and
			// B is still parsed as a second member.
			Assert.Equal("Module M\n  Sub A()\n    If x Then\n      y()\n".Length + 2, error.TextRange.StartOffset);
			Assert.Equal(2, ((TypeDeclaration)unit.Types[0]).Members.Count);
		}

		[Fact]
		public void AStrayLineInAClassIsReportedOnceAndSkipped()
		{
			CompilationUnit unit = Parse("Class C\n  123\n  456\n  Sub A()\n  End Sub\nEnd Class\n");

			// Two stray lines in a row give a single error, and the method after them is still
			// parsed.
			Assert.Single(unit.SyntaxErrors);
			Assert.IsType<MethodDeclaration>(Assert.Single(((TypeDeclaration)unit.Types[0]).Members.Cast<object>()));
		}

		[Fact]
		public void NoKeywordOrOperatorMakesADeclarationLoopSpin()
		{
			// Parsing runs on its own thread so that a parse that never ends fails the Join
			// timeout instead of blocking the test run.
			System.Threading.Thread worker = new System.Threading.Thread(() =>
			{
				// Goes through each token ID from Aggregate up to, but not including,
				// OperatorOrPunctuatorEnd.
				for (int id = VBTokenID.Aggregate; id < VBTokenID.OperatorOrPunctuatorEnd; id++)
				{
					string key = VBTokenID.GetTokenKey(id);
					foreach (string block in new[] { "Class", "Structure", "Interface", "Module", "Enum" })
						Parse(block + " T\n  " + key + " x\n  Public " + key + "\nEnd " + block + "\n");
					Parse("Module M\nSub S()\n" + key + " x\nEnd Sub\nEnd Module\n");
				}
			});
			worker.Start();

			Assert.True(worker.Join(TimeSpan.FromSeconds(20)));
		}

		[Fact]
		public void OnlyOneErrorIsKeptPerOffset()
		{
			ErrorProbe probe = new ErrorProbe();
			probe.Report(1);
			probe.Report(2);
			probe.Report(1);

			// The second report at offset 1 is dropped, and the other errors keep their order.
			Assert.Equal(new[] { 1, 2 }, probe.CompilationUnit.SyntaxErrors.Cast<SyntaxError>().Select(error => error.TextRange.StartOffset).ToArray());
		}
	}
}
