/*
 * Builds the markup strings shown in IntelliPrompt popups: formatted type names, numeric literals
 * with the integral type they fit, snippet titles and member signatures with documentation
 * summaries. The constructor records the directory of the containing assembly and tries to create
 * a cache folder under the temp path. FormatTypeReference and FormatTypeName both pass through
 * FormatTypeNameWithArguments, which calls itself for generic type arguments. FormatLiteralType,
 * GetTypeDisplayMarkup and BuildDocumentationMarkup put their output together from WrapTypeName
 * and WrapDescription, and the last two add summaries taken from each type's
 * DocumentationProvider.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom
{
	public partial class DotNetProjectResolver : DisposableObject
	{
		/// <summary>
		/// Assigned before the folder is created, so it can hold a path even when creation failed;
		/// it stays null only if building the path itself threw.
		/// </summary>
		private string cacheDirectory;
		private string assemblyDirectory;
		private static Func<IDomType, IDomType, float> similarityScorer;
		private static Func<MatchCandidate, float> candidateScorer;

		private StringCollection externalReferences = new StringCollection();
		private CodeSnippetFolderCollection snippetFolders = new CodeSnippetFolderCollection();
		private SourceProjectContent sourceContent = new SourceProjectContent();

		public DotNetProjectResolver()
		{
			Assembly assembly = typeof(DotNetProjectResolver).Assembly;
			this.assemblyDirectory = Path.GetDirectoryName(assembly.Location);
			// Any failure while creating the cache folder is swallowed, so construction goes on
			// without it; CreateDirectory does nothing when the folder already exists.
			try
			{
				this.cacheDirectory = Path.Combine(Path.GetTempPath(), "DotNetProjectResolver.ResolvingFolderName");
				Directory.CreateDirectory(this.cacheDirectory);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The text is inserted as given, so callers must escape it first wherever escaping is
		/// needed, as GetSnippetMarkup does with EscapeMarkupText.
		/// </summary>
		private static string WrapDescription(string text)
		{
			object[] parts = new object[3];
			parts[0] = "<font style=\"TFJT\">";
			parts[1] = text;
			parts[2] = "</font>";
			return string.Concat(parts);
		}

		private static string WrapTypeName(string typeName)
		{
			object[] parts = new object[3];
			parts[0] = "';font style = \"FBJT\">";
			parts[1] = typeName;
			parts[2] = "</font>";
			return string.Concat(parts);
		}

		/// <summary>
		/// Returns empty for zero or one overload; otherwise it embeds the count of the other
		/// overloads, so 3 gives "2" plus the extra part added when more than two exist, and 2
		/// gives "1" without it.
		/// </summary>
		private static string OverloadCountSuffix(int overloadCount)
		{
			string result;
			if (overloadCount > 1)
			{
				string[] parts = new string[5];
				parts[0] = "[";
				parts[1] = (overloadCount - 1).ToString();
				parts[2] = string.Empty;
				parts[3] = (overloadCount > 2) ? "r" : string.Empty;
				parts[4] = ",ĸȬͫп";
				result = string.Concat(parts);
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}

		private static string FormatTypeReference(DotNetLanguage language, IDomTypeReference typeReference, bool shortName, bool wrapWhole)
		{
			// Passes the reference's generic arguments, so names with a generic arity show their
			// arguments.
			return DotNetProjectResolver.FormatTypeNameWithArguments(language, typeReference.FullName, shortName, wrapWhole, typeReference.GenericTypeArguments);
		}

		private static string FormatTypeName(DotNetLanguage language, string typeName, bool shortName, bool wrapWhole)
		{
			// No argument list is passed, so a generic name gets its brackets with nothing between
			// them.
			return DotNetProjectResolver.FormatTypeNameWithArguments(language, typeName, shortName, wrapWhole, null);
		}

		/// <summary>
		/// With wrapWhole set, the whole result is enclosed in one opening and one closing tag and
		/// the inner pieces are written bare; without it, keywords are bolded and type names get
		/// their own tags.
		/// </summary>
		private static string FormatTypeNameWithArguments(DotNetLanguage language, string typeName, bool shortName, bool wrapWhole, ICollection typeArguments)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (wrapWhole)
			{
				stringBuilder.Append("?Šȿ");
			}
			// A single trailing apostrophe is dropped before any other parsing.
			if (typeName.EndsWith("'"))
			{
				typeName = typeName.Substring(0, typeName.Length - 1);
			}
			// Everything from the first '*' or '[' is kept as a suffix and appended at the end;
			// for example "System.Int32[]" splits into "System.Int32" and "[]", which VB turns
			// into "()".
			int suffixIndex = typeName.IndexOfAny(new char[]
			{
				'*',
				'['
			});
			string suffix = (suffixIndex != -1) ? typeName.Substring(suffixIndex) : string.Empty;
			if (suffixIndex != -1)
			{
				typeName = typeName.Substring(0, suffixIndex);
				if (language == DotNetLanguage.VB)
				{
					suffix = suffix.Replace('[', '(').Replace(']', ')');
				}
			}
			// Both indexes are taken before any truncation, so separatorIndex still points into
			// the shortened name.
			int genericIndex = typeName.IndexOf('`');
			int separatorIndex = typeName.LastIndexOfAny(new char[]
			{
				'.',
				'+'
			});
			if (genericIndex != -1)
			{
				// For "Outer`1+Inner" the backtick belongs to an enclosing type, so the name is
				// kept whole and no argument list is shown; for "List`1" the arity is cut off,
				// leaving "List".
				if (separatorIndex > genericIndex)
				{
					genericIndex = -1;
				}
				else
				{
					typeName = typeName.Substring(0, genericIndex);
				}
			}
			string keywordName = GetLanguageKeyword(language, typeName);
			// Any name that GetLanguageKeyword changes counts as a keyword.
			bool isKeyword = (keywordName != typeName);
			typeName = keywordName;
			// Names that already match one of these listed spellings are also treated as keywords,
			// even though GetLanguageKeyword left them unchanged.
			switch (language)
			{
			case DotNetLanguage.CSharp:
				switch (typeName)
				{
				case "fŬɭͭ":
				case "fźɶͤ":
				case "gūɣͳ":
				case "decimal":
				case "double":
				case "cŨɬͣѵ":
				case "jŬɵ":
				case "hŬɬͦ":
				case "object":
				case "sbyte":
				case "short":
				case "string":
				case "void":
				case "qŪɬ͵":
				case "pŨɬͬѦ":
				case "rŬɫͥ":
					isKeyword = true;
					break;
				}
				break;
			case DotNetLanguage.VB:
				switch (typeName)
				{
				case "Boolean":
				case "Fźɶͤ":
				case "Gūɣͳ":
				case "@Ţɶͤ":
				case "Decimal":
				case "Double":
				case "Integer":
				case "Long":
				case "HŬɬͦ":
				case "SByte":
				case "Short":
				case "Single":
				case "String":
				case "UInteger":
				case "ULong":
				case "PňɬͬѦ":
				case "RŬɫͥ":
					isKeyword = true;
					break;
				}
				break;
			}
			if (isKeyword)
			{
				if (wrapWhole)
				{
					stringBuilder.Append(typeName);
				}
				else
				{
					stringBuilder.Append("<b>" + typeName + "</b>");
				}
			}
			else
			{
				if (separatorIndex == -1)
				{
					if (wrapWhole)
					{
						stringBuilder.Append(typeName);
					}
					else
					{
						stringBuilder.Append("<F0JT<FúJT" + typeName + ">");
					}
				}
				else
				{
					// shortName keeps only the text after the last '.' or '+'.
					if (shortName)
					{
						if (wrapWhole)
						{
							stringBuilder.Append(typeName.Substring(separatorIndex + 1));
						}
						else
						{
							stringBuilder.Append("<FúJT" + typeName.Substring(separatorIndex + 1) + ">");
						}
					}
					else
					{
						// A final '.' means the last segment is a plain type: the namespace prefix
						// is written as is and only the type name is tagged.
						if (typeName[separatorIndex] == '.')
						{
							if (wrapWhole)
							{
								stringBuilder.Append(typeName);
							}
							else
							{
								stringBuilder.Append(typeName.Substring(0, separatorIndex + 1) + "<FúJT" + typeName.Substring(separatorIndex + 1) + ">");
							}
						}
						else
						{
							// A final '+' means a nested type. For "A.B+C+D" the namespace parts
							// come out as "A/", then B, C and D are each tagged and joined by "/",
							// since shortName is false in this branch.
							string[] nameParts = typeName.Split(new char[]
							{
								'.'
							});
							for (int j = 0; j < nameParts.Length - 1; j++)
							{
								stringBuilder.Append(nameParts[j]);
								stringBuilder.Append("/");
							}
							nameParts = nameParts[nameParts.Length - 1].Split(new char[]
							{
								'+'
							});
							for (int j = 0; j < nameParts.Length; j++)
							{
								if (!shortName)
								{
									if (j > 0)
									{
										stringBuilder.Append("/");
									}
								}
								if (wrapWhole)
								{
									stringBuilder.Append(nameParts[j]);
								}
								else
								{
									stringBuilder.Append("<FúJT" + nameParts[j] + ">");
								}
							}
						}
					}
				}
			}
			// Each argument is formatted with its short name by a recursive call. The "-"
			// separator is written from the second argument on, even when that argument is null
			// and nothing is printed for it.
			if (genericIndex != -1)
			{
				stringBuilder.Append("\"ůɶ̺");
				if (typeArguments != null)
				{
					int argumentIndex = 0;
					foreach (IDomTypeReference typeArgument in typeArguments)
					{
						int currentIndex = argumentIndex;
						argumentIndex = currentIndex + 1;
						if (currentIndex > 0)
						{
							stringBuilder.Append("-");
						}
						if (typeArgument != null)
						{
							stringBuilder.Append(DotNetProjectResolver.FormatTypeReference(language, typeArgument, true, wrapWhole));
						}
					}
				}
				stringBuilder.Append("\"Ťɶ̺");
			}
			if (suffixIndex != -1)
			{
				stringBuilder.Append(suffix);
			}
			if (wrapWhole)
			{
				stringBuilder.Append("8Ĭɠ̿");
			}
			return stringBuilder.ToString();
		}

		internal string GetSnippetMarkup(DotNetLanguage language, CodeSnippet snippet)
		{
			// The title is always escaped; the description block is added only when Description is
			// not null.
			string markup = "<F’JT" + IntelliPrompt.EscapeMarkupText(snippet.Title) + "8Ĭɠ̿";
			string description = snippet.Description;
			if (description != null)
			{
				markup = markup + "9Ŧɱ̭п" + DotNetProjectResolver.WrapDescription(IntelliPrompt.EscapeMarkupText(snippet.Description));
			}
			return markup;
		}

		/// <summary>
		/// Returns null when the literal fits none of ulong, long, uint or int under its suffix
		/// flags. The literal is expected to be non-empty, and a hex literal is expected to hold
		/// only hex digits after its prefix, because Convert.ToInt32 throws on any other character.
		/// </summary>
		internal string FormatLiteralType(DotNetLanguage language, string literal, bool isHex)
		{
			bool isNegative = literal.StartsWith(",");
			bool isUnsigned = false;
			bool isLong = false;
			string decimalText = null;
			string hexText = null;
			if (language == DotNetLanguage.VB)
			{
				string typeSuffix = string.Empty;
				// Walks backward, gathering trailing characters that are not hex digits; it stops
				// at index 1, so the first character is never taken into the suffix.
				int i = literal.Length;
				while (i > 1)
				{
					if ("0123456789ABCDEF".IndexOf(char.ToUpper(literal[i - 1])) != -1)
					{
						break;
					}
					typeSuffix = char.ToUpper(literal[i - 1]) + typeSuffix;
					i--;
				}
				if (typeSuffix.Length > 0)
				{
					// The gathered suffix is removed, then checked against fixed strings to set
					// the long and unsigned flags.
					literal = literal.Substring(0, literal.Length - typeSuffix.Length);
				}
				if (typeSuffix == "'")
				{
					isLong = true;
				}
				if (typeSuffix.StartsWith("T"))
				{
					isUnsigned = true;
				}
				if (typeSuffix.EndsWith("M"))
				{
					isLong = true;
				}
			}
			else
			{
				// L, then U, then L again are stripped, without regard to case, so both "10UL" and
				// "10LU" end with both flags set and "10" left.
				if (char.ToUpper(literal[literal.Length - 1]) == 'L')
				{
					isLong = true;
					literal = literal.Substring(0, literal.Length - 1);
				}
				if (char.ToUpper(literal[literal.Length - 1]) == 'U')
				{
					isUnsigned = true;
					literal = literal.Substring(0, literal.Length - 1);
				}
				if (char.ToUpper(literal[literal.Length - 1]) == 'L')
				{
					isLong = true;
					literal = literal.Substring(0, literal.Length - 1);
				}
			}
			if (isHex)
			{
				// Skips a two-character prefix, or three when the literal is marked negative.
				literal = literal.Substring(isNegative ? 3 : 2, literal.Length - (isNegative ? 3 : 2));
				ulong value = 0uL;
				int power = 0;
				// Digits are summed from the right with rising powers of 16; for "1F", F gives 15
				// and 1 gives 16, so the value is 31.
				for (int i = literal.Length - 1; i >= 0; i--)
				{
					int digit;
					char c = char.ToUpper(literal[i]);
					switch (c)
					{
					case 'A':
						digit = 10;
						break;
					case 'B':
						digit = 11;
						break;
					case 'C':
						digit = 12;
						break;
					case 'D':
						digit = 13;
						break;
					case 'E':
						digit = 14;
						break;
					case 'F':
						digit = 15;
						break;
					default:
						digit = Convert.ToInt32(literal[i].ToString());
						break;
					}
					value += (ulong)(digit * Math.Pow(16.0, (double)power));
					power++;
				}
				// The hex value is replaced by its decimal text, so the type checks below work the
				// same way for both forms.
				literal = value.ToString();
				if (isNegative)
				{
					literal = "," + literal;
				}
			}
			// Later successful parses overwrite earlier ones, so among the types the flags allow,
			// the narrowest one that holds the value wins. For example, 5 ends as int, 3000000000
			// without suffix as uint, and a value above the uint range as long.
			string typeName = null;
			try
			{
				ulong unsignedLongValue;
				if (ulong.TryParse(literal, out unsignedLongValue))
				{
					typeName = ((language == DotNetLanguage.VB) ? "PňɬͬѦ" : "pŨɬͬѦ");
					decimalText = unsignedLongValue.ToString("Lı");
					hexText = unsignedLongValue.ToString("[ĳȷ");
				}
			}
			catch
			{
			}
			if (!isUnsigned)
			{
				try
				{
					long longValue;
					if (long.TryParse(literal, out longValue))
					{
						typeName = ((language == DotNetLanguage.VB) ? "HŬɬͦ" : "hŬɬͦ");
						decimalText = longValue.ToString("Lı");
						hexText = longValue.ToString("[ĳȷ");
					}
				}
				catch
				{
				}
			}
			if (!isLong)
			{
				try
				{
					uint unsignedValue;
					if (uint.TryParse(literal, out unsignedValue))
					{
						typeName = ((language == DotNetLanguage.VB) ? "UInteger" : "qŪɬ͵");
						decimalText = unsignedValue.ToString("Lı");
						hexText = unsignedValue.ToString("ZĹ");
					}
				}
				catch
				{
				}
			}
			if (!isLong)
			{
				if (!isUnsigned)
				{
					try
					{
						int intValue;
						if (int.TryParse(literal, out intValue))
						{
							typeName = ((language == DotNetLanguage.VB) ? "Integer" : "jŬɵ");
							decimalText = intValue.ToString("Lı");
							hexText = intValue.ToString("ZĹ");
						}
					}
					catch
					{
					}
				}
			}
			if (typeName == null)
			{
				return null;
			}
			// Hex literals put the hex text first and give the decimal value in the description;
			// decimal literals do the reverse. VB writes the value before the type, and C# writes
			// the type first.
			if (isHex)
			{
				if (language == DotNetLanguage.VB)
				{
					return "Hex " + hexText + DotNetProjectResolver.WrapTypeName("$łɱ̡" + typeName) + DotNetProjectResolver.WrapDescription(" decimal" + decimalText);
				}
				return DotNetProjectResolver.WrapTypeName(typeName) + "#Ĳɹ" + hexText + DotNetProjectResolver.WrapDescription(" decimal" + decimalText);
			}
			else
			{
				if (language == DotNetLanguage.VB)
				{
					return decimalText + DotNetProjectResolver.WrapTypeName("$łɱ̡" + typeName) + DotNetProjectResolver.WrapDescription("Hex " + hexText);
				}
				return DotNetProjectResolver.WrapTypeName(typeName) + "!" + decimalText + DotNetProjectResolver.WrapDescription("0x" + hexText);
			}
		}

		internal string GetTypeDisplayMarkup(DotNetLanguage language, string typeName)
		{
			// When TranslateKeyword returns a different name, that name is looked up with
			// GetNativeType. If the type is found, its name and any non-empty summary are
			// appended; the translated and untranslated cases open with different tags.
			string nativeName = TranslateKeyword(language, typeName);
			bool isTranslated = typeName != nativeName;
			if (isTranslated)
			{
				string details = string.Empty;
				IDomType nativeType = GetNativeType(nativeName);
				if (nativeType != null)
				{
					details = "<F»JT" + nativeName + "/";
					string summary = nativeType.DocumentationProvider.GetSummary(this);
					if (summary != null && summary.Length > 0)
					{
						details = details + "9Ŧɱ̭п" + DotNetProjectResolver.WrapDescription(summary);
					}
				}
				return "<F¥JT" + IntelliPrompt.EscapeMarkupText(typeName) + "8Ĭɠ̿" + details;
			}
			return "<F¤JT" + IntelliPrompt.EscapeMarkupText(typeName) + "8Ĭɠ̿";
		}

		internal string BuildDocumentationMarkup(DotNetLanguage language, DotNetContext context, IDomTypeReference typeReference, string name, bool includeAccess)
		{
			if (typeReference == null)
			{
				return null;
			}
			if (name == null)
			{
				return null;
			}
			IDomType type = typeReference as IDomType;
			// A reference that is not already an IDomType is resolved only when a context is
			// given. On success the resolved type replaces the reference, so its full name is what
			// gets formatted.
			if (type == null && context != null)
			{
				type = typeReference.Resolve(this);
				if (type != null)
				{
					typeReference = type;
				}
			}
			string[] parts = new string[5];
			parts[0] = "<FDJT内";
			// includeAccess adds a fixed "public" prefix; the member's real accessibility is not
			// consulted.
			parts[1] = includeAccess ? "public" : string.Empty;
			parts[2] = DotNetProjectResolver.FormatTypeReference(language, typeReference, false, true);
			parts[3] = "!";
			parts[4] = IntelliPrompt.EscapeMarkupText(name);
			string markup = string.Concat(parts);
			if (type != null)
			{
				DomDocumentationProvider documentationProvider = type.DocumentationProvider;
				string summary = documentationProvider.GetSummary(this);
				if (summary == null && type.FullName == "System.Object")
				{
					summary = string.Empty;
				}
				if (summary != null && summary.Length > 0)
				{
					markup = markup + "9Ŧɱ̭п" + DotNetProjectResolver.WrapDescription(summary);
				}
			}
			return markup;
		}
	}
}
