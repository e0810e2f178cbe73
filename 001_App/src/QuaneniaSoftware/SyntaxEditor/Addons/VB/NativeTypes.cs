namespace QuaneniaSoftware.SyntaxEditor.Addons.VB
{
	/// <summary>
	/// Tells which Visual Basic token IDs are keywords, declaration modifiers and built-in type names.
	/// </summary>
	public static class NativeTypes
	{
		/// <summary>
		/// Returns whether the token ID is a keyword.
		/// </summary>
		/// <param name="id">The token ID.</param>
		/// <returns><c>true</c> if the ID is a keyword.</returns>
		public static bool IsKeyword(int id)
		{
			return (id > VBTokenID.KeywordStart) && (id < VBTokenID.KeywordEnd);
		}

		/// <summary>
		/// Returns whether the token ID is a modifier that may stand before a declaration keyword.
		/// </summary>
		/// <param name="id">The token ID.</param>
		/// <returns><c>true</c> if the ID is a modifier.</returns>
		public static bool IsModifier(int id)
		{
			switch (id)
			{
				case VBTokenID.Custom:
				case VBTokenID.Default:
				case VBTokenID.Dim:
				case VBTokenID.Friend:
				case VBTokenID.MustInherit:
				case VBTokenID.MustOverride:
				case VBTokenID.Narrowing:
				case VBTokenID.NotInheritable:
				case VBTokenID.NotOverridable:
				case VBTokenID.Overloads:
				case VBTokenID.Overridable:
				case VBTokenID.Overrides:
				case VBTokenID.Partial:
				case VBTokenID.Private:
				case VBTokenID.Protected:
				case VBTokenID.Public:
				case VBTokenID.ReadOnly:
				case VBTokenID.Shadows:
				case VBTokenID.Shared:
				case VBTokenID.Static:
				case VBTokenID.Widening:
				case VBTokenID.WithEvents:
				case VBTokenID.WriteOnly:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns whether the token ID is the keyword of a built-in type.
		/// </summary>
		/// <param name="id">The token ID.</param>
		/// <returns><c>true</c> if the ID names a built-in type.</returns>
		public static bool IsNativeType(int id)
		{
			switch (id)
			{
				case VBTokenID.Boolean:
				case VBTokenID.Byte:
				case VBTokenID.Char:
				case VBTokenID.Date:
				case VBTokenID.Decimal:
				case VBTokenID.Double:
				case VBTokenID.Integer:
				case VBTokenID.Long:
				case VBTokenID.Object:
				case VBTokenID.SByte:
				case VBTokenID.Short:
				case VBTokenID.Single:
				case VBTokenID.String:
				case VBTokenID.UInteger:
				case VBTokenID.ULong:
				case VBTokenID.UShort:
					return true;
				default:
					return false;
			}
		}
	}
}
