/*
 * Builds the markup string that IntelliPrompt shows for a .NET member, in either C# or Visual
 * Basic syntax. The single method resolves parameter, declaring and return types against a base
 * type found from the member's declaring type, then writes each parameter with the current one
 * marked. It then assembles the member line by member kind, adds an overload count, and appends
 * the documentation summary, the current parameter's description and the exception names. An
 * overload index that is absent or out of range becomes -1, meaning no parameter is current, and
 * the member name is marked instead.
 */
#region Using Directives

using System;
using System.Text;

using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;

#endregion

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom
{
	/// <summary>
	/// Represents an implementation of a .NET project resolver.
	/// </summary>
	public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject
	{
		/// <summary>
		/// Builds the text to display as member item text.
		/// </summary>
		/// <param name="language">The source .NET language.</param>
		/// <param name="context">The current .NET context.</param>
		/// <param name="declaringType">The type that contains the member.</param>
		/// <param name="member">The member.</param>
		/// <param name="overloadIndex">The index of the current parameter starting from 0, or -1 if no parameter is current.</param>
		/// <param name="isParameterDisplay">Whether the display is for a parameter prompt.</param>
		/// <returns>The text to display as member item text.</returns>
		internal string BuildMemberDisplayText(DotNetLanguage language, DotNetContext context, IDomType declaringType, IDomMember member, int overloadIndex, bool isParameterDisplay)
		{
			// A null or never-browsable member yields null rather than text, so callers must
			// handle a null result; null is also returned later when a declaring or return type
			// name cannot be produced.
			if ((member == null) || (member.IsEditorBrowsableNever)) return null;
			
			bool isExtension = member.IsExtension;
			// True only when an extension method is listed on an ordinary type, where its first
			// parameter is the receiver and is hidden from the display.
			bool isUsageFromExtensionType = ((isExtension) && (declaringType != null) && (!declaringType.IsExtension));

			// Parameter and return type references are resolved against this type, and it is also
			// the preferred source of the declaring type text.
			IDomType usingType = null;
			if (member.DeclaringType != null)
				usingType = this.FindGenericBaseType(member.DeclaringType.Resolve(this), declaringType);

			// A generic method definition is re-resolved against the current target so its
			// signature can be shown with concrete types; the declaring type is passed only for
			// extension usage.
			if ((member.IsGenericMethodDefinition) && (context != null) && (context.TargetItem != null))
				member = this.ResolveMemberSignature(member, (isUsageFromExtensionType ? declaringType : null), context);

			System.Text.StringBuilder parameterText = new System.Text.StringBuilder();
			
			IDomParameter[] parameters = member.Parameters;
			if (parameters != null)
			{
				// The hidden receiver occupies slot 0, so the caller's index is shifted by one: a
				// caller index of 0 becomes 1, the first visible parameter, and -1 becomes 0,
				// which is not treated as current.
				if (isUsageFromExtensionType)
					overloadIndex++;

				// An index past the end means no current parameter; for example, with 2 parameters
				// an index of 2 becomes -1, so nothing is highlighted.
				if (overloadIndex >= parameters.Length)
					overloadIndex = -1;

				for (int i = 0; i < parameters.Length; i++)
				{
					IDomParameter parameter = parameters[i];

					// Falls back from the resolved type to the raw full name and finally to fixed
					// text, so every parameter gets some type text.
					IDomType parameterType = (parameter.ParameterType == null ? null : this.ResolveTypeReference(parameter.ParameterType, usingType));

					string typeText;
					if (parameterType != null)
						typeText = FormatTypeReference(language, parameterType, true, (overloadIndex == i));
					else if ((parameter.ParameterType != null) && (parameter.ParameterType.RawFullName != null))
						typeText = FormatTypeName(language, parameter.ParameterType.RawFullName, true, (overloadIndex == i));
					else
						typeText = StringDecoder.ep(">");

					string parameterNameText;
					// Only the current parameter's name goes through the extra format string; all
					// names are markup-escaped.
					if (overloadIndex == i)
						parameterNameText = string.Format(StringDecoder.ep(""), IntelliPrompt.EscapeMarkupText(parameter.Name));
					else
						parameterNameText = IntelliPrompt.EscapeMarkupText(parameter.Name);

					// Output separators after first parameter
					if (parameterText.Length > 0)
						parameterText.Append(StringDecoder.ep(".ġ"));

					// If we are in extension method, don't show the first parameter
					if ((isExtension) && (i == 0))
					{
						// At i == 0 the builder is still empty, so no separator has been written
						// before this skip.
						if (isUsageFromExtensionType)
							continue;
						if (language == DotNetLanguage.CSharp)
							parameterText.Append(WrapTypeName("this"));
					}

					// Ref
					if (parameter.IsByReference)
						parameterText.Append(WrapTypeName((language == DotNetLanguage.VisualBasic ? StringDecoder.ep("DżɖͦѤԡ") : StringDecoder.ep("vŦɤ̡"))));

					// Out
					if (parameter.IsOutput)
					{
						if (language == DotNetLanguage.VisualBasic)
							parameterText.Append(StringDecoder.ep("\"ůɶ̺") + WrapTypeName(StringDecoder.ep("Lŷɵ")) + StringDecoder.ep("#ţɷ̹С"));
						parameterText.Append(WrapTypeName((language == DotNetLanguage.VisualBasic ? StringDecoder.ep("DżɖͦѤԡ") : StringDecoder.ep("kŶɶ̡"))));
					}

					// Visual Basic writes the name before the type, while C# writes the type
					// first.
					if (language == DotNetLanguage.VisualBasic)
					{
						if ((!parameter.IsByReference) && (!parameter.IsOutput))
						{
							if (overloadIndex == i)
								parameterText.Append(StringDecoder.ep(""));
							else
								parameterText.Append(WrapTypeName(StringDecoder.ep("Dżɒ͢Ѯԡ")));
						}
						parameterText.Append(parameterNameText);
						if (overloadIndex == i)
							parameterText.Append(StringDecoder.ep(""));
						else
							parameterText.Append(WrapTypeName(StringDecoder.ep("$łɱ̡")));
						parameterText.Append(typeText);
					}
					else
					{
						parameterText.Append(typeText);
						parameterText.Append(StringDecoder.ep("!"));
						parameterText.Append(parameterNameText);
					}
				}
			}
			else
			{
				// Without a parameter list there can be no current parameter, which also keeps the
				// later parameters[overloadIndex] access from running.
				overloadIndex = -1;
			}
			
			// For extension usage index 0 is the hidden receiver, so only an index of 1 or more
			// counts; when this is false, the declaring type and name get the highlight flag
			// instead.
			bool hasCurrentParameter = (overloadIndex >= (isUsageFromExtensionType ? 1 : 0));

			// Get declaring type text
			string declaringTypeText = null;
			if (member.DeclaringType != null)
			{
				if (usingType != null)
					declaringTypeText = FormatTypeReference(language, usingType, true, !hasCurrentParameter);
				else if (member.DeclaringType.RawFullName != null)
					declaringTypeText = FormatTypeName(language, member.DeclaringType.RawFullName, true, !hasCurrentParameter);
				else
					return null;
			}
			
			// Get return value type text
			string returnTypeText = null;
			if (member.ReturnType != null)
			{
				IDomType returnType = this.ResolveTypeReference(member.ReturnType, usingType);
				if (returnType != null)
					returnTypeText = FormatTypeReference(language, returnType, true, false);
				else if (member.ReturnType.RawFullName != null)
					returnTypeText = FormatTypeName(language, member.ReturnType.RawFullName, true, false);
				else
					return null;
				
				// A Visual Basic member returning System.Void has no return type text, which later
				// selects the alternate keyword and omits the trailing type clause.
				if ((language == DotNetLanguage.VisualBasic) && (member.ReturnType.FullName == "System.Void"))
					returnTypeText = null;
			}
			
			// Treat a property with parameters as a method
			DomMemberType memberType = member.MemberType;
			// Only the local kind changes; member.MemberType stays Property, which the Method
			// branch uses below to format such members differently from methods.
			if ((memberType == DomMemberType.Property) && (parameterText.Length > 0))
				memberType = DomMemberType.Method;
			
			// Get member type and extensible text
			string memberText;
			string genericText;
			System.Collections.ICollection genericParameters;
			switch (memberType)
			{
				case DomMemberType.Constant:
				case DomMemberType.Field:
				case DomMemberType.Property:
				case DomMemberType.Event:
					if (language == DotNetLanguage.VisualBasic)
						memberText = declaringTypeText + StringDecoder.ep("8šȼ̯") + IntelliPrompt.EscapeMarkupText(member.Name) + StringDecoder.ep("8Ĭɠ̿") + WrapTypeName(StringDecoder.ep("$łɱ̡")) + returnTypeText;
					else
						memberText = returnTypeText + StringDecoder.ep("!") + declaringTypeText + StringDecoder.ep("8šȼ̯") + IntelliPrompt.EscapeMarkupText(member.Name) + StringDecoder.ep("8Ĭɠ̿");
					break;
				case DomMemberType.Method:
				case DomMemberType.Constructor:

					genericText = string.Empty;

					// Get the generic type arguments
					genericParameters = member.GenericTypeArguments;
					// Type arguments are listed only for generic methods, separated after the
					// first, and flagged for highlighting only when no parameter is current.
					if ((member.IsGenericMethod) && (genericParameters != null))
					{
						int i = 0;
						if (language == DotNetLanguage.VisualBasic)
						{
							genericText += StringDecoder.ep(")") + (overloadIndex == -1 ? StringDecoder.ep("LŤȡ") : WrapTypeName(StringDecoder.ep("LŤȡ")));
						}
						else
						{
							genericText += StringDecoder.ep("\"ůɶ̺");
						}
						foreach (IDomTypeReference genericParameter in genericParameters)
						{
							i++;
							if (i > 1)
								genericText += StringDecoder.ep("-");
							genericText += FormatTypeReference(language, genericParameter, true, (overloadIndex == -1));
						}
						if (language == DotNetLanguage.VisualBasic)
							genericText += StringDecoder.ep("(");
						else
							genericText += StringDecoder.ep("\"Ťɶ̺");
					}

					// Get the parameters
					if ((language != DotNetLanguage.VisualBasic) && (member.MemberType == DomMemberType.Property))
						memberText = StringDecoder.ep("Z") + parameterText + StringDecoder.ep("\\");
					else
						memberText = StringDecoder.ep(")") + parameterText + StringDecoder.ep("(");

					// The start and end markers wrap the declaring type and name only when no
					// parameter is current, matching the flag used elsewhere.
					string highlightStartText = (overloadIndex == -1 ? StringDecoder.ep("?Šȿ") : string.Empty);
					string highlightEndText = (overloadIndex == -1 ? StringDecoder.ep("8Ĭɠ̿") : string.Empty);

					if (member.MemberType == DomMemberType.Constructor)
					{
						if (language == DotNetLanguage.VisualBasic)
							memberText = WrapTypeName(StringDecoder.ep("WŶɠ̡")) + highlightStartText + declaringTypeText + StringDecoder.ep("/") + declaringTypeText + highlightEndText + memberText;
						else
							memberText = highlightStartText + declaringTypeText + StringDecoder.ep("/") + declaringTypeText + highlightEndText + memberText;
					}
					else if (member.MemberType == DomMemberType.Property)
					{
						if (language == DotNetLanguage.VisualBasic)
							memberText = highlightStartText + declaringTypeText + highlightEndText + memberText + WrapTypeName(StringDecoder.ep("$łɱ̡")) + returnTypeText;
						else
							memberText = returnTypeText + StringDecoder.ep("!") + highlightStartText + declaringTypeText + highlightEndText + memberText;
					}
					else
					{
						if (language == DotNetLanguage.VisualBasic)
							memberText = WrapTypeName((returnTypeText != null ? StringDecoder.ep("") : StringDecoder.ep("WŶɠ̡"))) + highlightStartText + declaringTypeText + StringDecoder.ep("/") + IntelliPrompt.EscapeMarkupText(member.Name) + genericText + highlightEndText + memberText + (returnTypeText != null ? WrapTypeName(StringDecoder.ep("$łɱ̡")) + returnTypeText : string.Empty);
						else
							memberText = returnTypeText + StringDecoder.ep("!") + highlightStartText + declaringTypeText + StringDecoder.ep("/") + IntelliPrompt.EscapeMarkupText(member.Name) + genericText + highlightEndText + memberText;
					}

					// Append the overload count
					if ((!hasCurrentParameter) && (declaringType != null))
					{
						DomBindingFlags additionalBindingFlags = (context != null ? context.AdditionalBindingFlags : DomBindingFlags.None);
						int overloadCount = 0;

						// Overloads are searched with the same static or instance scope as the
						// member, plus any extra flags from the context.
						IDomMember[] overloads = this.GetMemberOverloads((context != null ? context.TypeDeclarationNode : null), declaringType, member.Name,
							DomBindingFlags.ExcludeNestedTypes | (member.IsStatic ? DomBindingFlags.Static : DomBindingFlags.Instance) | additionalBindingFlags | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorBrowsableNever);
						if (overloads != null)
							overloadCount += overloads.Length;

						// Extension methods are counted only with a context, and only for
						// extension or instance members, since they are found through the
						// context's imported namespaces.
						if ((context != null) && ((isExtension) || (!member.IsStatic)))
						{
							overloads = this.GetExtensionMethods(context.TypeDeclarationNode, context.ImportedNamespaces, declaringType, member.Name, DomBindingFlags.Instance | additionalBindingFlags | DomBindingFlags.AllAccessTypes);
							if (overloads != null)
							{
								// In list display for an extension used on an ordinary type, only
								// extensions matching the member's generic-ness are counted;
								// otherwise all matches are added.
								if ((!isParameterDisplay) && (isUsageFromExtensionType))
								{
									foreach (IDomMember overload in overloads)
									{
										if (overload.IsGenericMethod == member.IsGenericMethod)
											overloadCount++;
									}
								}
								else
									overloadCount += overloads.Length;
							}
						}

						// A count of zero adds no suffix.
						if (overloadCount > 0)
							memberText += OverloadCountSuffix(overloadCount);
					}
					break;
				default:
					memberText = declaringTypeText + StringDecoder.ep("8šȼ̯") + IntelliPrompt.EscapeMarkupText(member.Name) + StringDecoder.ep("8Ĭɠ̿");
					break;
			}

			if (isExtension)
				memberText = "New" + memberText;

			// In parameter prompts the member's image index is placed before the text when one is
			// set (not -1).
			if ((isParameterDisplay) && (member.ImageIndex != -1))
				memberText = "" + member.ImageIndex + "" + memberText;
			
			DomDocumentationProvider documentationProvider = member.DocumentationProvider;
			if (documentationProvider != null)
			{
				string summaryText = documentationProvider.GetSummary(this);
				if ((summaryText == null) && (member.ReturnType != null) && (member.ReturnType.Name == "void"))
					summaryText = string.Empty;
				if ((summaryText == null) || (summaryText.Length == 0))
				{
					// A constant or field without its own summary falls back to the summary of its
					// declared type, looked up by full name through the context.
					if ((member.MemberType == DomMemberType.Constant) || (member.MemberType == DomMemberType.Field))
					{
						if ((context != null) && (member.ReturnType != null))
						{
							IDomType returnTypeDeclaration = GetType(context, member.ReturnType.FullName, DomBindingFlags.Default);
							if (returnTypeDeclaration != null)
							{
								DomDocumentationProvider returnTypeDocumentationProvider = returnTypeDeclaration.DocumentationProvider;
								if (returnTypeDocumentationProvider != null)
									summaryText = returnTypeDocumentationProvider.GetSummary(this);
							}
						}
					}
				}
				if ((summaryText != null) && (summaryText.Length > 0))
					memberText += StringDecoder.ep("9Ŧɱ̭п") + WrapDescription(summaryText);

				// Same threshold as hasCurrentParameter, so the hidden receiver never gets a
				// description; parameters is non-null here because a null list forced the index to
				// -1.
				if (overloadIndex > (isUsageFromExtensionType ? 0 : -1))
				{
					string paramText = documentationProvider.GetParameter(this, parameters[overloadIndex].Name);
					if ((paramText != null) && (paramText.Length > 0))
						memberText += StringDecoder.ep("") + parameters[overloadIndex].Name + StringDecoder.ep("") + WrapDescription(paramText);
				}
				
				// Exception names are formatted with both flags false, so they are never
				// highlighted.
				string[] exceptionTypeNames = documentationProvider.ExceptionTypeNames;
				if (exceptionTypeNames != null)
				{
					memberText += StringDecoder.ep("");
					foreach (string exceptionTypeName in exceptionTypeNames)
						memberText += StringDecoder.ep("") + FormatTypeName(language, exceptionTypeName, false, false);
				}
			}
			
			return memberText;
		}
	}
}
