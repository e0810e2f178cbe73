/*
 * Holds string constants, with no logic, that give the display names of system types: one group
 * prefixed CSharp_ for C# and one prefixed VB_ for Visual Basic, one constant per type and
 * language.
 */
using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the C# and Visual Basic names under which system types are shown.
	/// </summary>
	internal static class LanguageTypeNames {
		/// <summary>
		/// C# names are mostly keywords, but Array and Nullable keep their type names, since C# has
		/// no keyword for them.
		/// </summary>
		public const string CSharp_Array = "Array";
		public const string CSharp_Bool = "bool";
		public const string CSharp_Byte = "byte";
		public const string CSharp_Char = "char";
		public const string CSharp_Decimal = "decimal";
		public const string CSharp_Double = "double";
		public const string CSharp_Short = "short";
		public const string CSharp_Int = "int";
		public const string CSharp_Long = "long";
		public const string CSharp_Nullable = "Nullable";
		public const string CSharp_Object = "object";
		public const string CSharp_SByte = "sbyte";
		public const string CSharp_Float = "float";
		public const string CSharp_String = "string";
		public const string CSharp_UShort = "ushort";
		public const string CSharp_UInt = "uint";
		public const string CSharp_ULong = "ulong";
		public const string CSharp_Void = "void";
		/// <summary>
		/// In the Visual Basic group, Array is shown as Collection and DateTime as Date. The group
		/// has Date but no Decimal or Nullable entry, while the C# group has Decimal and Nullable
		/// but no DateTime.
		/// </summary>
		public const string VB_Array = "Collection";
		public const string VB_Bool = "Boolean";
		public const string VB_Byte = "Byte";
		public const string VB_Char = "Char";
		public const string VB_DateTime = "Date";
		public const string VB_Double = "Double";
		public const string VB_Short = "Short";
		public const string VB_Int = "Integer";
		public const string VB_Long = "Long";
		public const string VB_Object = "Object";
		public const string VB_SByte = "SByte";
		public const string VB_Float = "Single";
		public const string VB_String = "String";
		public const string VB_UShort = "UShort";
		public const string VB_UInt = "UInteger";
		public const string VB_ULong = "ULong";
		public const string VB_Void = "Void";
	}
}
