/*
 * Checks how Program.GetContext classifies the code before a caret in C# and VB, and which items
 * Program.GetMemberListItems offers there. Each test puts a snippet into a fixed holder source at
 * the holder's "$$" placeholder. The snippet's own "$$" then marks the caret, its index becomes
 * the offset, and the text is passed on with that marker removed. Complete does all of this and
 * returns the context type together with the item list. The documentation comment test repeats the
 * steps by hand because it inspects the context itself, and each call creates and disposes its own
 * DotNetProjectResolver.
 */
using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The rules the C# and VB contexts are built and resolved by: "$$" in the code marks the caret.
	/// </summary>
	public class CompletionContextTests
	{
		/// <summary>
		/// The C# holder supplies what the rows rely on: the extension Twice on
		/// IEnumerable&lt;StringBuilder&gt;, the protected Protect in the base Root, an array, a
		/// List and a Dictionary field, the nested Inner with a Version field, a documented class,
		/// and the local o and parameter d inside Run, where the "$$" line takes the snippet.
		/// </summary>
		private const string CSharpHolder =
			"using System;\nusing System.Collections.Generic;\nusing System.Linq;\nusing System.Text;\n" +
			"namespace Demo\n{\n    public static class Sequences\n    {\n        public static Int32 Twice(this IEnumerable<StringBuilder> items) { return 2; }\n    }\n" +
			"    public class Root\n    {\n        protected void Protect() { }\n    }\n" +
			"    /// <summary>Holds builders.</summary>\n    public class Holder : Root\n    {\n" +
			"        private StringBuilder[] builders;\n        public List<StringBuilder> List;\n        public Dictionary<String, Version> Map;\n" +
			"        public class Inner { public Version V; }\n        public Inner Child;\n" +
			"        public void Run(Holder d)\n        {\n            Object o = null;\n            $$\n        }\n    }\n}\n";

		/// <summary>
		/// The VB holder has an array field Builders and two Add overloads that differ in both
		/// parameter and return type (Int32 and String), so the overload chosen decides which
		/// members follow a call; Run's parameter d is what the With row uses.
		/// </summary>
		private const string VBHolder =
			"Imports System\nImports System.Text\nPublic Class Holder\n    Public Builders() As StringBuilder\n" +
			"    Public Function Add(ByVal amount As Int32) As Int32\n        Return amount\n    End Function\n" +
			"    Public Function Add(ByVal text As System.String) As System.String\n        Return text\n    End Function\n" +
			"    Public Sub Run(ByVal d As Holder)\n        $$\n    End Sub\nEnd Class\n";

		private static DotNetContextType Complete(DotNetLanguage language, string text, string code, out ArrayList items)
		{
			// After this replace the only "$$" left is the one inside the snippet, so the offset
			// below is the caret's: for "this.$$" it is the index just past "this.".
			text = text.Replace("$$", code);
			int offset = text.IndexOf("$$");
			using (DotNetProjectResolver projectResolver = new DotNetProjectResolver())
			{
				// Removing the marker shifts nothing before it, so offset still points at the
				// character that followed the caret.
				DotNetContext context = Program.GetContext(language, text.Replace("$$", ""), offset, false, projectResolver);
				items = Program.GetMemberListItems(language, context);
				// The context type is read before the resolver is disposed at the end of the using
				// block.
				return context.Type;
			}
		}

		/// <summary>
		/// Each row gives the snippet, the expected context type and one item that must be listed,
		/// or null where only the type is checked; the "}\n}\n}\n" row closes the method, class and
		/// namespace so that its using stands at file level.
		/// </summary>
		[Theory]
		[InlineData("this.$$", DotNetContextType.ThisAccess, "builders")]
		[InlineData("String.$$", DotNetContextType.NamespaceTypeOrMember, "Concat")]
		[InlineData("System.$$", DotNetContextType.NamespaceTypeOrMember, "Collections")]
		[InlineData("o = new $$", DotNetContextType.NewObjectDeclaration, "Version")]
		[InlineData("typeof($$", DotNetContextType.TypeOfType, "Version")]
		[InlineData("o is System.$$", DotNetContextType.IsType, "Version")]
		[InlineData("base.$$", DotNetContextType.BaseAccess, "Protect")]
		[InlineData("System.Collections.$$", DotNetContextType.NamespaceTypeOrMember, "ArrayList")]
		[InlineData("}\n}\n}\nusing System.$$", DotNetContextType.UsingDeclaration, "Collections")]
		[InlineData("\"abc\".$$", DotNetContextType.StringLiteral, null)]
		[InlineData("/* o.$$ */", DotNetContextType.None, null)]
		public void CSharpContext_HasTheTypeOfTheCodeBeforeTheCaret(string code, DotNetContextType expectedType, string expectedItem)
		{
			ArrayList items;
			Assert.Equal(expectedType, Complete(DotNetLanguage.CSharp, CSharpHolder, code, out items));
			if (expectedItem != null)
				Assert.Contains(expectedItem, items.ToArray());
		}

		[Fact]
		public void CSharpContext_InADocumentationCommentKnowsTheDocumentedMember()
		{
			// Puts a param tag with the caret inside its text above Run and deletes the body's
			// placeholder line, so the tag's "$$" is the only marker left.
			string text = CSharpHolder.Replace("        public void Run(", "        /// <param name=\"d\">The $$holder.</param>\n        public void Run(").Replace("            $$\n", "");
			int offset = text.IndexOf("$$");
			using (DotNetProjectResolver projectResolver = new DotNetProjectResolver())
			{
				DotNetContext context = Program.GetContext(DotNetLanguage.CSharp, text.Replace("$$", ""), offset, false, projectResolver);
				Assert.Equal(DotNetContextType.DocumentationCommentTag, context.Type);
				// TargetItem is the tag the caret is in, and MemberDeclarationNode is the member
				// the comment is written above.
				Assert.Equal("param", context.TargetItem.Text);
				Assert.Equal("Run", context.MemberDeclarationNode.Name);
			}
		}

		[Fact]
		public void CSharpContext_StaticAndInstanceMembersAreKeptApart()
		{
			ArrayList items;
			// On a type name only static members are listed, so the instance Trim is missing; on
			// the parameter d only instance members are listed, so Run is present and Object's
			// static ReferenceEquals is not.
			Complete(DotNetLanguage.CSharp, CSharpHolder, "String.$$", out items);
			Assert.DoesNotContain("Trim", items.ToArray());
			Complete(DotNetLanguage.CSharp, CSharpHolder, "d.$$", out items);
			Assert.Contains("Run", items.ToArray());
			Assert.DoesNotContain("ReferenceEquals", items.ToArray());
		}

		/// <summary>
		/// Both chains end at V, a Version, so Major is listed in either case; the context type
		/// still follows how the chain starts, with a parameter or with this.
		/// </summary>
		[Theory]
		[InlineData("d.Child.V.$$", DotNetContextType.NamespaceTypeOrMember)]
		[InlineData("this.Child.V.$$", DotNetContextType.ThisMemberAccess)]
		public void CSharpContext_ResolvesNestedMemberAccess(string code, DotNetContextType expectedType)
		{
			ArrayList items;
			Assert.Equal(expectedType, Complete(DotNetLanguage.CSharp, CSharpHolder, code, out items));
			Assert.Contains("Major", items.ToArray());
		}

		/// <summary>
		/// Each snippet reaches a StringBuilder, once through an array element and twice through
		/// List's indexer, from a field and from a parameter.
		/// </summary>
		[Theory]
		[InlineData("builders[0].$$")]
		[InlineData("d.List[0].$$")]
		[InlineData("this.List[0].$$")]
		public void CSharpContext_ResolvesArrayItemsAndIndexers(string code)
		{
			ArrayList items;
			Complete(DotNetLanguage.CSharp, CSharpHolder, code, out items);
			Assert.Contains("Append", items.ToArray());
		}

		[Fact]
		public void CSharpContext_ListsTheExtensionMethodsOfAnImplementedInterface()
		{
			ArrayList items;
			// List<StringBuilder> implements IEnumerable<StringBuilder>, so both the holder's
			// Twice and System.Linq's Where are offered; Inner implements neither, so Twice is
			// not.
			Complete(DotNetLanguage.CSharp, CSharpHolder, "d.List.$$", out items);
			Assert.Contains("Twice", items.ToArray());
			Assert.Contains(items.ToArray(), item => ((string)item).StartsWith("Where"));
			Complete(DotNetLanguage.CSharp, CSharpHolder, "d.Child.$$", out items);
			Assert.DoesNotContain("Twice", items.ToArray());
		}

		[Fact]
		public void CSharpContext_TypesALambdaParameterFromTheCalledMethod()
		{
			ArrayList items;
			// Text after the caret, "Major > 1);", stays in place so the statement is complete; v
			// gets its type, Version, from Where called on List<Version>.
			Assert.Equal(DotNetContextType.NamespaceTypeOrMember, Complete(DotNetLanguage.CSharp, CSharpHolder, "List<Version> l = null; l.Where(v => v.$$Major > 1);", out items));
			Assert.Contains("Major", items.ToArray());
		}

		[Fact]
		public void CSharpContext_ConstructsGenericTypesWithTheirArguments()
		{
			ArrayList items;
			// Indexing Dictionary<String, Version> gives the value type Version, so Major is
			// listed; on Map itself the dictionary's own members such as ContainsKey are listed.
			Complete(DotNetLanguage.CSharp, CSharpHolder, "Map[\"a\"].$$", out items);
			Assert.Contains("Major", items.ToArray());
			Complete(DotNetLanguage.CSharp, CSharpHolder, "Map.$$", out items);
			Assert.Contains("ContainsKey", items.ToArray());
		}

		/// <summary>
		/// VB rows: Me stands for this, Builders(0) is element access written with parentheses, the
		/// leading dot inside With d resolves against Holder, and Add("s") takes the String
		/// overload, so Trim is listed.
		/// </summary>
		[Theory]
		[InlineData("Me.$$", DotNetContextType.ThisAccess, "Builders")]
		[InlineData("Me.Builders(0).$$", DotNetContextType.ThisMemberAccess, "Append")]
		[InlineData("With d\n            .$$\n        End With", DotNetContextType.NamespaceTypeOrMember, "Builders")]
		[InlineData("Add(\"s\").$$", DotNetContextType.NamespaceTypeOrMember, "Trim")]
		public void VBContext_HasTheTypeOfTheCodeBeforeTheCaret(string code, DotNetContextType expectedType, string expectedItem)
		{
			ArrayList items;
			Assert.Equal(expectedType, Complete(DotNetLanguage.VB, VBHolder, code, out items));
			Assert.Contains(expectedItem, items.ToArray());
		}

		[Fact]
		public void VBContext_TypesALambdaParameterInAnUnfinishedCall()
		{
			ArrayList items;
			// System.Linq is imported so that Where can be found, and the call stays unclosed
			// after the caret.
			string text = VBHolder.Replace("Imports System.Text\n", "Imports System.Text\nImports System.Linq\n");
			Assert.Equal(DotNetContextType.NamespaceTypeOrMember, Complete(DotNetLanguage.VB, text, "Dim l As New System.Collections.Generic.List(Of Version)()\n        Dim r = l.Where(Function(v) v.$$", out items));
			Assert.Contains("Major", items.ToArray());
		}
	}
}
