using System;
using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Provides the parts of the <see cref="IDomMember"/> implementations that the member declaration nodes share.
	/// </summary>
	internal static class DomMemberHelper {

		/// <summary>
		/// Returns the <see cref="IDomParameter"/> objects in a list of parameter declarations.
		/// </summary>
		/// <param name="parameters">The list of parameters.</param>
		/// <returns>The parameters.</returns>
		public static IDomParameter[] GetParameters(IAstNodeList parameters) {
			ArrayList result = new ArrayList();
			foreach (IAstNode node in parameters) {
				if (node is IDomParameter)
					result.Add(node);
			}
			return (IDomParameter[])result.ToArray(typeof(IDomParameter));
		}

		/// <summary>
		/// Returns a list of generic type arguments, or <c>null</c> if it is empty.
		/// </summary>
		/// <param name="genericTypeArguments">The list of generic type arguments.</param>
		/// <returns>The list, or <c>null</c>.</returns>
		public static ICollection GetGenericTypeArguments(IAstNodeList genericTypeArguments) {
			return (genericTypeArguments.Count > 0 ? genericTypeArguments : null);
		}

		/// <summary>
		/// Returns whether the modifiers make a member static (constants are static too).
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns><c>true</c> if the member is static; otherwise, <c>false</c>.</returns>
		public static bool IsStatic(Modifiers modifiers) {
			return ((modifiers & (Modifiers.Static | Modifiers.Const)) != Modifiers.None);
		}

		/// <summary>
		/// Returns the display text of a member: its name, the parameter types in parentheses when it has a
		/// parameter list, and (at full detail) the return type.
		/// </summary>
		/// <param name="name">The member name.</param>
		/// <param name="parameters">The parameters, or <c>null</c> when the member has no parameter list.</param>
		/// <param name="returnType">The return type, or <c>null</c>.</param>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The display text.</returns>
		public static string GetDisplayText(string name, IAstNodeList parameters, TypeReference returnType, DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			StringBuilder builder = new StringBuilder(name ?? string.Empty);
			if (parameters != null) {
				builder.Append('(');
				int index = 0;
				foreach (IAstNode node in parameters) {
					ParameterDeclaration parameter = node as ParameterDeclaration;
					if (parameter == null)
						continue;
					if (index++ > 0)
						builder.Append(", ");
					if (parameter.ParameterType != null)
						builder.Append(parameter.ParameterType.GetDisplayText(language, detailLevel));
				}
				builder.Append(')');
			}
			if ((returnType != null) && (detailLevel == DisplayTextDetailLevel.Full)) {
				if (language == DotNetLanguage.VB)
					builder.Append(" As ").Append(returnType.GetDisplayText(language, detailLevel));
				else
					builder.Insert(0, returnType.GetDisplayText(language, detailLevel) + " ");
			}
			return builder.ToString();
		}
	}
}
