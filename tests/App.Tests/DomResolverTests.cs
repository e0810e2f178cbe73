/*
 * Calls DotNetProjectResolver directly, the way the completion code does. The tests cover finding
 * types by full, imported and nested name, sharing assembly content between resolvers, and
 * substituting generic arguments. They also cover filtering members with DomBindingFlags, choosing
 * an overload from argument types, finding extension methods, filling member-list tables and
 * building quick info. The constructor creates a resolver with mscorlib, System and System.Core,
 * and Dispose releases it after each test. Several tests build a CSharpContext by hand from
 * DotNetContextItems whose ResolvedInfo or ResolvedArguments are already set, so only the resolver
 * step under test runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using App.Parsing.CSharp;
using Code.Resolution;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// Type and member resolution through <see cref="DotNetProjectResolver"/> as the completion code calls it.
	/// </summary>
	public class DomResolverTests : IDisposable
	{
		/// <summary>
		/// MemberFlags are combined with Instance below: ExcludeIndexers keeps Chars from being
		/// found by name, and AllAccessTypes lets the first argument of GetMember decide whether
		/// protected members are visible.
		/// </summary>
		private const DomBindingFlags MemberFlags = DomBindingFlags.ExcludeIndexers | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable;

		private readonly DotNetProjectResolver resolver;

		public DomResolverTests()
		{
			resolver = new DotNetProjectResolver();
			resolver.AddExternalReferenceForMSCorLib();
			// AddExternalReferenceForSystemAssembly reports with its return value whether the
			// named assembly was found.
			Assert.True(resolver.AddExternalReferenceForSystemAssembly("System"));
			Assert.True(resolver.AddExternalReferenceForSystemAssembly("System.Core"));
		}

		public void Dispose()
		{
			resolver.Dispose();
		}

		/// <summary>
		/// Looks a type up with no containing type and no imports, so the name must be full and
		/// generic names need their backtick arity, as in "List`1".
		/// </summary>
		private IDomType GetType(string name)
		{
			return resolver.GetType((IDomType)null, null, name, DomBindingFlags.Default);
		}

		[Fact]
		public void GetType_FindsTypesByFullImportedAndNestedName()
		{
			IDomType stringType = GetType("System.String");
			Assert.Equal("System.String", stringType.FullName);
			Assert.Equal(DomTypeType.Class, stringType.Type);
			// GetNativeType hands back the same instance that GetType found.
			Assert.Same(stringType, resolver.GetNativeType("System.String"));

			// The import list lets a short name resolve; the definition's single generic argument
			// is its parameter T.
			IDomType listType = resolver.GetType((IDomType)null, new[] { "System.Collections.Generic" }, "List`1", DomBindingFlags.Default);
			Assert.Equal("System.Collections.Generic.List`1", listType.FullName);
			Assert.True(listType.IsGenericTypeDefinition);
			Assert.Equal("T", ((IDomTypeReference)listType.GenericTypeArguments.Cast<object>().Single()).Name);

			IDomType dictionaryType = GetType("System.Collections.Generic.Dictionary`2");
			// A nested name is looked up relative to its containing type, and its full name joins
			// the two with a plus sign.
			IDomType keyCollection = resolver.GetType(dictionaryType, null, "KeyCollection", DomBindingFlags.Default);
			Assert.Equal("System.Collections.Generic.Dictionary`2+KeyCollection", keyCollection.FullName);
			// StripGenericArity drops the arity and replaces the plus with a dot:
			// "Dictionary`2+KeyCollection" becomes "Dictionary.KeyCollection".
			Assert.Equal("System.Collections.Generic.Dictionary.KeyCollection", DotNetProjectResolver.StripGenericArity(keyCollection.FullName));
			Assert.Contains(keyCollection, resolver.GetNestedTypes(null, dictionaryType.FullName, DomBindingFlags.Default).Cast<IDomType>());

			// Source type references: native keywords of both languages, array ranks
			Assert.Same(GetType("System.Int32"), new TypeReference("int", TextRange.Deleted).Resolve(resolver));
			// "int" and "Integer", the C# and VB keywords, both resolve to the same Int32
			// instance.
			Assert.Same(GetType("System.Int32"), new TypeReference("Integer", TextRange.Deleted).Resolve(resolver));
			TypeReference arrayReference = new TypeReference("System.String", TextRange.Deleted);
			// One rank of 1 makes a one-dimensional array, so the reference resolves to
			// "System.String[]".
			arrayReference.ArrayRanks = new[] { 1 };
			Assert.Equal("System.String[]", arrayReference.Resolve(resolver).FullName);

			// An assembly that is not loaded yet comes from the runtime's directory
			Assert.True(resolver.AddExternalReferenceForSystemAssembly("System.Xml.Linq.dll"));
			Assert.NotNull(GetType("System.Xml.Linq.XElement"));
			Assert.False(resolver.AddExternalReferenceForSystemAssembly("No.Such.Assembly"));

			Assert.True(resolver.HasNamespace("System.Linq"));
			// By the display name of an assembly whose name has capitals
			Assert.NotNull(resolver.GetType(typeof(Enumerable).Assembly.FullName, "System.Linq.Enumerable"));
			Assert.Null(GetType("System.NoSuchType"));
			// With only System.Text imported, List`1 is not found, because the lookup searches
			// only the given namespaces.
			Assert.Null(resolver.GetType((IDomType)null, new[] { "System.Text" }, "List`1", DomBindingFlags.Default));
		}

		[Fact]
		public void AssemblyCodeRepository_SharesAContentUntilItsLastResolverReleasesIt()
		{
			// The Guid keeps this content name apart from anything else in the process-wide
			// repository.
			string name = "shared:" + Guid.NewGuid().ToString("N");
			DotNetProjectResolver first = new DotNetProjectResolver();
			DotNetProjectResolver second = new DotNetProjectResolver();
			first.AddExternalReference(typeof(Uri).Assembly, name);
			second.AddExternalReference(typeof(Uri).Assembly, name);
			// The repository returns the content registered under the name, which both resolvers
			// now use.
			IProjectContent content = AssemblyCodeRepository.GetProjectContent(name);
			Assert.NotNull(content.GetType(null, "System.Uri", DomBindingFlags.Default));

			// Removing the reference twice and disposing the first resolver still leaves the same
			// content while the second resolver holds it, and it stays usable there; after the
			// second resolver is disposed the repository has no content for the name.
			first.RemoveExternalReference(name);
			first.RemoveExternalReference(name);
			first.Dispose();
			Assert.Same(content, AssemblyCodeRepository.GetProjectContent(name));
			Assert.NotNull(second.GetType((IDomType)null, null, "System.Uri", DomBindingFlags.Default));
			second.Dispose();
			Assert.Null(AssemblyCodeRepository.GetProjectContent(name));
		}

		[Fact]
		public void ResolveTypeReference_SubstitutesTheArgumentsOfAConstructedType()
		{
			IDomType listType = GetType("System.Collections.Generic.List`1");
			IDomType stringType = GetType("System.String");
			// A runtime List<string> resolves to a ConstructedGenericType whose definition is the
			// same List`1 instance.
			IDomType listOfString = resolver.ResolveType(new ReflectionTypeReference(typeof(System.Collections.Generic.List<string>)));
			ConstructedGenericType constructed = Assert.IsType<ConstructedGenericType>(listOfString);
			Assert.Same(listType, constructed.GenericDefinitionType);

			IDomMember find = resolver.GetMember(null, listOfString, "Find", DomBindingFlags.Instance | DomBindingFlags.Public);
			// Find returns T, and resolving T against List<string> gives the String instance.
			Assert.Same(stringType, resolver.ResolveTypeReference(find.ReturnType, listOfString));

			// A concrete argument next to a generic parameter keeps its type
			Type listParameter = typeof(System.Collections.Generic.List<>).GetGenericArguments()[0];
			// In Func<T, int>, T is replaced by String while the concrete int stays Int32.
			IDomType func = resolver.ResolveTypeReference(new ReflectionTypeReference(typeof(Func<,>).MakeGenericType(listParameter, typeof(int))), listOfString);
			Assert.Equal(new[] { "System.String", "System.Int32" }, func.GenericTypeArguments.Cast<IDomTypeReference>().Select(a => a.FullName).ToArray());

			// The generic array returned by an extension method called on the constructed type: list.ToArray()
			IDomMember toArray = resolver.FindExtensionMember(null, new[] { "System.Linq" }, listOfString, "ToArray", DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes);
			DotNetContextItem listItem = new DotNetContextItem(DotNetContextItemType.Variable, TextRange.Deleted, "list");
			listItem.ResolvedInfo = listOfString;
			DotNetContextItem toArrayItem = new DotNetContextItem(DotNetContextItemType.Member, TextRange.Deleted, "ToArray");
			toArrayItem.ResolvedInfo = toArray;
			// The items stand for list.ToArray(): index 1 points ResolveConstructedReturnType at
			// ToArray, whose T[] takes String from the list item before it, giving String[];
			// ResolveArrayTarget then yields the element type.
			CSharpContext context = new CSharpContext(null, null, 0, DotNetContextType.NamespaceTypeOrMember, new ArrayList { listItem, toArrayItem });
			context.ProjectResolver = resolver;
			IDomType array = resolver.ResolveConstructedReturnType(context, 1, null);
			Assert.Equal("System.String[]", array.FullName);
			Assert.Same(stringType, context.ResolveArrayTarget(resolver, array, 1, true));
		}

		[Fact]
		public void GetMember_FiltersByBindingFlags()
		{
			IDomType stringType = GetType("System.String");
			IDomMember substring = resolver.GetMember(null, stringType, "Substring", DomBindingFlags.Instance | DomBindingFlags.Public);
			Assert.Equal(DomMemberType.Method, substring.MemberType);
			Assert.Equal("System.String", substring.ReturnType.FullName);
			// Substring has a one- and a two-parameter instance overload.
			Assert.Equal(2, resolver.GetMemberOverloads(null, stringType, "Substring", DomBindingFlags.Instance | DomBindingFlags.Public).Length);

			// Concat is static, so it is found only with the Static flag.
			Assert.Null(resolver.GetMember(null, stringType, "Concat", DomBindingFlags.Instance | DomBindingFlags.Public));
			Assert.NotNull(resolver.GetMember(null, stringType, "Concat", DomBindingFlags.Static | DomBindingFlags.Public));
			// Names match case-sensitively unless IgnoreCase is set.
			Assert.Null(resolver.GetMember(null, stringType, "substring", DomBindingFlags.Instance | DomBindingFlags.Public));
			Assert.NotNull(resolver.GetMember(null, stringType, "substring", DomBindingFlags.Instance | DomBindingFlags.Public | DomBindingFlags.IgnoreCase));
			Assert.Null(resolver.GetMember(null, stringType, "NoSuchMember", DomBindingFlags.Instance | DomBindingFlags.Public));

			// Inherited protected members only from the type's family
			Assert.Null(resolver.GetMember(null, stringType, "MemberwiseClone", DomBindingFlags.Instance | MemberFlags));
			// The first argument is the type the code is written in; null means no type, so
			// inherited protected members are hidden, while String itself may see MemberwiseClone.
			Assert.NotNull(resolver.GetMember(stringType, stringType, "MemberwiseClone", DomBindingFlags.Instance | MemberFlags));

			// Indexers only when asked for
			Assert.Null(resolver.GetMember(null, stringType, "Chars", DomBindingFlags.Instance | MemberFlags));
			// FindIndexers reaches the indexer that the name lookup skipped, and String has a
			// single match.
			Assert.Single(resolver.FindIndexers(null, stringType, DomBindingFlags.Instance | DomBindingFlags.Public, 1));
		}

		/// <summary>
		/// Gives one member item the runtime types as ResolvedArguments, and index 0 tells
		/// GetBestMember which context item holds the call's arguments; String serves as both the
		/// calling type and the target.
		/// </summary>
		private IDomMember GetBestIndexOf(params Type[] argumentTypes)
		{
			DotNetContextItem item = new DotNetContextItem(DotNetContextItemType.Member, TextRange.Deleted, "IndexOf");
			item.ResolvedArguments = argumentTypes.Select(t => (IDomTypeReference)new ReflectionTypeReference(t)).ToArray();
			CSharpContext context = new CSharpContext(null, null, 0, DotNetContextType.NamespaceTypeOrMember, new ArrayList { item });
			context.ProjectResolver = resolver;
			IDomType stringType = GetType("System.String");
			return resolver.GetBestMember(stringType, stringType, "IndexOf", DomBindingFlags.Instance | MemberFlags, context, 0);
		}

		[Fact]
		public void GetBestMember_PicksTheOverloadOfTheArgumentTypes()
		{
			// A single Char or String argument selects the overload with exactly that parameter
			// type.
			Assert.Equal("System.Char", GetBestIndexOf(typeof(char)).Parameters.Single().ParameterType.FullName);
			Assert.Equal("System.String", GetBestIndexOf(typeof(string)).Parameters.Single().ParameterType.FullName);
			Assert.Equal(new[] { "System.String", "System.Int32" }, GetBestIndexOf(typeof(string), typeof(int)).Parameters.Select(p => p.ParameterType.FullName).ToArray());
			// No exact match: the nearest conversion (Int16 widens to Int32)
			Assert.Equal(new[] { "System.Char", "System.Int32" }, GetBestIndexOf(typeof(char), typeof(short)).Parameters.Select(p => p.ParameterType.FullName).ToArray());
		}

		[Fact]
		public void GetExtensionMethods_FindsEnumerableMethodsForImportedNamespaces()
		{
			IDomType listOfString = resolver.ResolveType(new ReflectionTypeReference(typeof(System.Collections.Generic.List<string>)));
			// Where is found for List<string> only through the imported System.Linq, and every
			// result is an extension declared on Enumerable.
			IDomMember[] where = resolver.GetExtensionMethods(null, new[] { "System.Linq" }, listOfString, "Where", DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes);
			Assert.NotEmpty(where);
			Assert.All(where, m => Assert.Equal("System.Linq.Enumerable", m.DeclaringType.FullName));
			Assert.All(where, m => Assert.True(m.IsExtension));

			// The lambda parameter of list.Where(x => ...) gets the element type
			IDomMember predicateWhere = where.Single(m => m.Parameters[1].ParameterType.FullName == "System.Func`2");
			// The delegate's first parameter takes the list's element type, String.
			Assert.Equal("System.String", resolver.GetDelegateParameterType(predicateWhere, listOfString, 0, 0, null).FullName);

			Assert.NotNull(resolver.FindExtensionMember(null, new[] { "System.Linq" }, listOfString, "Select", DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes));
			// Without System.Linq imported, Select is not found.
			Assert.Null(resolver.FindExtensionMember(null, new[] { "System.Text" }, listOfString, "Select", DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes));
			// IEnumerable<T> extensions do not apply to a type that is no sequence
			Assert.Null(resolver.FindExtensionMember(null, new[] { "System.Linq" }, GetType("System.Int32"), "Select", DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes));
		}

		[Fact]
		public void MemberListBuilders_FillTheirLists()
		{
			Hashtable members = new Hashtable();
			// Items are keyed by member name; each item's AutoCompletePreText is that name and its
			// Tag holds the IDomMember, and the static Concat is left out under Instance flags.
			resolver.AddMemberItems(members, null, GetType("System.String"), DomBindingFlags.Instance | DomBindingFlags.Public);
			IntelliPromptMemberListItem substring = (IntelliPromptMemberListItem)members["Substring"];
			Assert.Equal("Substring", substring.AutoCompletePreText);
			Assert.IsAssignableFrom<IDomMember>(substring.Tag);
			Assert.False(members.ContainsKey("Concat"));

			Hashtable types = new Hashtable();
			// Generic types are keyed with "<>", as in "List<>", while the inserted text is the
			// bare name "List".
			resolver.AddNestedTypeItems(types, null, "System.Collections.Generic", DomBindingFlags.Default, false);
			Assert.Equal("List", ((IntelliPromptMemberListItem)types["List<>"]).AutoCompletePreText);

			Hashtable namespaces = new Hashtable();
			// Namespaces are keyed by the child name under System, not by the full name.
			resolver.AddNamespaceItems(namespaces, "System");
			Assert.True(namespaces.ContainsKey("Collections"));
			Assert.True(namespaces.ContainsKey("Linq"));

			CSharpContext context = new CSharpContext(null, new CSharpSyntaxLanguage(), 0, DotNetContextType.NamespaceTypeOrMember, new ArrayList());
			// Extension lookup takes its namespaces from the context's ImportedNamespaces, so
			// System.Linq must be set here.
			context.ImportedNamespaces = new[] { "System.Linq" };
			Hashtable extensions = new Hashtable();
			resolver.AddExtensionMethodItems(extensions, context, resolver.ResolveType(new ReflectionTypeReference(typeof(System.Collections.Generic.List<int>))), DomBindingFlags.Instance | DomBindingFlags.ExtensionMethod);
			Assert.Contains(extensions.Values.Cast<IntelliPromptMemberListItem>(), item => ((IDomMember)item.Tag).Name == "Where");
		}

		[Fact]
		public void GetQuickInfo_DescribesTheTargetTypeOrMember()
		{
			IDomType stringType = GetType("System.String");
			DotNetContextItem typeItem = new DotNetContextItem(DotNetContextItemType.Type, TextRange.Deleted, "String");
			typeItem.ResolvedInfo = stringType;
			DotNetContextItem memberItem = new DotNetContextItem(DotNetContextItemType.Member, TextRange.Deleted, "Substring");
			memberItem.ResolvedInfo = resolver.GetMemberOverloads(null, stringType, "Substring", DomBindingFlags.Instance | DomBindingFlags.Public).Single(m => m.Parameters.Length == 1);
			// With a type item followed by a member item, the quick info describes the member: its
			// name and its parameter startIndex both appear.
			CSharpContext context = new CSharpContext(null, new CSharpSyntaxLanguage(), 0, DotNetContextType.NamespaceTypeOrMember, new ArrayList { typeItem, memberItem });
			context.ProjectResolver = resolver;
			string memberInfo = resolver.GetQuickInfo(DotNetLanguage.CSharp, context);
			Assert.Contains("Substring", memberInfo);
			Assert.Contains("startIndex", memberInfo);
		}
	}
}
