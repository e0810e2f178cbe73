using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace App.Parsing
{
	/// <summary>
	/// Hosts the C# token names that CSharpSemanticParser.Namespaces.cs reaches through its TokenType alias. The alias is bound
	/// from the parser's enclosing namespaces, where this class is found before the DotNetLanguage enumeration; the
	/// parser files that import the Ast namespace inside their namespace still get the enumeration.
	/// </summary>
	internal static class DotNetLanguage
	{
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
