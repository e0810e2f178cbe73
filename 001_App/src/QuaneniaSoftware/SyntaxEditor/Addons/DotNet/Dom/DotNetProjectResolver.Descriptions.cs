/*
 * Builds IntelliPrompt markup strings and fills member-list tables for a .NET project resolver.
 * The description builders join a formatted type reference and an escaped name with documentation
 * text taken from a DomDocumentationProvider. The list builders write into a caller-supplied
 * Hashtable keyed by display text, so an entry added later under the same key replaces an earlier
 * one. Namespace items, snippet shortcuts and members of enclosing types can all be added to the
 * same table.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {
	/// <summary>
	/// Represents a resolver specific to a .NET project and its referenced assemblies.
	/// </summary>
	public partial class DotNetProjectResolver: QuaneniaSoftware.ComponentModel.DisposableObject {
		/// <summary>
		/// Adds the child-indicator markup only when hasChildren is true, then escapes the item
		/// name so its characters are not read as markup.
		/// </summary>
		internal string BuildNameMarkup(DotNetLanguage language, string itemName, bool hasChildren) {
			string itemPrefix = "";
			if (language != DotNetLanguage.VB) itemPrefix = itemPrefix.ToLower();
			return (hasChildren == true ? "<rsa c=\"8#888888\"> .</rsa>" : string.Empty) + WrapTypeName(itemPrefix) + StringDecoder.ep("$Ŀɠ̿") + IntelliPrompt.EscapeMarkupText(itemName) + StringDecoder.ep("8Ĭɠ̿");
		}
		internal string BuildMemberDescription(DotNetLanguage language, DotNetContext context, IDomTypeReference typeRef, string identifier, bool showVariables) {
			// Both the type reference and the identifier are needed to describe anything, so
			// either being null yields null instead of partial markup.
			if ((typeRef == null) || (identifier == null)) return null;
			IDomType foundType = typeRef as IDomType;
			// Resolution is tried only when a context is given; on success typeRef is replaced so
			// FormatTypeReference works with the resolved type.
			if ((foundType == null) && (context != null)) {
				foundType = typeRef.Resolve(this);
				if (foundType != null) typeRef = foundType;
			}
			string result = "<rsa c=\"#893097\"><img        \"/></rsa>" + (showVariables == true ? "" : string.Empty) + FormatTypeReference(language, typeRef, false, true) + StringDecoder.ep("!") + IntelliPrompt.EscapeMarkupText(identifier);
			bool otherData = false;
			// Parameter documentation from the enclosing member declaration takes precedence over
			// the type's own summary.
			IDomMember declarationMember = (context != null ? context.MemberDeclarationNode : null);
			if (declarationMember != null) {
				DomDocumentationProvider documentationProvider = declarationMember.DocumentationProvider;
				if (documentationProvider != null) {
					string parameterSummary = documentationProvider.GetParameter(this, identifier);
					if ((parameterSummary != null) && (parameterSummary.Length > 0)) {
						otherData = true;
						result = result + StringDecoder.ep("9Ŧɱ̭п") + WrapDescription(parameterSummary);
					}
				}
			}
			// The type summary is used only as a fallback, when no non-empty parameter summary was
			// appended.
			if (otherData == false) {
				if (foundType != null) {
					DomDocumentationProvider documentationProvider = foundType.DocumentationProvider;
					string summary = documentationProvider.GetSummary(this);
					if ((summary != null) && (summary.Length > 0)) result = result + StringDecoder.ep("9Ŧɱ̭п") + WrapDescription(summary);
				}
			}
			return result;
		}
		internal string BuildTypeDescription(DotNetLanguage language, IDomType type, bool summary) {
			// Returns null for a null type and, through the default branch, for any type kind not
			// handled here.
			if (type == null) return null;
			string typeName;
			switch (type.Type) {
				case DomTypeType.Class:
					typeName = "<rsa c=\"#FF8000\">ç</rsa>";
					break;
				case DomTypeType.Delegate:
					typeName = "<rsa c=\"#800000\">ë</rsa>";
					break;
				case DomTypeType.Enumeration:
					typeName = StringDecoder.ep("Aŭɷͬ");
					break;
				case DomTypeType.Interface:
					typeName = "<rsa c=\"#0000FF\">£</rsa>";
					break;
				case DomTypeType.StandardModule:
					typeName = "<rsa c=\"#008000\">[</rsa>";
					break;
				case DomTypeType.Structure:
					typeName = "<rsa c=\"#FF0000\">¥</rsa>" + (language == DotNetLanguage.VB ? StringDecoder.ep("vŰɤ") : string.Empty);
					break;
				default:
					return null;
			}
			// Only VB keeps the case of the kind text; every other language gets it lowercased.
			if (language != DotNetLanguage.VB) typeName = typeName.ToLower();
			string result = WrapTypeName(typeName) + StringDecoder.ep("!") + FormatTypeReference(language, type, false, true);
			// An ImageIndex of -1 means the type has no image, so the image prefix is added only
			// when one exists and summary is true.
			if ((summary == true) && (type.ImageIndex != -1)) result = "<img        " + type.ImageIndex + "\"/> " + result;
			string summaryValue = type.DocumentationProvider.GetSummary(this);
			if ((summaryValue != null) && (summaryValue.Length > 0)) result = result + StringDecoder.ep("9Ŧɱ̭п") + WrapDescription(summaryValue);
			return result;
		}
		internal void AddNamespaceItems(Hashtable listMarkup, string uriString) {
			ICollection namespaceNames = GetChildNamespaceNames(uriString);
			foreach (string childNamespaceName in namespaceNames) {
				// The key is the bare child name; the item's data is the full path, e.g. "A" plus
				// separator plus "B" when uriString is "A", or just "B" at the root.
				listMarkup[childNamespaceName] = new IntelliPromptMemberListItem(childNamespaceName, 22, (uriString != null ? uriString + StringDecoder.ep("/") + childNamespaceName : childNamespaceName));
			}
		}
		internal void AddSnippetItems(Hashtable items) {
			foreach (CodeSnippetFolder rootFolder in snippetFolders) AddSnippetFolderItems(items, rootFolder);
		}
		/// <summary>
		/// Walks folders depth-first, skipping null or blank shortcuts and keying by the trimmed
		/// shortcut, so a later duplicate replaces an earlier one.
		/// </summary>
		private void AddSnippetFolderItems(Hashtable items, CodeSnippetFolder folder) {
			foreach (CodeSnippet codeSnippet in folder.CodeSnippets) {
				if ((codeSnippet.Shortcut != null) && (codeSnippet.Shortcut.Trim().Length > 0)) items[codeSnippet.Shortcut.Trim()] = new IntelliPromptMemberListItem(codeSnippet.Shortcut.Trim(), 52, codeSnippet);
			}
			foreach (CodeSnippetFolder childFolder in folder.ChildFolders) AddSnippetFolderItems(items, childFolder);
		}
		/// <summary>
		/// Recurses outward first, so the outermost declaring type's members are added before each
		/// nested type's, and currentType's are added last.
		/// </summary>
		internal void AddContainingTypeMembers(Hashtable items, IDomType calledOnType, IDomType currentType, DomBindingFlags flags) {
			IDomType declaringType = currentType.DeclaringType as IDomType;
			if (declaringType != null) AddContainingTypeMembers(items, calledOnType, declaringType, flags);
			AddMemberItems(items, calledOnType, currentType, flags);
		}
	}
}
