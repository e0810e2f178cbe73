using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace App.Parsing.CSharp
{
	/// <summary>
	/// Names of the C# token IDs as the struct rules call them.
	/// </summary>
	internal static class TokenID
	{
		public const int Struct = CSharpTokenID.Struct;
		public const int Fixed = CSharpTokenID.Fixed;
		public const int LeftBrace = CSharpTokenID.OpenCurlyBrace;
		public const int RightBrace = CSharpTokenID.CloseCurlyBrace;
		public const int LeftBracket = CSharpTokenID.OpenSquareBrace;
		public const int Comma = CSharpTokenID.Comma;
		public const int Colon = CSharpTokenID.Colon;
		public const int Semicolon = CSharpTokenID.SemiColon;
		public const int LeftAngleBracket = CSharpTokenID.LessThan;
	}
}
