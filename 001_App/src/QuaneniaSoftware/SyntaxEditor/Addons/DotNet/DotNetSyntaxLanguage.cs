using System;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet
{
	/// <summary>
	/// The base of the .NET languages (C# and Visual Basic).
	/// </summary>
	public abstract class DotNetSyntaxLanguage : SyntaxLanguage
	{
		/// <summary>
		/// The name that stands for a type whose name is not known.
		/// </summary>
		public const string UnknownText = "?";

		private DotNetLanguage languageType;

		/// <summary>
		/// Initializes a .NET language.
		/// </summary>
		/// <param name="languageType">Which .NET language this is.</param>
		protected DotNetSyntaxLanguage(DotNetLanguage languageType)
		{
			this.languageType = languageType;
		}

		/// <summary>
		/// Gets which .NET language this is.
		/// </summary>
		public DotNetLanguage LanguageType
		{
			get { return this.languageType; }
		}
	}
}
