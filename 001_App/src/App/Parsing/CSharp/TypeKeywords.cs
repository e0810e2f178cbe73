using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace App.Parsing.CSharp
{
	/// <summary>
	/// Tells the C# keywords that name a predefined type.
	/// </summary>
	internal static class TypeKeywords
	{
		/// <summary>
		/// Returns whether the token ID is a predefined type keyword (bool, byte, char, decimal, double, float, int,
		/// long, object, sbyte, short, string, uint, ulong, ushort).
		/// </summary>
		/// <param name="tokenID">The C# token ID.</param>
		/// <returns><see langword="true"/> for a predefined type keyword.</returns>
		public static bool IsNativeType(int tokenID)
		{
			switch (tokenID)
			{
				case CSharpTokenID.Bool:
				case CSharpTokenID.Byte:
				case CSharpTokenID.Char:
				case CSharpTokenID.Decimal:
				case CSharpTokenID.Double:
				case CSharpTokenID.Float:
				case CSharpTokenID.Int:
				case CSharpTokenID.Long:
				case CSharpTokenID.Object:
				case CSharpTokenID.SByte:
				case CSharpTokenID.Short:
				case CSharpTokenID.String:
				case CSharpTokenID.UInt:
				case CSharpTokenID.ULong:
				case CSharpTokenID.UShort:
					return true;
			}
			return false;
		}
	}
}
