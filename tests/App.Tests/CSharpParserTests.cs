/*
 * Tests the C# parser reached through Program.ParseCSharp: declarations, statements, expression
 * precedence, generic angle brackets, query clauses, error recovery, and ending on malformed
 * input. The helpers wrap a statement or expression in a minimal class and async method, assert
 * that the wrapper parses without errors, and dig the node back out. Show prints an expression
 * tree as a string, so a whole nesting can be compared in one assertion. Errors joins every syntax
 * error as offset and message, so an unexpected error appears in the failure text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using Xunit;

namespace App.Tests
{
	public class CSharpParserTests
	{
		#region Helpers

		private static CompilationUnit Parse(string text)
		{
			return Program.ParseCSharp(text);
		}

		private static string Errors(CompilationUnit compilationUnit)
		{
			return string.Join(" | ", compilationUnit.SyntaxErrors.Cast<SyntaxError>().Select(e => e.TextRange.StartOffset + ": " + e.Message));
		}

		private static IAstNodeList ParseStatements(string statements)
		{
			// The body goes in an async method so that await parses as an operator; comparing
			// Errors with "" lists every error when the wrapped text fails.
			CompilationUnit compilationUnit = Parse("class C { async void M() {\n" + statements + "\n} }");
			Assert.Equal("", Errors(compilationUnit));
			// Returns the statements of M, the first member of the first type.
			return ((MethodDeclaration)((TypeDeclaration)compilationUnit.Types[0]).Members[0]).Statements;
		}

		private static Expression ParseExpression(string expression)
		{
			// An expression is parsed as the initializer of a "var r = ...;" declaration and read
			// back from its first declarator.
			IAstNodeList statements = ParseStatements("var r = " + expression + ";");
			return ((VariableDeclarator)((LocalVariableDeclaration)statements[0]).Variables[0]).Initializer;
		}

		/// <summary>
		/// Shows an expression tree with its nesting: binary and assignment nodes in parentheses with their operator.
		/// </summary>
		private static string Show(Expression expression)
		{
			BinaryExpression binary = expression as BinaryExpression;
			if (binary != null)
				return "(" + Show(binary.LeftExpression) + " " + binary.OperatorType + " " + Show(binary.RightExpression) + ")";
			AssignmentExpression assignment = expression as AssignmentExpression;
			if (assignment != null)
				return "(" + Show(assignment.LeftExpression) + " =" + assignment.OperatorType + " " + Show(assignment.RightExpression) + ")";
			ConditionalExpression conditional = expression as ConditionalExpression;
			if (conditional != null)
				return "(" + Show(conditional.Condition) + " ? " + Show(conditional.TrueExpression) + " : " + Show(conditional.FalseExpression) + ")";
			UnaryExpression unary = expression as UnaryExpression;
			if (unary != null)
				return unary.OperatorType + "(" + Show(unary.Expression) + ")";
			CastExpression cast = expression as CastExpression;
			if (cast != null)
				return "cast(" + Show(cast.Expression) + ")";
			InvocationExpression invocation = expression as InvocationExpression;
			if (invocation != null)
				return Show(invocation.Expression) + (invocation.IsIndexerInvocation ? "[" : "(") + string.Join(", ", invocation.Arguments.Cast<Expression>().Select(Show)) + (invocation.IsIndexerInvocation ? "]" : ")");
			MemberAccess memberAccess = expression as MemberAccess;
			if (memberAccess != null)
				return Show(memberAccess.Expression) + "." + memberAccess.MemberName.Text + TypeArgumentCount(expression);
			SimpleName simpleName = expression as SimpleName;
			if (simpleName != null)
				return simpleName.Name + TypeArgumentCount(expression);
			LiteralExpression literal = expression as LiteralExpression;
			// A literal prints its text when it has one, otherwise the name of its literal type.
			if (literal != null)
				return literal.Text ?? literal.LiteralType.ToString();
			ChildExpressionExpression child = expression as ChildExpressionExpression;
			// Only the inner expression is printed, with no parentheses of its own, so grouping
			// shows only through the binary, assignment and conditional nodes.
			if (child != null)
				return Show(child.Expression);
			// Any other node prints its class name, so an unexpected node kind stands out in a
			// failed comparison.
			return (expression != null) ? expression.GetType().Name : "null";
		}

		private static string TypeArgumentCount(Expression expression)
		{
			// Only the count of type arguments is shown: "g<int>(1)" prints as "g<1>(1)".
			return (expression.GenericTypeArguments.Count > 0) ? "<" + expression.GenericTypeArguments.Count + ">" : "";
		}

		#endregion

		[Fact]
		public void Declarations_GiveEveryTypeAndMemberWithGenericsConstraintsAndDocumentation()
		{
			// One source declares a delegate, an enum, an interface, a struct and a class with a
			// nested class, so each kind of declaration and most member kinds are parsed once.
			CompilationUnit compilationUnit = Parse(@"
namespace N.M
{
    using System;
    public delegate T D<T>(T x) where T : struct;
    enum E : byte { A = 1, B, }
    interface I<T> : IDisposable where T : class, new()
    {
        T P { get; set; }
        event EventHandler Ev;
        void M<U>(U u);
        int this[int i] { get; }
    }
    struct S
    {
        public int X, Y;
        public S(int x) : this() { X = x; }
        public static S operator +(S a, S b) { return a; }
    }
    /// <summary>Doc</summary>
    [Serializable, Obsolete(""x"", Error = false)]
    public sealed partial class C<T> : Base<T>, IDisposable where T : class, new()
    {
        const int K = 1;
        event EventHandler Changed { add { } remove { } }
        public T P { get; private set; }
        public int this[int i] { get { return i; } }
        ~C() { }
        public static explicit operator int(C<T> c) { return 0; }
        void IDisposable.Dispose() { }
        public U Get<U>(params U[] items) where U : T { return default(U); }
        class Nested { }
    }
}");
			Assert.Equal("", Errors(compilationUnit));
			NamespaceDeclaration namespaceDeclaration = (NamespaceDeclaration)compilationUnit.NamespaceMembers[0];
			Assert.Equal("N" + StringDecoder.Decode("/") + "M", namespaceDeclaration.Name.Text);
			Assert.Equal(1, namespaceDeclaration.UsingDirectives.Directives.Count);
			// Types is one flat list in source order: the delegate counts as a type, and the
			// nested class follows right after C.
			Assert.Equal(new[] { "D", "E", "I", "S", "C", "Nested" }, compilationUnit.Types.Cast<TypeDeclaration>().Select(t => t.Name.Text));

			DelegateDeclaration delegateDeclaration = (DelegateDeclaration)compilationUnit.Types[0];
			// "where T : struct" on the delegate sets the not-nullable-value-type constraint flag
			// on its type parameter.
			Assert.True(((TypeReference)delegateDeclaration.GenericTypeArguments[0]).HasGenericParameterNotNullableValueTypeConstraint);

			EnumerationDeclaration enumeration = (EnumerationDeclaration)compilationUnit.Types[1];
			// With no access modifier written, the enum and the interface both get
			// Modifiers.Assembly.
			Assert.Equal(Modifiers.Assembly, enumeration.Modifiers);
			// The trailing comma after B adds no member.
			Assert.Equal(2, enumeration.Members.Count);

			InterfaceDeclaration interfaceDeclaration = (InterfaceDeclaration)compilationUnit.Types[2];
			Assert.Equal(Modifiers.Assembly, interfaceDeclaration.Modifiers);
			TypeReference interfaceParameter = (TypeReference)interfaceDeclaration.GenericTypeArguments[0];
			Assert.True(interfaceParameter.HasGenericParameterReferenceTypeConstraint && interfaceParameter.HasGenericParameterDefaultConstructorConstraint);
			// The interface indexer comes out as an InterfacePropertyDeclaration, the same as
			// property P.
			Assert.Equal(new[] { typeof(InterfacePropertyDeclaration), typeof(InterfaceEventDeclaration), typeof(InterfaceMethodDeclaration), typeof(InterfacePropertyDeclaration) },
				interfaceDeclaration.Members.Cast<object>().Select(m => m.GetType()));

			StructureDeclaration structure = (StructureDeclaration)compilationUnit.Types[3];
			// "public int X, Y;" is one field declaration holding two variables.
			Assert.Equal(2, ((FieldDeclaration)structure.Members[0]).Variables.Count);
			Assert.IsType<ConstructorDeclaration>(structure.Members[1]);
			Assert.Equal(OperatorType.Addition, ((OperatorDeclaration)structure.Members[2]).OperatorType);

			ClassDeclaration classDeclaration = (ClassDeclaration)compilationUnit.Types[4];
			// sealed shows as Modifiers.Final.
			Assert.Equal(Modifiers.Public | Modifiers.Final | Modifiers.Partial, classDeclaration.Modifiers);
			Assert.Contains("<summary>Doc</summary>", classDeclaration.Documentation);
			Assert.Equal(2, ((AttributeSection)classDeclaration.AttributeSections[0]).Attributes.Count);
			Assert.Equal(2, classDeclaration.BaseTypes.Count);
			// The event with accessors is an EventDeclaration, the indexer a PropertyDeclaration
			// and the explicit Dispose a MethodDeclaration; the nested class is a member here and
			// also appears in compilationUnit.Types.
			Assert.Equal(new[] { typeof(FieldDeclaration), typeof(EventDeclaration), typeof(PropertyDeclaration), typeof(PropertyDeclaration), typeof(DestructorDeclaration),
				typeof(OperatorDeclaration), typeof(MethodDeclaration), typeof(MethodDeclaration), typeof(ClassDeclaration) },
				classDeclaration.Members.Cast<object>().Select(m => m.GetType()));
			Assert.True(((VariableDeclarator)((FieldDeclaration)classDeclaration.Members[0]).Variables[0]).IsConstant);
			// The indexer has no name.
			Assert.Null(((PropertyDeclaration)classDeclaration.Members[3]).Name);
			Assert.Equal(OperatorType.Explicit, ((OperatorDeclaration)classDeclaration.Members[5]).OperatorType);
			MethodDeclaration explicitImplementation = (MethodDeclaration)classDeclaration.Members[6];
			Assert.Equal("Dispose", explicitImplementation.Name.Text);
			// The name holds only "Dispose", while the "IDisposable." prefix is kept as one
			// implemented member.
			Assert.Equal(1, explicitImplementation.ImplementedMembers.Count);
			MethodDeclaration genericMethod = (MethodDeclaration)classDeclaration.Members[7];
			Assert.Equal("Get", genericMethod.Name.Text);
			Assert.Equal(1, genericMethod.GenericTypeArguments.Count);
			// "where U : T" is the single constraint on U's type parameter, and params marks the
			// first parameter as a parameter array.
			Assert.Equal(1, ((TypeReference)genericMethod.GenericTypeArguments[0]).GenericTypeParameterConstraints.Count);
			Assert.Equal(ParameterModifiers.ParameterArray, ((ParameterDeclaration)genericMethod.Parameters[0]).Modifiers);

			CompilationUnit withGlobalAttributes = Parse("using System;\n[assembly: A(1)]\n[module: B]\nnamespace N { class C { } }");
			Assert.Equal("", Errors(withGlobalAttributes));
			// The [assembly: ...] and [module: ...] sections both count as global attribute
			// sections, with the using directive ahead of them.
			Assert.Equal(2, withGlobalAttributes.GlobalAttributeSections.Count);
			Assert.Equal(1, withGlobalAttributes.Types.Count);
		}

		[Fact]
		public void Statements_GiveOneNodeOfTheirKindEach()
		{
			// One statement of each kind, plus "get" used as a variable name, await both as a
			// statement and inside return, and a lone ";".
			IAstNodeList statements = ParseStatements(@"
int a = 1, b;
const int c = 2;
var get = ""s"";
label: a++;
if (a > b) a--; else { b++; }
switch (a) { case 1: case 2: break; default: return; }
while (a < 10) a++;
do a--; while (a > 0);
for (int i = 0, j = 1; i < j; i++, j--) { continue; }
foreach (var x in xs) { }
try { throw new Exception(); } catch (Exception e) { } catch { } finally { }
lock (this) { }
using (var r = Open()) { }
checked { }
unchecked { }
goto label;
yield return a;
await Task.Delay(1);
return await t;
;");
			// Each source line maps to one node. "await Task.Delay(1);" is a StatementExpression
			// while "return await t;" is a ReturnStatement, and checked, unchecked, lock and using
			// each have their own node.
			Assert.Equal(new[] { typeof(LocalVariableDeclaration), typeof(LocalVariableDeclaration), typeof(LocalVariableDeclaration), typeof(LabeledStatement), typeof(IfStatement),
				typeof(SwitchStatement), typeof(WhileStatement), typeof(DoStatement), typeof(ForStatement), typeof(ForEachStatement), typeof(TryStatement), typeof(LockStatement),
				typeof(UsingStatement), typeof(CheckedStatement), typeof(UncheckedStatement), typeof(GotoStatement), typeof(YieldStatement), typeof(StatementExpression), typeof(ReturnStatement), typeof(EmptyStatement) },
				statements.Cast<object>().Select(s => s.GetType()));
			Assert.Equal(2, ((LocalVariableDeclaration)statements[0]).Variables.Count);
			Assert.Equal(Modifiers.Const, ((LocalVariableDeclaration)statements[1]).Modifiers);
			Assert.True(((VariableDeclarator)((LocalVariableDeclaration)statements[2]).Variables[0]).IsImplicitlyTyped);
			SwitchStatement switchStatement = (SwitchStatement)statements[5];
			// "case 1: case 2:" forms one section with two labels, and "default:" forms a second
			// section.
			Assert.Equal(2, switchStatement.Sections.Count);
			Assert.Equal(2, ((SwitchSection)switchStatement.Sections[0]).Labels.Count);
			ForStatement forStatement = (ForStatement)statements[8];
			// The for initializer is a single declaration of i and j, and "i++, j--" gives two
			// iterators.
			Assert.Equal(2, ((LocalVariableDeclaration)forStatement.Initializers[0]).Variables.Count);
			Assert.NotNull(forStatement.Condition);
			Assert.Equal(2, forStatement.Iterators.Count);
			// Only the two catch clauses are counted; the finally block is not among them.
			Assert.Equal(2, ((TryStatement)statements[10]).CatchClauses.Count);
		}

		[Fact]
		public void Statements_StartingWithAwaitKeepTheAwait()
		{
			// An await must parse as a statement both at the start of a line and as the body of an
			// if.
			IAstNodeList statements = ParseStatements("await t;\nif (b) await t;");
			Assert.Equal(2, statements.Count);
			// The first statement spans exactly the 8 characters of "await t;", so the await
			// keyword stays inside its range.
			Assert.Equal("await t;".Length, statements[0].EndOffset - statements[0].StartOffset);
			Assert.IsType<StatementExpression>(((IfStatement)statements[1]).TrueStatement);
		}

		/// <summary>
		/// Expected strings are in Show's format: each binary node sits in parentheses with its
		/// operator name, so the nesting shows which operator binds tighter.
		/// </summary>
		[Theory]
		[InlineData("a + b * c - d", "(a Addition ((b Multiply c) Subtraction d))")]
		[InlineData("a < b == c >= d", "((a LessThan b) Equality (c GreaterThanOrEqual d))")]
		[InlineData("a & b ^ c | d && e || f", "(((((a BitwiseAnd b) ExclusiveOr c) BitwiseOr d) ConditionalAnd e) ConditionalOr f)")]
		[InlineData("a >> 1 > b << 2", "((a RightShift 1) GreaterThan (b LeftShift 2))")]
		[InlineData("a ? b : c ?? d", "(a ? b : (c NullCoalescing d))")]
		[InlineData("a = b += c", "(a =None (b =Addition c))")]
		[InlineData("-(int)x * !y++", "(Subtraction(cast(x)) Multiply Negation(PostIncrement(y)))")]
		[InlineData("o.f(1)[2].g", "o.f(1)[2].g")]
		public void Expressions_NestByPrecedence(string expression, string expected)
		{
			Assert.Equal(expected, Show(ParseExpression(expression)));
		}

		[Fact]
		public void Expressions_ReadAngleBracketsAsGenericsOnlyWhereATypeArgumentListFits()
		{
			// Here "<" and ">" are read as two comparisons, while "g<int>(1)" is a generic call
			// with one type argument.
			Assert.Equal("f((a LessThan b), (c GreaterThan 1))", Show(ParseExpression("f(a < b, c > 1)")));
			Assert.Equal("g<1>(1)", Show(ParseExpression("g<int>(1)")));
			// The ">>" that closes "List<int>>" counts as two closing brackets, while "x >>= 1"
			// stays one compound assignment.
			Assert.Equal("Enumerable.Empty<1>()", Show(ParseExpression("Enumerable.Empty<List<int>>()")));
			Assert.Equal("(x =RightShift 1)", Show(((StatementExpression)ParseStatements("x >>= 1;")[0]).Expression));

			// In a declaration the nested generic type parses as List with one type argument, and
			// the "a < b;" after it is still a comparison.
			IAstNodeList statements = ParseStatements("List<Dictionary<int, string>> map = null;\na < b;");
			Assert.Equal("List", ((VariableDeclarator)((LocalVariableDeclaration)statements[0]).Variables[0]).ReturnType.Name);
			Assert.Equal(1, ((VariableDeclarator)((LocalVariableDeclaration)statements[0]).Variables[0]).ReturnType.GenericTypeArguments.Count);
			Assert.Equal("(a LessThan b)", Show(((StatementExpression)statements[1]).Expression));

			// The lambda body is held as a StatementExpression wrapping "p * q".
			LambdaExpression lambda = (LambdaExpression)ParseExpression("(p, q) => p * q");
			Assert.Equal(2, lambda.Parameters.Count);
			Assert.Equal("(p Multiply q)", Show(((StatementExpression)lambda.Body).Expression));
		}

		[Fact]
		public void Queries_GiveTheirClausesInOrder()
		{
			QueryExpression query = (QueryExpression)ParseExpression(@"from c in customers
				join o in orders on c.Id equals o.CustomerId
				let total = o.Amount * 2
				where total > 10
				orderby c.Name ascending, total descending
				select new { c.Name, total }");
			// Each clause gives one operator in source order; the join's "on ... equals ..." part
			// and the orderby keys add no operators of their own.
			Assert.Equal(new[] { typeof(FromQueryOperator), typeof(JoinQueryOperator), typeof(LetQueryOperator), typeof(WhereQueryOperator), typeof(OrderByQueryOperator), typeof(SelectQueryOperator) },
				query.QueryOperators.Cast<object>().Select(o => o.GetType()));
			OrderByQueryOperator orderBy = (OrderByQueryOperator)query.QueryOperators[4];
			Assert.Equal(OrderingDirection.Ascending, ((Ordering)orderBy.Orderings[0]).Direction);
			// Each orderby key keeps its own Ordering with the direction written for it.
			Assert.Equal(OrderingDirection.Descending, ((Ordering)orderBy.Orderings[1]).Direction);

			QueryExpression grouping = (QueryExpression)ParseExpression("from int x in xs group x by x % 2 into g select g");
			// The typed range variable and the "into g select g" continuation still give just
			// three operators.
			Assert.Equal(new[] { typeof(FromQueryOperator), typeof(GroupQueryOperator), typeof(SelectQueryOperator) }, grouping.QueryOperators.Cast<object>().Select(o => o.GetType()));
		}

		[Fact]
		public void ErrorRecovery_ReportsAtTheFaultAndParsesOn()
		{
			// The text lacks a ';' after "a = 1", holds an invalid member "int 5;", and leaves
			// class D and namespace N unclosed.
			string text = "namespace N\n{\n    class C\n    {\n        void M()\n        {\n            a = 1\n        }\n        int 5;\n        void K() { }\n    }\n    class D\n    {\n        void L() { }\n";
			CompilationUnit compilationUnit = Parse(text);
			TypeDeclaration c = (TypeDeclaration)compilationUnit.Types[0];
			// C keeps M and K, "int 5;" adds no member, and parsing goes on to class D.
			Assert.Equal(new[] { "M", "K" }, c.Members.Cast<TypeMemberDeclaration>().Select(m => m.Name.Text));
			Assert.Equal("D", ((TypeDeclaration)compilationUnit.Types[1]).Name.Text);
			SyntaxError[] errors = compilationUnit.SyntaxErrors.Cast<SyntaxError>().ToArray();
			// The two unclosed braces of D and N produce a single error between them, so three
			// errors in all.
			Assert.Equal(3, errors.Length);
			// The missing ';' is reported right after "a = 1", the missing '}' right after the last one
			Assert.Equal(text.IndexOf("a = 1") + 5, errors[0].TextRange.StartOffset);
			// The invalid member is reported at the "5".
			Assert.Equal("5", text.Substring(errors[1].TextRange.StartOffset, 1));
			Assert.Equal(text.LastIndexOf('}') + 1, errors[2].TextRange.StartOffset);

			// A name that is not an identifier gives no node named after the keyword before it
			Assert.Empty(Parse("namespace 1 { }").NamespaceMembers);
		}

		[Fact]
		public void ErrorRecovery_AFailedMemberEndsInItsOwnNamespace()
		{
			// In both texts a member broken off after "public" must not pull namespace M into N.
			foreach (string text in new[] { "namespace N { struct S { public } }\nnamespace M { }", "namespace N { public }\nnamespace M { }" })
				Assert.Equal(new[] { "N", "M" }, Parse(text).NamespaceMembers.Cast<NamespaceDeclaration>().Select(n => n.Name.Text));

			// A using directive that fails skips only to the next declaration
			NamespaceDeclaration withBadAlias = (NamespaceDeclaration)Parse("namespace N { using A = 1; class C { } }").NamespaceMembers[0];
			Assert.Equal("C", ((TypeDeclaration)withBadAlias.NamespaceMembers[0]).Name.Text);
		}

		/// <summary>
		/// Each input goes wrong in a different place: a statement before a case label, a numeric
		/// enum member, a fixed-size buffer in a class, a stray number in an interface, a
		/// destructor in a struct, and text cut off mid-expression.
		/// </summary>
		[Theory]
		[InlineData("class C { void M() { switch (x) { foo(); case 1: break; } } }")]
		[InlineData("enum E { 1, A }")]
		[InlineData("class C { public fixed int x[2]; }")]
		[InlineData("interface I { 5; int P { get; } }")]
		[InlineData("struct S { ~S() { } }")]
		[InlineData("class C { void M() { x = a < b")]
		public void Parse_EndsOnMalformedInput(string text)
		{
			// Parsing runs on a pool thread and the test waits at most 10 seconds, so an input
			// that makes the parser loop fails here instead of hanging the run; the task itself is
			// not stopped.
			Task<CompilationUnit> parse = Task.Run(() => Parse(text));
			Assert.True(parse.Wait(TimeSpan.FromSeconds(10)), "the parser did not end");
		}
	}
}
