using System;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Provides helpers for the IntelliPrompt markup (quick info, parameter info and member list descriptions).
	/// </summary>
	public static class IntelliPrompt {

		/// <summary>
		/// Escapes the characters of a plain text that have a meaning in the markup.
		/// </summary>
		/// <param name="text">The plain text.</param>
		/// <returns>The text, safe to embed in markup.</returns>
		public static string EscapeMarkupText(string text) {
			if (text == null)
				return null;
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char character in text) {
				switch (character) {
					case '&': result.Append("&amp;"); break;
					case '<': result.Append("&lt;"); break;
					case '>': result.Append("&gt;"); break;
					case '"': result.Append("&quot;"); break;
					default: result.Append(character); break;
				}
			}
			return result.ToString();
		}
	}
}
