using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace App.Parsing.CSharp
{
	/// <summary>
	/// Hosts the C# token names that CSharpSemanticParser.7.cs reaches through its TokenType alias. Because this
	/// class stands in the parser's namespace, the parser files that name DotNetLanguage find it first, so it also
	/// carries the language value they assign.
	/// </summary>
	internal static class DotNetLanguage
	{
		/// <summary>
		/// The C# language.
		/// </summary>
		public const QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DotNetLanguage CSharp = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DotNetLanguage.CSharp;

		internal static class Languages
		{
			internal static class CSharp
			{
				/// <summary>
				/// C# token IDs by name. The attribute targets (assembly, module, field, param, property, type,
				/// method) have no token of their own: the lexer reads them as identifiers.
				/// </summary>
				internal enum TokenType
				{
					Identifier = CSharpTokenID.Identifier,
					AssemblyKeyword = CSharpTokenID.Identifier,
					ModuleKeyword = CSharpTokenID.Identifier,
					FieldKeyword = CSharpTokenID.Identifier,
					ParamKeyword = CSharpTokenID.Identifier,
					PropertyKeyword = CSharpTokenID.Identifier,
					TypeKeyword = CSharpTokenID.Identifier,
					MethodKeyword = CSharpTokenID.Identifier,
					NamespaceKeyword = CSharpTokenID.Namespace,
					UsingKeyword = CSharpTokenID.Using,
					ClassKeyword = CSharpTokenID.Class,
					StructKeyword = CSharpTokenID.Struct,
					InterfaceKeyword = CSharpTokenID.Interface,
					EnumKeyword = CSharpTokenID.Enum,
					DelegateKeyword = CSharpTokenID.Delegate,
					EventKeyword = CSharpTokenID.Event,
					PartialKeyword = CSharpTokenID.Partial,
					VirtualKeyword = CSharpTokenID.Virtual,
					GetKeyword = CSharpTokenID.Get,
					SetKeyword = CSharpTokenID.Set,
					AddKeyword = CSharpTokenID.Add,
					RemoveKeyword = CSharpTokenID.Remove,
					LCurly = CSharpTokenID.OpenCurlyBrace,
					RCurly = CSharpTokenID.CloseCurlyBrace,
					LBracket = CSharpTokenID.OpenSquareBrace,
					Dot = CSharpTokenID.Dot,
					SColon = CSharpTokenID.SemiColon,
					AssignOper = CSharpTokenID.Assignment,
				}
			}
		}
	}
}
