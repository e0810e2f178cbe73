namespace App.DotNetParsing
{
	/// <summary>
	/// Holds the type names and messages the Visual Basic parser gives inferred types and type errors.
	/// </summary>
	internal static class DotNetResources
	{
		/// <summary>The message for a type that is expected but missing.</summary>
		public const string ExpressionMissingType = "Type expected.";

		/// <summary>The type of a Boolean literal.</summary>
		public const string Boolean = "System.Boolean";

		/// <summary>The type of an integer literal.</summary>
		public const string Integer = "System.Int32";

		/// <summary>The type of a real literal.</summary>
		public const string Real = "System.Double";

		/// <summary>The type of a character literal.</summary>
		public const string Character = "System.Char";

		/// <summary>The type of a string literal.</summary>
		public const string String = "System.String";

		/// <summary>The type of a date literal.</summary>
		public const string DateTime = "System.DateTime";

		/// <summary>The type of a GetType expression.</summary>
		public const string Type = "System.Type";

		/// <summary>The name of a type that can't be told from an expression.</summary>
		public const string Unknown = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.DotNetSyntaxLanguage.UnknownText;
	}
}
