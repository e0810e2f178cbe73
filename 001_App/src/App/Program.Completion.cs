using System;
using System.Collections;
using System.IO;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace App
{
	/// <summary>
	/// The <c>complete</c> and <c>info</c> commands: the code-completion context, its member list and its quick info.
	/// </summary>
	internal static partial class Program
	{
		#region Completion

		/// <summary>
		/// Runs <c>complete FILE OFFSET</c> (the context type, then the sorted member list, one item a line)
		/// or <c>info FILE OFFSET</c> (the quick info of the expression at the offset).
		/// </summary>
		private static int Complete(bool isQuickInfo, string path, string text, int offset, TextWriter output, TextWriter error)
		{
			if (offset > text.Length)
			{
				error.WriteLine("Offset {0} is past the end of {1} ({2} characters).", offset, path, text.Length);
				return 1;
			}
			DotNetLanguage language;
			switch (Path.GetExtension(path).ToLowerInvariant())
			{
				case ".cs":
					language = DotNetLanguage.CSharp;
					break;
				case ".vb":
					language = DotNetLanguage.VB;
					break;
				default:
					error.WriteLine("Unknown language of '{0}': expected a .cs or .vb file.", path);
					return 1;
			}

			using (DotNetProjectResolver projectResolver = new DotNetProjectResolver())
			{
				DotNetContext context = GetContext(language, text, offset, isQuickInfo, projectResolver);
				if (isQuickInfo)
				{
					string quickInfo = projectResolver.GetQuickInfo(language, context);
					if (quickInfo != null)
						output.WriteLine(quickInfo);
					return 0;
				}
				output.WriteLine("context: {0}", context.Type);
				foreach (string name in GetMemberListItems(language, context))
					output.WriteLine(name);
			}
			return 0;
		}

		/// <summary>
		/// Parses the text, adds mscorlib, System, System.Core and the text's own types to the resolver, and gets the resolved
		/// context at the offset (<paramref name="atOffset"/>: the expression whose last token holds it, as quick info wants)
		/// or just before it (as a member list wants).
		/// </summary>
		internal static DotNetContext GetContext(DotNetLanguage language, string text, int offset, bool atOffset, DotNetProjectResolver projectResolver)
		{
			CompilationUnit compilationUnit = (language == DotNetLanguage.VB ? ParseVisualBasic(text) : ParseCSharp(text));
			projectResolver.AddExternalReferenceForMSCorLib();
			projectResolver.AddExternalReferenceForSystemAssembly("System");
			projectResolver.AddExternalReferenceForSystemAssembly("System.Core");
			projectResolver.SourceProjectContent.AddCompilationUnit(compilationUnit, null);

			if (language == DotNetLanguage.VB)
			{
				Document vbDocument = new Document(text, new VBSyntaxLanguage());
				if (atOffset)
					return VBContext.GetContextAtOffset(vbDocument, offset, compilationUnit, projectResolver);
				return VBContext.GetContextBeforeOffset(vbDocument, offset, compilationUnit, projectResolver, false);
			}
			Document document = new Document(text, new CSharpSyntaxLanguage());
			if (atOffset)
				return CSharpContext.GetContextAtOffset(document, offset, compilationUnit, projectResolver);
			return CSharpContext.GetContextBeforeOffset(document, offset, compilationUnit, projectResolver);
		}

		/// <summary>
		/// Gets the texts of the member list items of a resolved context, sorted.
		/// </summary>
		internal static ArrayList GetMemberListItems(DotNetLanguage language, DotNetContext context)
		{
			Hashtable items = new Hashtable();
			if (context.ProjectResolver != null)
				AddMemberListItems(items, language, context, context.ProjectResolver);
			ArrayList texts = new ArrayList();
			foreach (IntelliPromptMemberListItem item in items.Values)
			{
				if (!String.IsNullOrEmpty(item.Text))
					texts.Add(item.Text);
			}
			texts.Sort(StringComparer.Ordinal);
			return texts;
		}

		/// <summary>
		/// Adds the member list items that the context asks for, with the resolver's item builders.
		/// </summary>
		private static void AddMemberListItems(Hashtable items, DotNetLanguage language, DotNetContext context, DotNetProjectResolver projectResolver)
		{
			IDomType contextType = context.TypeDeclarationNode;
			DotNetContextItem targetItem = context.TargetItem;
			DomBindingFlags flags = DomBindingFlags.Public | DomBindingFlags.ExcludeIndexers | DomBindingFlags.ExcludeEditorBrowsableNever | context.GetLookupBindingFlags(0);
			switch (context.Type)
			{
				case DotNetContextType.None:
				case DotNetContextType.DecimalIntegerLiteral:
				case DotNetContextType.HexadecimalIntegerLiteral:
					return;
				case DotNetContextType.DocumentationCommentTag:
					projectResolver.AddDocumentationCommentItems(items, context, false);
					return;
				case DotNetContextType.AnyCode:
					// Locals, members of the containing types, types in scope and keywords
					projectResolver.AddVariableItems(items, context);
					if (contextType != null)
						projectResolver.AddContainingTypeMembers(items, contextType, contextType, flags | DomBindingFlags.Static | DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes);
					AddTypesInScope(items, language, context, projectResolver, flags);
					projectResolver.AddKeywordItems(language, items, context);
					return;
			}

			if (targetItem == null)
			{
				// A type is wanted (after new, is, as, typeof, As, Imports/using) and none is typed yet
				if (context.Type == DotNetContextType.UsingDeclaration)
					projectResolver.AddNamespaceItems(items, null);
				else
					AddTypesInScope(items, language, context, projectResolver, flags);
				return;
			}
			if (targetItem.ResolvedInfo == null)
				return;

			switch (targetItem.Type)
			{
				case DotNetContextItemType.Namespace:
				case DotNetContextItemType.NamespaceAlias:
				{
					string namespaceName = targetItem.ResolvedInfo.ToString();
					projectResolver.AddNamespaceItems(items, namespaceName);
					if (context.Type != DotNetContextType.UsingDeclaration)
						projectResolver.AddNestedTypeItems(items, contextType, namespaceName, flags, (language == DotNetLanguage.VB));
					return;
				}
				case DotNetContextItemType.Type:
				{
					// A type name gives its static members and nested types (after new only its nested types, unless it was created)
					IDomType type = targetItem.ResolvedInfo as IDomType;
					if (type == null)
						return;
					if ((context.Type != DotNetContextType.NewObjectDeclaration) || ((targetItem.ArgumentsText == null) && (targetItem.IndexerParameterCounts == null)))
					{
						projectResolver.AddNestedTypeItems(items, contextType, type, flags);
						if (context.Type != DotNetContextType.NewObjectDeclaration)
							projectResolver.AddMemberItems(items, contextType, type, flags | DomBindingFlags.Static | AccessFlags(contextType, type));
						return;
					}
					AddInstanceMembers(items, context, type, projectResolver, flags);
					return;
				}
				default:
				{
					// A value (this, base, a literal, a variable, a member's result, an array item) gives its instance members
					IDomType type = targetItem.ResolvedInfo as IDomType;
					if ((type == null) && (targetItem.ResolvedInfo is IDomMember))
					{
						type = targetItem.ConstructedReturnType;
						if ((type == null) && (context.Items.Length > 1))
							type = projectResolver.ResolveItemType(context, context.Items.Length - 1);
					}
					if (type != null)
						AddInstanceMembers(items, context, type, projectResolver, flags);
					return;
				}
			}
		}

		/// <summary>
		/// Adds the instance members and the extension methods of a type.
		/// </summary>
		private static void AddInstanceMembers(Hashtable items, DotNetContext context, IDomType type, DotNetProjectResolver projectResolver, DomBindingFlags flags)
		{
			flags |= DomBindingFlags.Instance | AccessFlags(context.TypeDeclarationNode, type);
			projectResolver.AddMemberItems(items, context.TypeDeclarationNode, type, flags);
			projectResolver.AddExtensionMethodItems(items, context, type, flags | DomBindingFlags.ExtensionMethod);
		}

		/// <summary>
		/// Gets <see cref="DomBindingFlags.AllAccessTypes"/> when the members of the type are seen from inside it.
		/// </summary>
		private static DomBindingFlags AccessFlags(IDomType contextType, IDomType type)
		{
			for (IDomTypeReference outerType = contextType; outerType != null; outerType = (outerType is IDomType ? ((IDomType)outerType).DeclaringType : null))
			{
				if (outerType.FullName == type.FullName)
					return DomBindingFlags.AllAccessTypes;
			}
			return DomBindingFlags.None;
		}

		/// <summary>
		/// Adds the root namespaces and the types of the global and the imported namespaces.
		/// </summary>
		private static void AddTypesInScope(Hashtable items, DotNetLanguage language, DotNetContext context, DotNetProjectResolver projectResolver, DomBindingFlags flags)
		{
			projectResolver.AddNamespaceItems(items, null);
			projectResolver.AddNestedTypeItems(items, context.TypeDeclarationNode, String.Empty, flags, (language == DotNetLanguage.VB));
			if (context.ImportedNamespaces != null)
			{
				foreach (string importedNamespace in context.ImportedNamespaces)
					projectResolver.AddNestedTypeItems(items, context.TypeDeclarationNode, importedNamespace, flags, (language == DotNetLanguage.VB));
			}
		}

		#endregion
	}
}
