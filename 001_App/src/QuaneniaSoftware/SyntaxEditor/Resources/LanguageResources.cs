using System;

namespace QuaneniaSoftware.SyntaxEditor.Resources
{
	/// <summary>
	/// The texts of the messages that the language parsers report.
	/// </summary>
	public static class LanguageResources
	{
		/// <summary>
		/// Gets the message for a switch block that holds something other than a case or default section.
		/// </summary>
		public static string ExpectedSwitchSectionErrorText
		{
			get { return "Expected a case or default section."; }
		}
	}
}
