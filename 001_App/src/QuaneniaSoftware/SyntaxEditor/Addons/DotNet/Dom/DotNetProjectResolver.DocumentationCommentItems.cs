/*
 * Builds IntelliPrompt member-list entries for documentation-comment tags, extension methods and
 * nested types, and adds them all to a caller-supplied Hashtable. AddDocumentationCommentItems
 * looks up the target item's text in a static lookup table, turns the result into a handful of
 * flags, and appends tag entries keyed by a running integer counter. Some of those entries are
 * skipped when the existing documentation comment already contains a given text. Parameter and
 * type-parameter names come from the context's member or type declaration node. The other two
 * methods key entries by display name, so a later entry with the same name replaces an earlier
 * one, and both skip anything flagged IsEditorBrowsableNever.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides Dom services for accessing project system assemblies.
	/// </summary>
	public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject {
		#region Fields

		/// <summary>
		/// Backing cache for TargetKeywordIndexes; stays null until the property is first read.
		/// </summary>
		private static Dictionary<string, int> targetKeywordIndexes;

		#endregion

		#region Properties

		/// <summary>
		/// Maps target item text to the case number tested by the switch in
		/// AddDocumentationCommentItems; the table is filled in a local and stored in the field
		/// only after every entry has been added.
		/// </summary>
		private static Dictionary<string, int> TargetKeywordIndexes {
			get {
				if (targetKeywordIndexes == null) {
					// The indexer is used rather than Add, so if two keys compare equal the later
					// index silently overwrites the earlier one instead of throwing.
					Dictionary<string, int> indexes = new Dictionary<string, int>(15);
					indexes[global::StringDecoder.Decode("")] = 0;
					indexes[global::StringDecoder.Decode("")] = 1;
					indexes[global::StringDecoder.Decode("")] = 2;
					indexes[global::StringDecoder.Decode("tŢɰ͠")] = 3;
					indexes[global::StringDecoder.Decode("uťɱͣѬ")] = 4;
					indexes[global::StringDecoder.Decode("")] = 5;
					indexes[global::StringDecoder.Decode("")] = 6;
					indexes[global::StringDecoder.Decode("")] = 7;
					indexes[global::StringDecoder.Decode("")] = 8;
					indexes[global::StringDecoder.Decode("pŦɰͬ")] = 9;
					indexes[global::StringDecoder.Decode("")] = 10;
					indexes[global::StringDecoder.Decode("")] = 11;
					indexes[global::StringDecoder.Decode("mŷɧͬ")] = 12;
					indexes[global::StringDecoder.Decode("")] = 13;
					indexes[global::StringDecoder.Decode("hŪɱ͵")] = 14;
					targetKeywordIndexes = indexes;
				}
				return targetKeywordIndexes;
			}
		}

		#endregion

		#region Methods
		
		#region AddDocumentationCommentItems

		/// <summary>
		/// Appends entries to itemList with integer keys starting at 0; Hashtable.Add throws
		/// ArgumentException if itemList already holds any of those keys, so the caller must pass a
		/// list without integer keys in that range.
		/// </summary>
		internal void AddDocumentationCommentItems(Hashtable itemList, DotNetContext context, bool isCSharpAttribute) {
			int n = 0;
			
			// The flags pick one mode: with no target item both stay true (full tag set); texts
			// mapped to 0 through 11 give parameters false and return types true; 12 and 13 enable
			// only the type-parameter pair; 14 enables only the XML-tag pair.
			bool appendParameters = true;
			bool appendReturnTypes = true;
			bool appendXmlTags = false;
			bool appendTypeParameters = false;
			DotNetContextItem item = context.TargetItem; 
			if (item != null) {
				int keywordIndex;
				string text = context.TargetItem.Text;
				// A null or unmatched text clears both main flags while the other two stay false,
				// so no flag-driven block runs and nothing is added by this method.
				if ((text != null) && (TargetKeywordIndexes.TryGetValue(text, out keywordIndex))) {
					switch (keywordIndex) {
						case 0:
						case 1:
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
						case 8:
						case 9:
						case 10:
						case 11:
							appendParameters = false;
							break;
						case 12:
						case 13:
							appendParameters = false;
							appendReturnTypes = false;
							appendTypeParameters = true;
							break;
						case 14:
							appendParameters = false;
							appendReturnTypes = false;
							appendXmlTags = true;
							break;
					}
				}
				else {
					appendParameters = false;
					appendReturnTypes = false;
				}
			}

			// Every documentation entry shares this image index.
			int imageIndex = 51;

			// Blocks testing !appendParameters && appendReturnTypes run only for texts mapped to 0
			// through 11; blocks testing both flags true run only when the context has no target
			// item.
			if ((!appendParameters) && (appendReturnTypes)) {
                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("b"), imageIndex, global::StringDecoder.Decode("")));
			}

			if ((!appendParameters) && (appendReturnTypes)) {
                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("gŬɦͤ"), imageIndex, global::StringDecoder.Decode("")));
			}

			if ((appendParameters) && (appendReturnTypes)) {
                // This check and the others like it call IndexOf on context.DocumentationComment,
                // so in the full mode it must be non-null or a NullReferenceException is thrown;
                // an entry is added only when the text is absent.
                int pos = context.DocumentationComment.IndexOf(global::StringDecoder.Decode(""));
				if (pos == -1) {
                    itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
				}
			}

			if ((appendParameters) && (appendReturnTypes)) {
                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("#")));
			}

			if ((appendParameters) && (appendReturnTypes)) {
                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("")));
			}

			if ((!appendParameters) && (appendReturnTypes)) {
                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("hŪɱ͵"), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("#")));
			}

			// XML-tag mode (index 14) adds exactly these two entries.
			if (appendXmlTags)
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
			if (appendXmlTags)
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("mŷɧͬ"), imageIndex, global::StringDecoder.Decode("")));
			// Type-parameter mode (index 12 or 13) adds exactly these two entries.
			if (appendTypeParameters)
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("pŦɰͬ"), imageIndex, global::StringDecoder.Decode("")));
			if (appendTypeParameters)
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("type"), imageIndex, global::StringDecoder.Decode("")));

			if ((!appendParameters) && (appendReturnTypes))
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("tŢɰ͠"), imageIndex, global::StringDecoder.Decode("")));

			// Each parameter is formatted into a search text and skipped if the comment already
			// contains it; for example, a method with two parameters, one already present in the
			// comment, yields one new entry. No member node or null Parameters adds nothing.
			if ((appendParameters) && (appendReturnTypes)) {
				if (context.MemberDeclarationNode != null) {
					IDomParameter[] parameters = context.MemberDeclarationNode.Parameters;
					if (parameters != null) {
						foreach (IDomParameter parameter in parameters) {
							int pos = context.DocumentationComment.IndexOf(String.Format(global::StringDecoder.Decode(""), parameter.Name));
							if (pos == -1) {
                                itemList.Add(n++, new IntelliPromptMemberListItem(String.Format(global::StringDecoder.Decode(""), parameter.Name), imageIndex, global::StringDecoder.Decode(""), String.Format(global::StringDecoder.Decode(""), parameter.Name), null));
							}
						}
					}
				}
			}

			// In this mode every parameter gets an entry, with no check against the existing
			// comment.
			if ((!appendParameters) && (appendReturnTypes)) {
				if (context.MemberDeclarationNode != null) {
					IDomParameter[] parameters = context.MemberDeclarationNode.Parameters;
					if (parameters != null) {
						foreach (IDomParameter parameter in parameters) {
                            itemList.Add(n++, new IntelliPromptMemberListItem(String.Format(global::StringDecoder.Decode(""), parameter.Name), imageIndex, global::StringDecoder.Decode(""), String.Format(global::StringDecoder.Decode(""), parameter.Name), null));
						}
					}
				}
			}

			if ((appendParameters) && (appendReturnTypes))
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("#")));

			if ((appendParameters) && (appendReturnTypes)) {
                int pos = context.DocumentationComment.IndexOf(global::StringDecoder.Decode(""));
				if (pos == -1) {
                    itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
				}
			}

			if ((appendParameters) && (appendReturnTypes)) {
				if (context.MemberDeclarationNode != null) {
                    int pos = context.DocumentationComment.IndexOf(global::StringDecoder.Decode(""));
					if (pos == -1) {
						// Added only for methods with a non-null return type whose lowercased
						// RawFullName does not end with the given suffix; ToLower makes the
						// comparison case-insensitive using the current culture.
						if (context.MemberDeclarationNode.MemberType == DomMemberType.Method) {
							if ((context.MemberDeclarationNode.ReturnType != null) && (!context.MemberDeclarationNode.ReturnType.RawFullName.ToLower().EndsWith(global::StringDecoder.Decode("rŬɫͥ")))) {
                                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
							}
						}
					}
				}
			}

			if ((!appendParameters) && (appendReturnTypes))
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode("pŧɤ"), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("!ĭȿ")));

			if ((appendParameters) && (appendReturnTypes))
            itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode(""), global::StringDecoder.Decode(""), global::StringDecoder.Decode("!ĭȿ")));

			if ((appendParameters) && (appendReturnTypes)) {
                int pos = context.DocumentationComment.IndexOf(global::StringDecoder.Decode(""));
				if (pos == -1) {
                    itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
				}
			}

			if ((appendParameters) && (appendReturnTypes)) {
				if ((context.TypeDeclarationNode != null) || (context.MemberDeclarationNode != null)) {
					// A member declaration's generic arguments take precedence; the type
					// declaration's are used only when there is no member node, which the outer
					// check guarantees is non-null in that case.
					ICollection typeParameters = ((context.MemberDeclarationNode == null) ? context.TypeDeclarationNode.GenericTypeArguments : context.MemberDeclarationNode.GenericTypeArguments);
					if (typeParameters != null) {
						foreach (IDomTypeReference typeParameter in typeParameters) {
							// As with parameters, a type parameter whose formatted text already
							// appears in the comment is skipped.
							int pos = context.DocumentationComment.IndexOf(String.Format(global::StringDecoder.Decode(""), typeParameter.Name));
							if (pos == -1) {
                                itemList.Add(n++, new IntelliPromptMemberListItem(String.Format(global::StringDecoder.Decode(""), typeParameter.Name), imageIndex, global::StringDecoder.Decode(""), String.Format(global::StringDecoder.Decode(""), typeParameter.Name), null));
							}
						}
					}
				}
			}
				
			// This mode lists every type parameter unconditionally.
			if ((!appendParameters) && (appendReturnTypes)) {
				if ((context.TypeDeclarationNode != null) || (context.MemberDeclarationNode != null)) {
					ICollection typeParameters = ((context.MemberDeclarationNode == null) ? context.TypeDeclarationNode.GenericTypeArguments : context.MemberDeclarationNode.GenericTypeArguments);
					if (typeParameters != null) {
						foreach (IDomTypeReference typeParameter in typeParameters) {
                            itemList.Add(n++, new IntelliPromptMemberListItem(String.Format(global::StringDecoder.Decode(""), typeParameter.Name), imageIndex, global::StringDecoder.Decode(""), String.Format(global::StringDecoder.Decode(""), typeParameter.Name), null));
						}
					}
				}
			}

			if ((appendParameters) && (appendReturnTypes)) {
				if (context.MemberDeclarationNode != null) {
                    int pos = context.DocumentationComment.IndexOf(global::StringDecoder.Decode(""));
					if (pos == -1) {
						// Same return-type test as the method case above, applied to constructors,
						// fields and properties instead.
						if ((context.MemberDeclarationNode.MemberType == DomMemberType.Constructor) || (context.MemberDeclarationNode.MemberType == DomMemberType.Field) || (context.MemberDeclarationNode.MemberType == DomMemberType.Property)) {
							if ((context.MemberDeclarationNode.ReturnType != null) && (!context.MemberDeclarationNode.ReturnType.RawFullName.ToLower().EndsWith(global::StringDecoder.Decode("rŬɫͥ")))) {
                                itemList.Add(n++, new IntelliPromptMemberListItem(global::StringDecoder.Decode(""), imageIndex, global::StringDecoder.Decode("")));
							}
						}
					}
				}
			}

			// The prefix is applied after all entries are built and touches every value in
			// itemList, including entries that were there before this call; String.Concat treats a
			// null pre-text as empty, so such items get just the prefix.
			if (isCSharpAttribute) {
				foreach (IntelliPromptMemberListItem listItem in itemList.Values) {
					listItem.AutoCompletePreText = String.Concat(global::StringDecoder.Decode("="), listItem.AutoCompletePreText);
				}
			}

		}
		#endregion
		
		#region AddExtensionMethodItems

		/// <summary>
		/// Does nothing unless bindingFlags includes ExtensionMethod; a null result from
		/// GetExtensionMethods also adds nothing.
		/// </summary>
		internal void AddExtensionMethodItems(Hashtable itemList, DotNetContext context, IDomType type, DomBindingFlags bindingFlags) {
			const DomBindingFlags extensionFlags = DomBindingFlags.ExtensionMethod;
			if ((bindingFlags & extensionFlags) == extensionFlags) {
				IDomMember[] methods = GetExtensionMethods(context.TypeDeclarationNode, context.ImportedNamespaces, type, null, bindingFlags);
				if (methods != null) {
					foreach (IDomMember method in methods) {
						// Skip methods marked as EditorBrowsable(EditorBrowsableState.Never)
						if (method.IsEditorBrowsableNever)
							continue;
						// Generic methods get a suffix on the display name only; the fourth
						// constructor argument still passes the bare method name.
						string addedName = method.Name + (method.IsGenericMethod ? global::StringDecoder.Decode(">Ŀ") : string.Empty);
						// Keying by display name collapses overloads: when several methods share a
						// name and genericity, the last one in the array replaces the earlier
						// entries.
						itemList[addedName] = new IntelliPromptMemberListItem(addedName, method.ImageIndex, null, method.Name, null, method);
					}
				}
			}
		}
		#endregion
		
		#region AddNestedTypeItems

		internal void AddNestedTypeItems(Hashtable itemList, IDomType containingType, IDomType nestedTypeOf, DomBindingFlags bindingFlags) {
			// No null check is made, so GetNestedTypes must return a collection and nestedTypeOf
			// must be non-null, or a NullReferenceException is thrown.
			ICollection nestedTypes = GetNestedTypes(containingType, nestedTypeOf.FullName, bindingFlags);
			foreach (IDomType nestedType in nestedTypes) {
				// Skip nested types marked as EditorBrowsable(EditorBrowsableState.Never)
				if (nestedType.IsEditorBrowsableNever)
					continue;
				// The name passes through StripGenericArity, and generic type definitions get the
				// same suffix used for generic extension methods; types that differ only in arity
				// therefore share a key, and the last one wins.
				string addedName = StripGenericArity(nestedType.Name) + (nestedType.IsGenericTypeDefinition ? global::StringDecoder.Decode(">Ŀ") : string.Empty);
				itemList[addedName] = new IntelliPromptMemberListItem(addedName, nestedType.ImageIndex, null, StripGenericArity(nestedType.Name), null, nestedType);
			}
		}
		#endregion
		
		#endregion
	}

}
