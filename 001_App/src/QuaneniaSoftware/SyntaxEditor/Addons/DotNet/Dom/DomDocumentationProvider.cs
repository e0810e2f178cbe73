using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom
{
	/// <summary>
	/// Represents a type of parser for .NET documentation comments.
	/// </summary>
	public class DomDocumentationProvider
	{
		private string _documentation = null;
		
		/// <summary>
		/// Initializes a new instance of a <see cref="DomDocumentationProvider"/> class.
		/// </summary>
		/// <param name="documentation">A string containing the documentation.</param>
		public DomDocumentationProvider(string documentation)
		{
			_documentation = documentation;
		}

		private static void AppendGenericTypeParameterRef(StringBuilder stringBuilder, ICollection genericTypeArguments, ICollection methodGenericTypeArguments, IDomTypeReference genericTypeParameterRef)
		{
			// Strip off any method generic parameter names
			string name = genericTypeParameterRef.Name;
			if (name.EndsWith("'"))
				name = name.Substring(0, name.Length - 1);
			
			// Extract any array specifier
			bool isSZArray = false;
			if (name.EndsWith("[]"))
			{
				isSZArray = true;
				name = name.Substring(0, name.Length - 2);
			}

			// Check if it's a method generic parameter
			int paramIndex = -1;
			if (methodGenericTypeArguments != null)
			{
				int index = 0;
				foreach (IDomTypeReference genericTypeArgument in methodGenericTypeArguments)
				{
					if (genericTypeArgument.Name == name)
					{
						paramIndex = index;
						break;
					}
					index++;
				}
			}
			if (paramIndex != -1)
			{
				// It's a method generic type parameter
				stringBuilder.Append("``" + paramIndex);
				if (isSZArray)
					stringBuilder.Append("[]");
				return;
			}

			// Check if it's a class generic parameter
			if (genericTypeArguments != null)
			{
				int index = 0;
				foreach (IDomTypeReference genericTypeArgument in genericTypeArguments)
				{
					if (genericTypeArgument.Name == name)
					{
						paramIndex = index;
						break;
					}
					index++;
				}
			}
			if (paramIndex != -1)
			{
				// It's a generic type parameter
				stringBuilder.Append("`" + paramIndex);
				if (isSZArray)
					stringBuilder.Append("[]");
				return;
			}

			// Must be a normal type
			stringBuilder.Append(DotNetProjectResolver.StripGenericArity(genericTypeParameterRef.FullName));

			// Append any general type arguments
			if (genericTypeParameterRef.IsGenericType)
			{
				stringBuilder.Append("{");
				int genericTypeArgumentIndex = 0;
				ICollection genericTypeArgumentCollection = genericTypeParameterRef.GenericTypeArguments;
				foreach (IDomTypeReference genericTypeArgument in genericTypeArgumentCollection)
				{
					if (genericTypeArgumentIndex++ > 0)
						stringBuilder.Append(",");

					// Do this recursively
					AppendGenericTypeParameterRef(stringBuilder, genericTypeArgumentCollection, methodGenericTypeArguments, genericTypeArgument);
				}
				stringBuilder.Append("}");
			}
		}

		internal static string BuildMemberDocId(IDomMember domMember)
		{
			// First prefix
			char leadingName;
			switch (domMember.MemberType)
			{
				case DomMemberType.Field:
				case DomMemberType.Constant:
					leadingName = 'F';
					break;
				case DomMemberType.Event:
					leadingName = 'E';
					break;
				case DomMemberType.Property:
					leadingName = 'P';
					break;
				case DomMemberType.ClassConstructor:
				case DomMemberType.Constructor:
				case DomMemberType.Method:
				default:
					leadingName = 'M';
					break;
			}

			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(leadingName);
			stringBuilder.Append(":");

			// Append declaring type's name
			stringBuilder.Append(domMember.DeclaringType.FullName.Replace('+', '.'));
			
			// Append member's name
			stringBuilder.Append(".");
			string methodName = domMember.Name;
			switch (methodName)
			{
				case ".ctor":
					stringBuilder.Append("#ctor");
					break;
				case ".cctor":
					stringBuilder.Append("#cctor");
					break;
				default:
					stringBuilder.Append(domMember.Name);
					break;
			}
			
			// Append any generic method arguments
			ICollection methodGenericTypeArguments = domMember.GenericTypeArguments;
			if ((domMember.IsGenericMethod) && (methodGenericTypeArguments != null) && (methodGenericTypeArguments.Count > 0))
				stringBuilder.Append("``" + methodGenericTypeArguments.Count);

			IDomParameter parameter;
			
			// Append any arguments
			IDomParameter[] parameters = domMember.Parameters;
			if ((parameters != null) && (parameters.Length > 0))
			{
				stringBuilder.Append("(");
				for (int i = 0; i < domMember.Parameters.Length; i++)
				{
					parameter = domMember.Parameters[i];
					IDomTypeReference domParameterType = parameter.ParameterType;
					if (domParameterType == null)
						continue;

					// Append a separator as needed
					if (i > 0)
						stringBuilder.Append(",");

					AppendGenericTypeParameterRef(stringBuilder, domMember.DeclaringType.GenericTypeArguments, methodGenericTypeArguments, parameter.ParameterType);

					if (parameter.IsByReference)
						stringBuilder.Append("@");
					else if (parameter.IsOutput)
						stringBuilder.Append("@");
				}
				stringBuilder.Append(")");
			}
			
			return stringBuilder.ToString();
		}
		
		internal static string GetTypeDocId(IDomTypeReference domTypeReference)
		{
			return "T:" + domTypeReference.FullName.Replace('+', '.');
		}

		/// <summary>
		/// Gets the documentation.
		/// </summary>
		public string Documentation
		{
			get { return _documentation; }
		}

		/// <summary>
		/// Gets an array of exception type names.
		/// </summary>
		public string[] ExceptionTypeNames
		{
			get
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				try
				{
					xmlDocument.LoadXml("<document>" + _documentation + "</document>");
					XmlNodeList nodeList = xmlDocument.DocumentElement.SelectNodes("exception/@cref");
					if ((nodeList != null) && (nodeList.Count > 0))
					{
						string[] result = new string[nodeList.Count];
						for (int i = 0; i < nodeList.Count; i++)
						{
							if (nodeList[i].InnerText.Length > 2)
								result[i] = nodeList[i].InnerText.Substring(2);
							else
								result[i] = nodeList[i].InnerText;
						}
						return result;
					}
				}
				catch (XmlException)
				{
					// Ignore
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the specified parameter in parsed form.
		/// </summary>
		/// <param name="projectResolver">The project resolver to use.</param>
		/// <param name="parameterName">The name of the parameter to retrieve.</param>
		/// <returns>The parameter documentation.</returns>
		public string GetParameter(DotNetProjectResolver projectResolver, string parameterName)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			try
			{
				xmlDocument.LoadXml("<document>" + _documentation + "</document>");
				XmlNode node = xmlDocument.DocumentElement.SelectSingleNode(string.Format("param[@name=\"{0}\"]", parameterName));
				if (node != null)
					return GetLinkedTokens(projectResolver, node.InnerXml.Trim());
			}
			catch
			{
				// Ignore
			}
			return null;
		}
		
		/// <summary>
		/// Returns the summary in parsed form.
		/// </summary>
		/// <param name="projectResolver">The project resolver to use.</param>
		/// <returns>The summary documentation.</returns>
		public string GetSummary(DotNetProjectResolver projectResolver)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			try
			{
				xmlDocument.LoadXml("<document>" + _documentation + "</document>");
				XmlNode node = xmlDocument.DocumentElement.SelectSingleNode("summary");
				if (node != null)
					return GetLinkedTokens(projectResolver, node.InnerXml.Trim());
			}
			catch
			{
				// Ignore
			}
			return null;
		}
		
		/// <summary>
		/// Returns a string version of the type name suitable for use with tag attributes.
		/// </summary>
		/// <param name="name">The name of the type to obtain.</param>
		/// <returns>The formatted type name.</returns>
		private static string GetFormattedTypeName(string name)
		{
			// Get rid of generic type qualifiers (e.g. List`1 or Dictionary`2)
			int backQuoteIndex = name.LastIndexOf('`');
			if (backQuoteIndex != -1)
			{
				name = DotNetProjectResolver.StripGenericArity(name) + "<>";
			}

			// Need to escape encoded string since they're within XML tags
			return IntelliPrompt.EscapeMarkupText(name);
		}

		/// <summary>
		/// Gets a string representing the data with embedded linked tokens.
		/// </summary>
		/// <param name="projectResolver">The project resolver to use.</param>
		/// <param name="text">The text that may contain type references.</param>
		/// <returns>A string representing the data with embedded linked tokens.</returns>
		private static string GetLinkedTokens(DotNetProjectResolver projectResolver, string text)
		{
			// Break up linked tokens into <l i=...>...</l> tags
			if (text == null)
				return null;

			// Split it into segments
			string re = @"<see cref=""(?<t>T:(?<name>[^""]*))""\s*/>";
			MatchCollection matches = Regex.Matches(text, re);

			// Build new text
			int oldPos = text.Length;
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = matches.Count - 1; i >= 0; i--)
			{
				// Insert trailing text
				Match match = matches[i];
				int startPos = match.Index + match.Length;
				if (startPos < oldPos)
					stringBuilder.Insert(0, IntelliPrompt.EscapeMarkupText(text.Substring(match.Index + match.Length, oldPos - (match.Index + match.Length))));
				if (match.Groups["t"].Success)
				{
					string name = match.Groups["name"].Value;

					// Determine qualified name supplements
					if (projectResolver != null)
					{
						// Get the referenced type
						IDomType referenceDomType = projectResolver.GetType(null, null, name, DomBindingFlags.Default);
						if ((referenceDomType != null) && (referenceDomType.IsGenericTypeDefinition))
						{
							name = DotNetProjectResolver.StripGenericArity(referenceDomType.FullName) + "=";
							ICollection genericTypeArguments = referenceDomType.GenericTypeArguments;
							foreach (IDomTypeReference genericTypeReference in genericTypeArguments)
							{
								if (!name.EndsWith("="))
									name += ",";
								name += genericTypeReference.Name;
							}
							name += "?";
						}
					}
					stringBuilder.Insert(0, string.Format("<l i=\"T:{0}\">{0}</l>", GetFormattedTypeName(name)));
				}
				else if (match.Groups["n"].Success)
					stringBuilder.Insert(0, string.Format("<l i=\"N:{0}\">{0}</l>", GetFormattedTypeName(match.Groups["n"].Value)));

				// Next trailing text is up to this match start
				oldPos = match.Index;
			}

			// Insert any remaining text
			if (oldPos > 0)
				stringBuilder.Insert(0, IntelliPrompt.EscapeMarkupText(text.Substring(0, oldPos)));
			return stringBuilder.ToString();
		}

	}
}
