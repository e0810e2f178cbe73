using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.VB
{
	/// <summary>
	/// Holds the token IDs of the Visual Basic language: structural tokens 0-10, literals and identifiers,
	/// the contextual keywords 22-35, the keywords in alphabetical order 38-195, the operators and
	/// punctuators 198-236 and the pre-processor directives 239-248.
	/// </summary>
	public class VBTokenID
	{
		#region Public Fields
		/// <summary>The item is an invalid character.</summary>
		public const int Invalid = 0;
		/// <summary>The item is a document end.</summary>
		public const int DocumentEnd = 1;
		/// <summary>The item is a language transition start.</summary>
		public const int LanguageTransitionStart = 2;
		/// <summary>The item is a language transition end.</summary>
		public const int LanguageTransitionEnd = 3;
		/// <summary>The item is whitespace.</summary>
		public const int Whitespace = 4;
		/// <summary>The item is a line terminator.</summary>
		public const int LineTerminator = 5;
		/// <summary>The item is a comment that starts with an apostrophe.</summary>
		public const int SingleLineComment = 6;
		/// <summary>The item is a comment that starts with REM.</summary>
		public const int RemComment = 7;
		/// <summary>The item is a documentation comment delimiter.</summary>
		public const int DocumentationCommentDelimiter = 8;
		/// <summary>The item is documentation comment text.</summary>
		public const int DocumentationCommentText = 9;
		/// <summary>The item is a documentation comment tag.</summary>
		public const int DocumentationCommentTag = 10;
		/// <summary>The item is a decimal integer literal.</summary>
		public const int DecimalIntegerLiteral = 11;
		/// <summary>The item is a hexadecimal integer literal.</summary>
		public const int HexadecimalIntegerLiteral = 12;
		/// <summary>The item is an octal integer literal.</summary>
		public const int OctalIntegerLiteral = 13;
		/// <summary>The item is a real literal.</summary>
		public const int RealLiteral = 14;
		/// <summary>The item is a character literal.</summary>
		public const int CharacterLiteral = 15;
		/// <summary>The item is a string literal.</summary>
		public const int StringLiteral = 16;
		/// <summary>The item is a date literal.</summary>
		public const int DateLiteral = 17;
		/// <summary>The item is an XML literal or a bracketed XML name.</summary>
		public const int XmlLiteral = 18;
		/// <summary>The item is an XML name after an axis.</summary>
		public const int XmlName = 19;
		/// <summary>The item is an identifier.</summary>
		public const int Identifier = 20;
		/// <summary>The item is the contextual keyword start marker.</summary>
		public const int ContextualKeywordStart = 21;
		/// <summary>The item is "Aggregate" (contextual).</summary>
		public const int Aggregate = 22;
		/// <summary>The item is "Ascending" (contextual).</summary>
		public const int Ascending = 23;
		/// <summary>The item is "By" (contextual).</summary>
		public const int By = 24;
		/// <summary>The item is "Descending" (contextual).</summary>
		public const int Descending = 25;
		/// <summary>The item is "Distinct" (contextual).</summary>
		public const int Distinct = 26;
		/// <summary>The item is "Equals" (contextual).</summary>
		public const int Equals = 27;
		/// <summary>The item is "From" (contextual).</summary>
		public const int From = 28;
		/// <summary>The item is "Group" (contextual).</summary>
		public const int Group = 29;
		/// <summary>The item is "Into" (contextual).</summary>
		public const int Into = 30;
		/// <summary>The item is "Join" (contextual).</summary>
		public const int Join = 31;
		/// <summary>The item is "Order" (contextual).</summary>
		public const int Order = 32;
		/// <summary>The item is "Skip" (contextual).</summary>
		public const int Skip = 33;
		/// <summary>The item is "Take" (contextual).</summary>
		public const int Take = 34;
		/// <summary>The item is "Where" (contextual).</summary>
		public const int Where = 35;
		/// <summary>The item is the contextual keyword end marker.</summary>
		public const int ContextualKeywordEnd = 36;
		/// <summary>The item is the keyword start marker.</summary>
		public const int KeywordStart = 37;
		/// <summary>The item is "AddHandler".</summary>
		public const int AddHandler = 38;
		/// <summary>The item is "AddressOf".</summary>
		public const int AddressOf = 39;
		/// <summary>The item is "Alias".</summary>
		public const int Alias = 40;
		/// <summary>The item is "And".</summary>
		public const int And = 41;
		/// <summary>The item is "AndAlso".</summary>
		public const int AndAlso = 42;
		/// <summary>The item is "As".</summary>
		public const int As = 43;
		/// <summary>The item is "Boolean".</summary>
		public const int Boolean = 44;
		/// <summary>The item is "ByRef".</summary>
		public const int ByRef = 45;
		/// <summary>The item is "Byte".</summary>
		public const int Byte = 46;
		/// <summary>The item is "ByVal".</summary>
		public const int ByVal = 47;
		/// <summary>The item is "Call".</summary>
		public const int Call = 48;
		/// <summary>The item is "Case".</summary>
		public const int Case = 49;
		/// <summary>The item is "Catch".</summary>
		public const int Catch = 50;
		/// <summary>The item is "CBool".</summary>
		public const int CBool = 51;
		/// <summary>The item is "CByte".</summary>
		public const int CByte = 52;
		/// <summary>The item is "CChar".</summary>
		public const int CChar = 53;
		/// <summary>The item is "CDate".</summary>
		public const int CDate = 54;
		/// <summary>The item is "CDbl".</summary>
		public const int CDbl = 55;
		/// <summary>The item is "CDec".</summary>
		public const int CDec = 56;
		/// <summary>The item is "Char".</summary>
		public const int Char = 57;
		/// <summary>The item is "CInt".</summary>
		public const int CInt = 58;
		/// <summary>The item is "Class".</summary>
		public const int Class = 59;
		/// <summary>The item is "CLng".</summary>
		public const int CLng = 60;
		/// <summary>The item is "CObj".</summary>
		public const int CObj = 61;
		/// <summary>The item is "Const".</summary>
		public const int Const = 62;
		/// <summary>The item is "Continue".</summary>
		public const int Continue = 63;
		/// <summary>The item is "CSByte".</summary>
		public const int CSByte = 64;
		/// <summary>The item is "CShort".</summary>
		public const int CShort = 65;
		/// <summary>The item is "CSng".</summary>
		public const int CSng = 66;
		/// <summary>The item is "CStr".</summary>
		public const int CStr = 67;
		/// <summary>The item is "CType".</summary>
		public const int CType = 68;
		/// <summary>The item is "CUInt".</summary>
		public const int CUInt = 69;
		/// <summary>The item is "CULng".</summary>
		public const int CULng = 70;
		/// <summary>The item is "CUShort".</summary>
		public const int CUShort = 71;
		/// <summary>The item is "Custom".</summary>
		public const int Custom = 72;
		/// <summary>The item is "Date".</summary>
		public const int Date = 73;
		/// <summary>The item is "Decimal".</summary>
		public const int Decimal = 74;
		/// <summary>The item is "Declare".</summary>
		public const int Declare = 75;
		/// <summary>The item is "Default".</summary>
		public const int Default = 76;
		/// <summary>The item is "Delegate".</summary>
		public const int Delegate = 77;
		/// <summary>The item is "Dim".</summary>
		public const int Dim = 78;
		/// <summary>The item is "DirectCast".</summary>
		public const int DirectCast = 79;
		/// <summary>The item is "Do".</summary>
		public const int Do = 80;
		/// <summary>The item is "Double".</summary>
		public const int Double = 81;
		/// <summary>The item is "Each".</summary>
		public const int Each = 82;
		/// <summary>The item is "Else".</summary>
		public const int Else = 83;
		/// <summary>The item is "ElseIf".</summary>
		public const int ElseIf = 84;
		/// <summary>The item is "End".</summary>
		public const int End = 85;
		/// <summary>The item is "EndIf".</summary>
		public const int EndIf = 86;
		/// <summary>The item is "Enum".</summary>
		public const int Enum = 87;
		/// <summary>The item is "Erase".</summary>
		public const int Erase = 88;
		/// <summary>The item is "Error".</summary>
		public const int Error = 89;
		/// <summary>The item is "Event".</summary>
		public const int Event = 90;
		/// <summary>The item is "Exit".</summary>
		public const int Exit = 91;
		/// <summary>The item is "False".</summary>
		public const int False = 92;
		/// <summary>The item is "Finally".</summary>
		public const int Finally = 93;
		/// <summary>The item is "For".</summary>
		public const int For = 94;
		/// <summary>The item is "Friend".</summary>
		public const int Friend = 95;
		/// <summary>The item is "Function".</summary>
		public const int Function = 96;
		/// <summary>The item is "Get".</summary>
		public const int Get = 97;
		/// <summary>The item is "GetType".</summary>
		public const int GetType = 98;
		/// <summary>The item is "GetXmlNamespace".</summary>
		public const int GetXmlNamespace = 99;
		/// <summary>The item is "Global".</summary>
		public const int Global = 100;
		/// <summary>The item is "GoSub".</summary>
		public const int GoSub = 101;
		/// <summary>The item is "GoTo".</summary>
		public const int GoTo = 102;
		/// <summary>The item is "Handles".</summary>
		public const int Handles = 103;
		/// <summary>The item is "If".</summary>
		public const int If = 104;
		/// <summary>The item is "IIf".</summary>
		public const int IIf = 105;
		/// <summary>The item is "Implements".</summary>
		public const int Implements = 106;
		/// <summary>The item is "Imports".</summary>
		public const int Imports = 107;
		/// <summary>The item is "In".</summary>
		public const int In = 108;
		/// <summary>The item is "Inherits".</summary>
		public const int Inherits = 109;
		/// <summary>The item is "Integer".</summary>
		public const int Integer = 110;
		/// <summary>The item is "Interface".</summary>
		public const int Interface = 111;
		/// <summary>The item is "Is".</summary>
		public const int Is = 112;
		/// <summary>The item is "IsFalse".</summary>
		public const int IsFalse = 113;
		/// <summary>The item is "IsNot".</summary>
		public const int IsNot = 114;
		/// <summary>The item is "IsTrue".</summary>
		public const int IsTrue = 115;
		/// <summary>The item is "Let".</summary>
		public const int Let = 116;
		/// <summary>The item is "Lib".</summary>
		public const int Library = 117;
		/// <summary>The item is "Like".</summary>
		public const int Like = 118;
		/// <summary>The item is "Long".</summary>
		public const int Long = 119;
		/// <summary>The item is "Loop".</summary>
		public const int Loop = 120;
		/// <summary>The item is "Me".</summary>
		public const int Me = 121;
		/// <summary>The item is "Mid".</summary>
		public const int Mid = 122;
		/// <summary>The item is "Mod".</summary>
		public const int Mod = 123;
		/// <summary>The item is "Module".</summary>
		public const int Module = 124;
		/// <summary>The item is "MustInherit".</summary>
		public const int MustInherit = 125;
		/// <summary>The item is "MustOverride".</summary>
		public const int MustOverride = 126;
		/// <summary>The item is "MyBase".</summary>
		public const int MyBase = 127;
		/// <summary>The item is "MyClass".</summary>
		public const int MyClass = 128;
		/// <summary>The item is "Namespace".</summary>
		public const int Namespace = 129;
		/// <summary>The item is "Narrowing".</summary>
		public const int Narrowing = 130;
		/// <summary>The item is "New".</summary>
		public const int New = 131;
		/// <summary>The item is "Next".</summary>
		public const int Next = 132;
		/// <summary>The item is "Not".</summary>
		public const int Not = 133;
		/// <summary>The item is "Nothing".</summary>
		public const int Nothing = 134;
		/// <summary>The item is "NotInheritable".</summary>
		public const int NotInheritable = 135;
		/// <summary>The item is "NotOverridable".</summary>
		public const int NotOverridable = 136;
		/// <summary>The item is "Object".</summary>
		public const int Object = 137;
		/// <summary>The item is "Of".</summary>
		public const int Of = 138;
		/// <summary>The item is "On".</summary>
		public const int On = 139;
		/// <summary>The item is "Operator".</summary>
		public const int Operator = 140;
		/// <summary>The item is "Option".</summary>
		public const int Option = 141;
		/// <summary>The item is "Optional".</summary>
		public const int Optional = 142;
		/// <summary>The item is "Or".</summary>
		public const int Or = 143;
		/// <summary>The item is "OrElse".</summary>
		public const int OrElse = 144;
		/// <summary>The item is "Overloads".</summary>
		public const int Overloads = 145;
		/// <summary>The item is "Overridable".</summary>
		public const int Overridable = 146;
		/// <summary>The item is "Overrides".</summary>
		public const int Overrides = 147;
		/// <summary>The item is "ParamArray".</summary>
		public const int ParamArray = 148;
		/// <summary>The item is "Partial".</summary>
		public const int Partial = 149;
		/// <summary>The item is "Private".</summary>
		public const int Private = 150;
		/// <summary>The item is "Property".</summary>
		public const int Property = 151;
		/// <summary>The item is "Protected".</summary>
		public const int Protected = 152;
		/// <summary>The item is "Public".</summary>
		public const int Public = 153;
		/// <summary>The item is "RaiseEvent".</summary>
		public const int RaiseEvent = 154;
		/// <summary>The item is "ReadOnly".</summary>
		public const int ReadOnly = 155;
		/// <summary>The item is "ReDim".</summary>
		public const int ReDim = 156;
		/// <summary>The item is "REM".</summary>
		public const int REM = 157;
		/// <summary>The item is "RemoveHandler".</summary>
		public const int RemoveHandler = 158;
		/// <summary>The item is "Resume".</summary>
		public const int Resume = 159;
		/// <summary>The item is "Return".</summary>
		public const int Return = 160;
		/// <summary>The item is "SByte".</summary>
		public const int SByte = 161;
		/// <summary>The item is "Select".</summary>
		public const int Select = 162;
		/// <summary>The item is "Set".</summary>
		public const int Set = 163;
		/// <summary>The item is "Shadows".</summary>
		public const int Shadows = 164;
		/// <summary>The item is "Shared".</summary>
		public const int Shared = 165;
		/// <summary>The item is "Short".</summary>
		public const int Short = 166;
		/// <summary>The item is "Single".</summary>
		public const int Single = 167;
		/// <summary>The item is "Static".</summary>
		public const int Static = 168;
		/// <summary>The item is "Step".</summary>
		public const int Step = 169;
		/// <summary>The item is "Stop".</summary>
		public const int Stop = 170;
		/// <summary>The item is "String".</summary>
		public const int String = 171;
		/// <summary>The item is "Structure".</summary>
		public const int Structure = 172;
		/// <summary>The item is "Sub".</summary>
		public const int Sub = 173;
		/// <summary>The item is "SyncLock".</summary>
		public const int SyncLock = 174;
		/// <summary>The item is "Then".</summary>
		public const int Then = 175;
		/// <summary>The item is "Throw".</summary>
		public const int Throw = 176;
		/// <summary>The item is "To".</summary>
		public const int To = 177;
		/// <summary>The item is "True".</summary>
		public const int True = 178;
		/// <summary>The item is "Try".</summary>
		public const int Try = 179;
		/// <summary>The item is "TryCast".</summary>
		public const int TryCast = 180;
		/// <summary>The item is "TypeOf".</summary>
		public const int TypeOf = 181;
		/// <summary>The item is "UInteger".</summary>
		public const int UInteger = 182;
		/// <summary>The item is "ULong".</summary>
		public const int ULong = 183;
		/// <summary>The item is "Until".</summary>
		public const int Until = 184;
		/// <summary>The item is "UShort".</summary>
		public const int UShort = 185;
		/// <summary>The item is "Using".</summary>
		public const int Using = 186;
		/// <summary>The item is "Variant".</summary>
		public const int Variant = 187;
		/// <summary>The item is "Wend".</summary>
		public const int Wend = 188;
		/// <summary>The item is "When".</summary>
		public const int When = 189;
		/// <summary>The item is "While".</summary>
		public const int While = 190;
		/// <summary>The item is "Widening".</summary>
		public const int Widening = 191;
		/// <summary>The item is "With".</summary>
		public const int With = 192;
		/// <summary>The item is "WithEvents".</summary>
		public const int WithEvents = 193;
		/// <summary>The item is "WriteOnly".</summary>
		public const int WriteOnly = 194;
		/// <summary>The item is "Xor".</summary>
		public const int Xor = 195;
		/// <summary>The item is the keyword end marker.</summary>
		public const int KeywordEnd = 196;
		/// <summary>The item is the operator and punctuator start marker.</summary>
		public const int OperatorOrPunctuatorStart = 197;
		/// <summary>The item is "_".</summary>
		public const int LineContinuation = 198;
		/// <summary>The item is "(".</summary>
		public const int OpenParenthesis = 199;
		/// <summary>The item is ")".</summary>
		public const int CloseParenthesis = 200;
		/// <summary>The item is "{".</summary>
		public const int OpenCurlyBrace = 201;
		/// <summary>The item is "}".</summary>
		public const int CloseCurlyBrace = 202;
		/// <summary>The item is "[".</summary>
		public const int OpenSquareBrace = 203;
		/// <summary>The item is "]".</summary>
		public const int CloseSquareBrace = 204;
		/// <summary>The item is ",".</summary>
		public const int Comma = 205;
		/// <summary>The item is ".".</summary>
		public const int FullStop = 206;
		/// <summary>The item is ":".</summary>
		public const int Colon = 207;
		/// <summary>The item is ":=".</summary>
		public const int ColonEqual = 208;
		/// <summary>The item is "!".</summary>
		public const int ExclamationPoint = 209;
		/// <summary>The item is "?".</summary>
		public const int QuestionMark = 210;
		/// <summary>The item is ".@".</summary>
		public const int XmlAttributeAxis = 211;
		/// <summary>The item is "...".</summary>
		public const int XmlDescendantAxis = 212;
		/// <summary>The item is "&amp;".</summary>
		public const int Ampersand = 213;
		/// <summary>The item is "*".</summary>
		public const int Asterisk = 214;
		/// <summary>The item is "+".</summary>
		public const int Plus = 215;
		/// <summary>The item is "-".</summary>
		public const int Minus = 216;
		/// <summary>The item is "/".</summary>
		public const int Slash = 217;
		/// <summary>The item is "\".</summary>
		public const int Backslash = 218;
		/// <summary>The item is "^".</summary>
		public const int Caret = 219;
		/// <summary>The item is "&lt;".</summary>
		public const int LessThan = 220;
		/// <summary>The item is "=".</summary>
		public const int Equal = 221;
		/// <summary>The item is "&gt;".</summary>
		public const int GreaterThan = 222;
		/// <summary>The item is "&lt;=".</summary>
		public const int LessThanOrEqual = 223;
		/// <summary>The item is "&gt;=".</summary>
		public const int GreaterThanOrEqual = 224;
		/// <summary>The item is "&lt;&gt;".</summary>
		public const int Inequality = 225;
		/// <summary>The item is "&lt;&lt;".</summary>
		public const int LeftShift = 226;
		/// <summary>The item is "&gt;&gt;".</summary>
		public const int RightShift = 227;
		/// <summary>The item is "&amp;=".</summary>
		public const int AmpersandEqual = 228;
		/// <summary>The item is "*=".</summary>
		public const int AsteriskEqual = 229;
		/// <summary>The item is "+=".</summary>
		public const int PlusEqual = 230;
		/// <summary>The item is "-=".</summary>
		public const int MinusEqual = 231;
		/// <summary>The item is "/=".</summary>
		public const int SlashEqual = 232;
		/// <summary>The item is "\=".</summary>
		public const int BackslashEqual = 233;
		/// <summary>The item is "^=".</summary>
		public const int CaretEqual = 234;
		/// <summary>The item is "&lt;&lt;=".</summary>
		public const int LeftShiftEqual = 235;
		/// <summary>The item is "&gt;&gt;=".</summary>
		public const int RightShiftEqual = 236;
		/// <summary>The item is the operator and punctuator end marker.</summary>
		public const int OperatorOrPunctuatorEnd = 237;
		/// <summary>The item is the pre-processor directive start marker.</summary>
		public const int PreProcessorDirectiveKeywordStart = 238;
		/// <summary>The item is a "#Const" line.</summary>
		public const int ConstPreProcessorDirective = 239;
		/// <summary>The item is a "#If" line.</summary>
		public const int IfPreProcessorDirective = 240;
		/// <summary>The item is a "#ElseIf" line.</summary>
		public const int ElseIfPreProcessorDirective = 241;
		/// <summary>The item is a "#Else" line.</summary>
		public const int ElsePreProcessorDirective = 242;
		/// <summary>The item is a "#End If" line.</summary>
		public const int EndIfPreProcessorDirective = 243;
		/// <summary>The item is a "#Region" line.</summary>
		public const int RegionPreProcessorDirective = 244;
		/// <summary>The item is a "#End Region" line.</summary>
		public const int EndRegionPreProcessorDirective = 245;
		/// <summary>The item is a "#ExternalSource" line.</summary>
		public const int ExternalSourcePreProcessorDirective = 246;
		/// <summary>The item is a "#End ExternalSource" line.</summary>
		public const int EndExternalSourcePreProcessorDirective = 247;
		/// <summary>The item is a "#ExternalChecksum" line.</summary>
		public const int ExternalChecksumPreProcessorDirective = 248;
		/// <summary>The item is the pre-processor directive end marker.</summary>
		public const int PreProcessorDirectiveKeywordEnd = 249;
		#endregion

		#region Private Fields
		private static readonly string[] contextualKeywords = new string[] { "Aggregate", "Ascending", "By", "Descending", "Distinct", "Equals", "From", "Group", "Into", "Join", "Order", "Skip", "Take", "Where" };

		private static readonly string[] keywords = new string[] {
			"AddHandler", "AddressOf", "Alias", "And", "AndAlso", "As", "Boolean", "ByRef",
			"Byte", "ByVal", "Call", "Case", "Catch", "CBool", "CByte", "CChar",
			"CDate", "CDbl", "CDec", "Char", "CInt", "Class", "CLng", "CObj",
			"Const", "Continue", "CSByte", "CShort", "CSng", "CStr", "CType", "CUInt",
			"CULng", "CUShort", "Custom", "Date", "Decimal", "Declare", "Default", "Delegate",
			"Dim", "DirectCast", "Do", "Double", "Each", "Else", "ElseIf", "End",
			"EndIf", "Enum", "Erase", "Error", "Event", "Exit", "False", "Finally",
			"For", "Friend", "Function", "Get", "GetType", "GetXmlNamespace", "Global", "GoSub",
			"GoTo", "Handles", "If", "IIf", "Implements", "Imports", "In", "Inherits",
			"Integer", "Interface", "Is", "IsFalse", "IsNot", "IsTrue", "Let", "Lib",
			"Like", "Long", "Loop", "Me", "Mid", "Mod", "Module", "MustInherit",
			"MustOverride", "MyBase", "MyClass", "Namespace", "Narrowing", "New", "Next", "Not",
			"Nothing", "NotInheritable", "NotOverridable", "Object", "Of", "On", "Operator", "Option",
			"Optional", "Or", "OrElse", "Overloads", "Overridable", "Overrides", "ParamArray", "Partial",
			"Private", "Property", "Protected", "Public", "RaiseEvent", "ReadOnly", "ReDim", "REM",
			"RemoveHandler", "Resume", "Return", "SByte", "Select", "Set", "Shadows", "Shared",
			"Short", "Single", "Static", "Step", "Stop", "String", "Structure", "Sub",
			"SyncLock", "Then", "Throw", "To", "True", "Try", "TryCast", "TypeOf",
			"UInteger", "ULong", "Until", "UShort", "Using", "Variant", "Wend", "When",
			"While", "Widening", "With", "WithEvents", "WriteOnly", "Xor" };

		private static readonly string[] operators = new string[] { "_", "(", ")", "{", "}", "[", "]", ",", ".", ":", ":=", "!", "?", ".@", "...", "&", "*", "+", "-", "/", "\\", "^", "<", "=", ">", "<=", ">=", "<>", "<<", ">>", "&=", "*=", "+=", "-=", "/=", "\\=", "^=", "<<=", ">>=" };

		private static readonly string[] preProcessorDirectives = new string[] { "#Const", "#If", "#ElseIf", "#Else", "#End If", "#Region", "#End Region", "#ExternalSource", "#End ExternalSource", "#ExternalChecksum" };
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns the text of the keyword, operator or directive with the specified ID, or the ID as text for any other token.
		/// </summary>
		/// <param name="id">The token ID.</param>
		/// <returns>The key of the token ID.</returns>
		public static string GetTokenKey(int id)
		{
			if ((id > ContextualKeywordStart) && (id < ContextualKeywordEnd))
				return contextualKeywords[id - Aggregate];
			if ((id > KeywordStart) && (id < KeywordEnd))
				return keywords[id - AddHandler];
			if ((id > OperatorOrPunctuatorStart) && (id < OperatorOrPunctuatorEnd))
				return operators[id - LineContinuation];
			if ((id > PreProcessorDirectiveKeywordStart) && (id < PreProcessorDirectiveKeywordEnd))
				return preProcessorDirectives[id - ConstPreProcessorDirective];
			return id.ToString();
		}

		/// <summary>
		/// Returns the ID of the keyword or contextual keyword with the specified text, or <see cref="Identifier"/>.
		/// </summary>
		/// <param name="text">The word, in any case.</param>
		/// <returns>The token ID of the word.</returns>
		public static int GetKeywordID(string text)
		{
			int index = Array.BinarySearch(keywords, text, StringComparer.OrdinalIgnoreCase);
			if (index >= 0)
				return AddHandler + index;
			index = Array.BinarySearch(contextualKeywords, text, StringComparer.OrdinalIgnoreCase);
			if (index >= 0)
				return Aggregate + index;
			return Identifier;
		}
		#endregion
	}
}
