/*
 * Tests type and member lookup in the .NET resolver, and the static types that
 * Code.Resolution.ExpressionResolver gives to initializer expressions. Each test builds its own
 * resolver with the core library referenced and disposes it at the end. The first test adds one
 * parsed C# unit to the source project content and queries it. The other tests parse small units,
 * find a variable's initializer with Descendants, and resolve it through a C# context in
 * ResolveInitializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// Types of parsed source files, and the static types that <see cref="Code.Resolution.ExpressionResolver"/> gives to expressions.
	/// </summary>
	public class DomSourceTests
	{
		/// <summary>
		/// Gives the lookups a documented class, a nested type, a field, two overloads of one
		/// method, a generic return type and a derived class from the same file.
		/// </summary>
		private const string Source =
			"using System.Collections.Generic;\n" +
			"namespace N {\n" +
			"  /// <summary>Counts things.</summary>\n" +
			"  public class Counter {\n" +
			"    public class Part { }\n" +
			"    public System.Int32 Count;\n" +
			"    public void Add(System.String name) { }\n" +
			"    public void Add(System.Int32 amount) { }\n" +
			"    public List<Part> Parts() { return null; }\n" +
			"  }\n" +
			"  public class Tally : Counter { }\n" +
			"}\n";

		private static IDomType GetType(DotNetProjectResolver resolver, string name)
		{
			// The name is looked up with no enclosing type, so callers pass full names such as
			// N.Counter.
			return resolver.GetType((IDomType)null, null, name, DomBindingFlags.Default);
		}

		[Fact]
		public void SourceProjectContent_ResolvesTheTypesAndMembersOfAParsedFile()
		{
			using (DotNetProjectResolver resolver = new DotNetProjectResolver())
			{
				// Without the core library reference, System.Int32 and List`1 in the source would
				// not resolve to types.
				resolver.AddExternalReferenceForMSCorLib();
				// The key given here is what a later AddCompilationUnit call with the same key
				// replaces.
				resolver.SourceProjectContent.AddCompilationUnit(Program.ParseCSharp(Source), "Counter.cs");

				IDomType counter = GetType(resolver, "N.Counter");
				// A type from source comes back as its syntax-tree declaration.
				Assert.IsAssignableFrom<TypeDeclaration>(counter);
				// The summary text comes from the documentation comment above the class in Source.
				Assert.Equal("Counts things.", counter.DocumentationProvider.GetSummary(resolver));
				// Part is nested, so it is found by its short name only when Counter is passed as
				// the enclosing type.
				Assert.NotNull(resolver.GetType(counter, null, "Part", DomBindingFlags.Default));

				DomBindingFlags flags = DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes;
				// Both Add overloads are returned even though their parameter types differ.
				Assert.Equal(2, resolver.GetMemberOverloads(counter, counter, "Add", flags).Length);
				IDomMember count = resolver.GetMember(counter, counter, "Count", flags);
				Assert.Equal(DomMemberType.Field, count.MemberType);
				// The member's return type is a reference, so it has to be resolved before its
				// full name can be read.
				Assert.Equal("System.Int32", resolver.ResolveType(count.ReturnType).FullName);
				// An unknown member name gives null rather than an exception.
				Assert.Null(resolver.GetMember(counter, counter, "Remove", flags));

				IDomMember parts = resolver.GetMember(counter, counter, "Parts", flags);
				IDomType partsType = resolver.ResolveType(parts.ReturnType);
				// Generic types carry the backtick-arity form of their name.
				Assert.Equal("System.Collections.Generic.List`1", partsType.FullName);
				// The type argument is still a reference; resolving it gives the nested Part
				// declared in Source.
				Assert.Equal("Part", partsType.GenericTypeArguments.Cast<IDomTypeReference>().Single().Resolve(resolver).Name);

				// Members inherited from a source base type; namespaces of the file
				IDomType tally = GetType(resolver, "N.Tally");
				// Lookup through the derived Tally returns the very member object found through
				// Counter.
				Assert.Same(count, resolver.GetMember(tally, tally, "Count", flags));
				Assert.True(resolver.HasNamespace("N"));
				Assert.Contains(tally, resolver.GetTypes(null, "N", DomBindingFlags.Default).Cast<IDomType>());

				// A unit added again under the same key replaces the old one
				resolver.SourceProjectContent.AddCompilationUnit(Program.ParseCSharp("namespace N { class Other { } }"), "Counter.cs");
				// After the replacement Counter is gone from the resolver, not just shadowed.
				Assert.Null(GetType(resolver, "N.Counter"));
				Assert.NotNull(GetType(resolver, "N.Other"));
			}
		}

		private static IEnumerable<IAstNode> Descendants(IAstNode node)
		{
			// Yields every descendant depth first, each node before its own children; the cast to
			// AstNode is what exposes ChildNodes.
			foreach (IAstNode child in ((AstNode)node).ChildNodes)
			{
				yield return child;
				foreach (IAstNode descendant in Descendants(child))
					yield return descendant;
			}
		}

		private static string ResolveInitializer(DotNetProjectResolver resolver, CompilationUnit unit, string variableName)
		{
			// Single throws when no declarator or more than one has the name, so each test uses
			// unique variable names.
			VariableDeclarator variable = Descendants(unit).OfType<VariableDeclarator>().Single(v => v.Name.Text == variableName);
			Expression initializer = (Expression)variable.Initializer;
			// The context of the initializer: names in it are resolved as the C# completion does
			CSharpContext context = new CSharpContext(null, new CSharpSyntaxLanguage(), initializer.StartOffset, DotNetContextType.NamespaceTypeOrMember, null);
			// The context is given the unit and the resolver after construction; the VB test
			// passes a VB unit into this same C# context.
			context.CompilationUnit = unit;
			context.ProjectResolver = resolver;
			IDomTypeReference type = Code.Resolution.ExpressionResolver.Resolve(context, null, initializer);
			// A null from the expression resolver is passed on as null, which the generic method
			// test checks.
			return (type != null ? type.Resolve(resolver).FullName : null);
		}

		[Fact]
		public void ExpressionResolver_TypesLiteralBinaryAndCastExpressions()
		{
			using (DotNetProjectResolver resolver = new DotNetProjectResolver())
			{
				resolver.AddExternalReferenceForMSCorLib();
				string source =
					"class C {\n" +
					"  System.Int64 whole; System.Single part;\n" +
					"  void M() {\n" +
					"    var text = \"a\" + 1;\n" +
					"    var compare = 1 < 2;\n" +
					"    var both = true && false;\n" +
					"    var mixed = whole + part;\n" +
					"    var cast = (System.IO.Stream)null;\n" +
					"    var number = 1.5;\n" +
					"    var kind = typeof(System.String);\n" +
					"  }\n" +
					"}\n";
				CompilationUnit unit = Program.ParseCSharp(source);
				// A string plus an int gives a string.
				Assert.Equal("System.String", ResolveInitializer(resolver, unit, "text"));
				Assert.Equal("System.Boolean", ResolveInitializer(resolver, unit, "compare"));
				Assert.Equal("System.Boolean", ResolveInitializer(resolver, unit, "both"));
				// Int64 plus Single gives Single, the wider of the two numeric types.
				Assert.Equal("System.Single", ResolveInitializer(resolver, unit, "mixed"));
				Assert.Equal("System.IO.Stream", ResolveInitializer(resolver, unit, "cast"));
				Assert.Equal("System.Double", ResolveInitializer(resolver, unit, "number"));
				Assert.Equal("System.Type", ResolveInitializer(resolver, unit, "kind"));

				CompilationUnit vbUnit = Program.ParseVisualBasic(
					"Module M\n" +
					"  Sub S()\n" +
					"    Dim joined = \"a\" & 1\n" +
					"    Dim day = #1/1/2000#\n" +
					"  End Sub\n" +
					"End Module\n");
				// The VB & operator always concatenates, so it gives a string even with a number
				// on the right.
				Assert.Equal("System.String", ResolveInitializer(resolver, vbUnit, "joined"));
				Assert.Equal("System.DateTime", ResolveInitializer(resolver, vbUnit, "day"));
			}
		}

		[Fact]
		public void ExpressionResolver_TypesCallsOfGenericMethods()
		{
			using (DotNetProjectResolver resolver = new DotNetProjectResolver())
			{
				resolver.AddExternalReferenceForMSCorLib();
				string source =
					"class C {\n" +
					"  static System.Collections.Generic.List<T> Wrap<T>(T item) { return null; }\n" +
					"  static T[] Make<T>(int size) { return null; }\n" +
					"  void M() {\n" +
					"    var wrapped = Wrap(1);\n" +
					"    var made = Make(1);\n" +
					"  }\n" +
					"}\n";
				CompilationUnit unit = Program.ParseCSharp(source);
				// T is inferred as int from the argument, and the result keeps the generic List`1
				// type.
				Assert.Equal("System.Collections.Generic.List`1", ResolveInitializer(resolver, unit, "wrapped"));
				// No argument gives T: no type, and no crash
				Assert.Null(ResolveInitializer(resolver, unit, "made"));
			}
		}
	}
}
