using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.SyntaxEditor.Addons.CSharp
{
    public class CSharpTokenID
    {
        #region Public Fields
        /// <summary>
        /// The item is whitespace.
        /// </summary>
        public const int Whitespace = 4;

        /// <summary>
        /// The item is a line terminator.
        /// </summary>
        public const int LineTerminator = 5;

        /// <summary>
        /// The item is a single-line comment.
        /// </summary>
        public const int SingleLineComment = 6;

        /// <summary>
        /// The item is a multi-line comment.
        /// </summary>
        public const int MultiLineComment = 7;

        /// <summary>
        /// The item is a documentation comment delimiter.
        /// </summary>
        public const int DocumentationCommentDelimiter = 8;

        /// <summary>
        /// The item is a documentation comment tag.
        /// </summary>
        public const int DocumentationCommentTag = 10;

        /// <summary>
        /// The item is documentation comment text.
        /// </summary>
        public const int DocumentationCommentText = 9;

        /// <summary>
        /// The item is a document end.
        /// </summary>
        public const int DocumentEnd = 1;

        /// <summary>
        /// The item is a language transition end.
        /// </summary>
        public const int LanguageTransitionEnd = 3;

        /// <summary>
        /// The item is a language transition start.
        /// </summary>
        public const int LanguageTransitionStart = 2;

        /// <summary>
        /// The item is a word.
        /// </summary>
        public const int Identifier = 17;

        /// <summary>
        /// The item Is a decimal integer literal.
        /// </summary>
        public const int DecimalIntegerLiteral = 11;

        /// <summary>
        /// The item is a hexadecimal integer literal.
        /// </summary>
        public const int HexadecimalIntegerLiteral = 12;

        /// <summary>
        /// The item is an invalid character.
        /// </summary>
        public const int Invalid = 0;

        /// <summary>
        /// The item is a character literal.
        /// </summary>
        public const int CharacterLiteral = 14;

        /// <summary>
        /// The item is a real literal.
        /// </summary>
        public const int RealLiteral = 13;

        /// <summary>
        /// The item is a string literal.
        /// </summary>
        public const int StringLiteral = 15;

        /// <summary>
        /// The item is a verbatim string literal.
        /// </summary>
        public const int VerbatimStringLiteral = 16;

        /// <summary>
        /// A maximum value to use if iterating all tokens.
        /// </summary>
        public const int MaxTokenID = 184;

        /// <summary>
        /// Marks the start of the contextual keyword range.
        /// </summary>
        public const int ContextualKeywordStart = 18;

        /// <summary>
        /// Marks the end of the contextual keyword range.
        /// </summary>
        public const int ContextualKeywordEnd = 35;

        /// <summary>
        /// Marks the start of the keyword range.
        /// </summary>
        public const int KeywordStart = 36;

        /// <summary>
        /// Marks the end of the keyword range.
        /// </summary>
        public const int KeywordEnd = 120;

        /// <summary>
        /// The item is "Abstract"
        /// </summary>
        public const int Abstract = 37;

        /// <summary>
        /// The item is "Add"
        /// </summary>
        public const int Add = 38;

        /// <summary>
        /// The item is "As"
        /// </summary>
        public const int As = 39;

        /// <summary>
        /// The item is "Base"
        /// </summary>
        public const int Base = 40;

        /// <summary>
        /// The item is "Bool"
        /// </summary>
        public const int Bool = 41;

        /// <summary>
        /// The item is "Break"
        /// </summary>
        public const int Break = 42;

        /// <summary>
        /// The item is "Byte"
        /// </summary>
        public const int Byte = 43;

        /// <summary>
        /// The item is "Ascending"
        /// </summary>
        public const int Ascending = 19;

        /// <summary>
        /// The item is "Async"
        /// </summary>
        public const int Async = 20;

        /// <summary>
        /// The item is "Await"
        /// </summary>
        public const int Await = 21;

        /// <summary>
        /// The item is "By"
        /// </summary>
        public const int By = 22;

        /// <summary>
        /// The item is "Descending"
        /// </summary>
        public const int Descending = 23;

        /// <summary>
        /// The item is "Equals"
        /// </summary>
        public const int Equals = 24;

        /// <summary>
        /// The item is "From"
        /// </summary>
        public const int From = 25;

        /// <summary>
        /// The item is "Group"
        /// </summary>
        public const int Group = 26;

        /// <summary>
        /// The item is "Into"
        /// </summary>
        public const int Into = 27;

        /// <summary>
        /// The item is "Join"
        /// </summary>
        public const int Join = 28;

        /// <summary>
        /// The item is "Let"
        /// </summary>
        public const int Let = 29;

        /// <summary>
        /// The item is "On"
        /// </summary>
        public const int On = 30;

        /// <summary>
        /// The item is "OrderBy"
        /// </summary>
        public const int OrderBy = 31;

        /// <summary>
        /// The item is "Select"
        /// </summary>
        public const int Select = 32;

        /// <summary>
        /// The item is "Where"
        /// </summary>
        public const int Where = 33;

        /// <summary>
        /// The item is "Var"
        /// </summary>
        public const int Var = 34;

        /// <summary>
        /// The item is "Case"
        /// </summary>
        public const int Case = 44;

        /// <summary>
        /// The item is "Catch"
        /// </summary>
        public const int Catch = 45;

        /// <summary>
        /// The item is "Char"
        /// </summary>
        public const int Char = 46;

        /// <summary>
        /// The item is "Checked"
        /// </summary>
        public const int Checked = 47;

        /// <summary>
        /// The item is "class"
        /// </summary>
        public const int Class = 48;

        /// <summary>
        /// The item is "const"
        /// </summary>
        public const int Const = 49;

        /// <summary>
        /// The item is "Continue"
        /// </summary>
        public const int Continue = 50;

        /// <summary>
        /// The item is "Decimal"
        /// </summary>
        public const int Decimal = 51;

        /// <summary>
        /// The item is "Default"
        /// </summary>
        public const int Default = 52;

        /// <summary>
        /// The item is "Delegate"
        /// </summary>
        public const int Delegate = 53;

        /// <summary>
        /// The item is "Do"
        /// </summary>
        public const int Do = 54;

        /// <summary>
        /// The item is "Double"
        /// </summary>
        public const int Double = 55;

        /// <summary>
        /// The item is "Else"
        /// </summary>
        public const int Else = 56;

        /// <summary>
        /// The item is "Enum"
        /// </summary>
        public const int Enum = 57;

        /// <summary>
        /// The item is "Event"
        /// </summary>
        public const int Event = 58;

        /// <summary>
        /// The item is "explicit"
        /// </summary>
        public const int Explicit = 59;

        /// <summary>
        /// The item is "extern"
        /// </summary>
        public const int Extern = 60;

        /// <summary>
        /// The item is "False"
        /// </summary>
        public const int False = 61;

        /// <summary>
        /// The item is "Finally"
        /// </summary>
        public const int Finally = 62;

        /// <summary>
        /// The item is "Fixed"
        /// </summary>
        public const int Fixed = 63;

        /// <summary>
        /// The item is "Float"
        /// </summary>
        public const int Float = 64;

        /// <summary>
        /// The item is "For"
        /// </summary>
        public const int For = 65;

        /// <summary>
        /// The item is "ForEach"
        /// </summary>
        public const int ForEach = 66;

        /// <summary>
        /// The item is "get"
        /// </summary>
        public const int Get = 67;

        /// <summary>
        /// The item is "Goto"
        /// </summary>
        public const int Goto = 68;

        /// <summary>
        /// The item is "If"
        /// </summary>
        public const int If = 69;

        /// <summary>
        /// The item is "Implicit"
        /// </summary>
        public const int Implicit = 70;

        /// <summary>
        /// The item is "In"
        /// </summary>
        public const int In = 71;

        /// <summary>
        /// The item is "Int"
        /// </summary>
        public const int Int = 72;

        /// <summary>
        /// The item is "interface"
        /// </summary>
        public const int Interface = 73;

        /// <summary>
        /// The item is "Internal"
        /// </summary>
        public const int Internal = 74;

        /// <summary>
        /// The item is "Is"
        /// </summary>
        public const int Is = 75;

        /// <summary>
        /// The item is "lock"
        /// </summary>
        public const int Lock = 76;

        /// <summary>
        /// The item is "Long"
        /// </summary>
        public const int Long = 77;

        /// <summary>
        /// The item is "Namespace"
        /// </summary>
        public const int Namespace = 78;

        /// <summary>
        /// The item is "New"
        /// </summary>
        public const int New = 79;

        /// <summary>
        /// The item is "Null"
        /// </summary>
        public const int Null = 80;

        /// <summary>
        /// The item is "Object"
        /// </summary>
        public const int Object = 81;

        /// <summary>
        /// The item is "operator"
        /// </summary>
        public const int Operator = 82;

        /// <summary>
        /// The item is "Out"
        /// </summary>
        public const int Out = 83;

        /// <summary>
        /// The item is "Override"
        /// </summary>
        public const int Override = 84;

        /// <summary>
        /// The item is "Params"
        /// </summary>
        public const int Params = 85;

        /// <summary>
        /// The item is "Partial"
        /// </summary>
        public const int Partial = 86;

        /// <summary>
        /// The item is "Private"
        /// </summary>
        public const int Private = 87;

        /// <summary>
        /// The item is "protected"
        /// </summary>
        public const int Protected = 88;

        /// <summary>
        /// The item is "Public"
        /// </summary>
        public const int Public = 89;

        /// <summary>
        /// The item is "ReadOnly"
        /// </summary>
        public const int ReadOnly = 90;

        /// <summary>
        /// The item is "Ref"
        /// </summary>
        public const int Ref = 91;

        /// <summary>
        /// The item is "remove"
        /// </summary>
        public const int Remove = 92;

        /// <summary>
        /// The item is "Return"
        /// </summary>
        public const int Return = 93;

        /// <summary>
        /// The item is "SByte"
        /// </summary>
        public const int SByte = 94;

        /// <summary>
        /// The item is "Sealed"
        /// </summary>
        public const int Sealed = 95;

        /// <summary>
        /// The item is "Set"
        /// </summary>
        public const int Set = 96;

        /// <summary>
        /// The item is "Short"
        /// </summary>
        public const int Short = 97;

        /// <summary>
        /// The item is "SizeOf"
        /// </summary>
        public const int SizeOf = 98;

        /// <summary>
        /// The item is "StackAlloc"
        /// </summary>
        public const int StackAlloc = 99;

        /// <summary>
        /// The item is "Static"
        /// </summary>
        public const int Static = 100;

        /// <summary>
        /// The item is "String"
        /// </summary>
        public const int String = 101;

        /// <summary>
        /// The item is "Struct"
        /// </summary>
        public const int Struct = 102;

        /// <summary>
        /// The item is "Switch"
        /// </summary>
        public const int Switch = 103;

        /// <summary>
        /// The item is "This"
        /// </summary>
        public const int This = 104;

        /// <summary>
        /// The item is "Throw"
        /// </summary>
        public const int Throw = 105;

        /// <summary>
        /// The item is "True"
        /// </summary>
        public const int True = 106;

        /// <summary>
        /// The item is "Try"
        /// </summary>
        public const int Try = 107;

        /// <summary>
        /// The item is "TypeOf"
        /// </summary>
        public const int TypeOf = 108;

        /// <summary>
        /// The item is "UInt"
        /// </summary>
        public const int UInt = 109;

        /// <summary>
        /// The item is "ULong"
        /// </summary>
        public const int ULong = 110;

        /// <summary>
        /// The item is "Unchecked"
        /// </summary>
        public const int Unchecked = 111;

        /// <summary>
        /// The item is "Unsafe"
        /// </summary>
        public const int Unsafe = 112;

        /// <summary>
        /// The item is "UShort"
        /// </summary>
        public const int UShort = 113;

        /// <summary>
        /// The item is "Using"
        /// </summary>
        public const int Using = 114;

        /// <summary>
        /// The item is "Virtual"
        /// </summary>
        public const int Virtual = 115;

        /// <summary>
        /// The item is "Void"
        /// </summary>
        public const int Void = 116;

        /// <summary>
        /// The item is "Volatile"
        /// </summary>
        public const int Volatile = 117;

        /// <summary>
        /// The item is "While"
        /// </summary>
        public const int While = 118;

        /// <summary>
        /// The item is "Yield"
        /// </summary>
        public const int Yield = 119;

        /// <summary>
        /// Marks the start of the operator and punctuator range.
        /// </summary>
        public const int OperatorOrPunctuatorStart = 121;

        /// <summary>
        /// Marks the end of the operator and punctuator range.
        /// </summary>
        public const int OperatorOrPunctuatorEnd = 168;

        /// <summary>
        /// The item is an addition operator ("+").
        /// </summary>
        public const int Addition = 133;

        /// <summary>
        /// The item is an addition-assignment operator ("+=").
        /// </summary>
        public const int AdditionAssignment = 156;

        /// <summary>
        /// The item is an assignment operator ("=").
        /// </summary>
        public const int Assignment = 143;

        /// <summary>
        /// The item is a bit-wise AND operator ("&").
        /// </summary>
        public const int BitwiseAnd = 138;

        /// <summary>
        /// The item is a bit-wise AND-assignment operator ("&=").
        /// </summary>
        public const int BitwiseAndAssignment = 161;

        /// <summary>
        /// The item is a bit-wise OR operator ("|").
        /// </summary>
        public const int BitwiseOr = 139;

        /// <summary>
        /// The item is a bit-wise OR-assignment operator ("|=").
        /// </summary>
        public const int BitwiseOrAssignment = 162;

        /// <summary>
        /// The item is a closing curly brace ("}").
        /// </summary>
        public const int CloseCurlyBrace = 123;

        /// <summary>
        /// The item is a closing parenthesis (")").
        /// </summary>
        public const int CloseParenthesis = 127;

        /// <summary>
        /// The item is a closing square brace ("]").
        /// </summary>
        public const int CloseSquareBrace = 125;

        /// <summary>
        /// The item is a colon (":").
        /// </summary>
        public const int Colon = 130;

        /// <summary>
        /// The item is a comma (",").
        /// </summary>
        public const int Comma = 129;

        /// <summary>
        /// The item is a conditional AND operator ("&&").
        /// </summary>
        public const int ConditionalAnd = 149;

        /// <summary>
        /// The item is a conditional OR operator ("||").
        /// </summary>
        public const int ConditionalOr = 150;

        /// <summary>
        /// The item is a decrement operator ("--").
        /// </summary>
        public const int Decrement = 148;

        /// <summary>
        /// The item is a division operator ("/").
        /// </summary>
        public const int Division = 136;

        /// <summary>
        /// The item is a division-assignment operator ("/=").
        /// </summary>
        public const int DivisionAssignment = 159;

        /// <summary>
        /// The item is a conditional "double-question mark" operator ("??").
        /// </summary>
        public const int NullCoalescing = 166;

        /// <summary>
        /// The item is a dot (".").
        /// </summary>
        public const int Dot = 128;

        /// <summary>
        /// The item is an equality operator ("==").
        /// </summary>
        public const int Equality = 152;

        /// <summary>
        /// The item is an exclusive OR operator ("^").
        /// </summary>
        public const int ExclusiveOr = 140;

        /// <summary>
        /// The item is an exclusive OR-assignment operator ("^=").
        /// </summary>
        public const int ExclusiveOrAssignment = 163;

        /// <summary>
        /// The item is a greater-than operator (">").
        /// </summary>
        public const int GreaterThan = 145;

        /// <summary>
        /// The item is a greater-than-or-equal operator (">=").
        /// </summary>
        public const int GreaterThanOrEqual = 155;

        /// <summary>
        /// The item is an increment operator ("++").
        /// </summary>
        public const int Increment = 147;

        /// <summary>
        /// The item is an inequality operator ("!=").
        /// </summary>
        public const int Inequality = 153;

        /// <summary>
        /// The item is a left-shift operator ("<<").
        /// </summary>
        public const int LeftShift = 151;

        /// <summary>
        /// The item is a left-shift-assignment operator ("<<=").
        /// </summary>
        public const int LeftShiftAssignment = 164;

        /// <summary>
        /// The item is a less-than operator ("<").
        /// </summary>
        public const int LessThan = 144;

        /// <summary>
        /// The item is a less-than-or-equal operator ("<=").
        /// </summary>
        public const int LessThanOrEqual = 154;

        /// <summary>
        /// The item is a multiplication operator ("*").
        /// </summary>
        public const int Multiplication = 135;

        /// <summary>
        /// The item is a multiplication-assignment operator ("*=").
        /// </summary>
        public const int MultiplicationAssignment = 158;

        /// <summary>
        /// The item is a "::" namespace alias qualifier.
        /// </summary>
        public const int NamespaceAliasQualifier = 131;

        /// <summary>
        /// The item is negation operator.
        /// </summary>
        public const int Negation = 141;

        /// <summary>
        /// The item is a ones-complement operator.
        /// </summary>
        public const int OnesComplement = 142;

        /// <summary>
        /// The item is an opening curly brace.
        /// </summary>
        public const int OpenCurlyBrace = 122;

        /// <summary>
        /// The item is an opening parenthesis.
        /// </summary>
        public const int OpenParenthesis = 126;

        /// <summary>
        /// The item is an opening square brace.
        /// </summary>
        public const int OpenSquareBrace = 124;

        /// <summary>
        /// The item is a modulus operator.
        /// </summary>
        public const int Modulus = 137;

        /// <summary>
        /// The item is a modulus-assignment operator.
        /// </summary>
        public const int ModulusAssignment = 160;

        /// <summary>
        /// The item is a pointer dereference operator ("->").
        /// </summary>
        public const int PointerDereference = 165;

        /// <summary>
        /// The item is a question mark (conditional) operator.
        /// </summary>
        public const int QuestionMark = 146;

        /// <summary>
        /// The item is a semi-colon.
        /// </summary>
        public const int SemiColon = 132;

        /// <summary>
        /// The item is a subtraction operator.
        /// </summary>
        public const int Subtraction = 134;

        /// <summary>
        /// The item is a subtraction-assignment operator.
        /// </summary>
        public const int SubtractionAssignment = 157;

        /// <summary>
        /// The item is a lambda operator ("=>").
        /// </summary>
        public const int Lambda = 167;

        /// <summary>
        /// Marks the start of the pre-processor directive keyword range.
        /// </summary>
        public const int PreProcessorDirectiveKeywordStart = 169;

        /// <summary>
        /// Marks the end of the pre-processor directive keyword range.
        /// </summary>
        public const int PreProcessorDirectiveKeywordEnd = 182;

        /// <summary>
        /// The item is "#if".
        /// </summary>
        public const int IfPreProcessorDirective = 170;

        /// <summary>
        /// The item is "#else".
        /// </summary>
        public const int ElsePreProcessorDirective = 171;

        /// <summary>
        /// The item is "#elif".
        /// </summary>
        public const int ElIfPreProcessorDirective = 172;

        /// <summary>
        /// The item is "#endif".
        /// </summary>
        public const int EndIfPreProcessorDirective = 173;

        /// <summary>
        /// The item is "#endregion".
        /// </summary>
        public const int EndRegionPreProcessorDirective = 180;

        /// <summary>
        /// The item is "#define".
        /// </summary>
        public const int DefinePreProcessorDirective = 174;

        /// <summary>
        /// The item is "#undef".
        /// </summary>
        public const int UndefPreProcessorDirective = 175;

        /// <summary>
        /// The item is "#warning".
        /// </summary>
        public const int WarningPreProcessorDirective = 176;

        /// <summary>
        /// The item is "#error".
        /// </summary>
        public const int ErrorPreProcessorDirective = 177;

        /// <summary>
        /// The item is "#line".
        /// </summary>
        public const int LinePreProcessorDirective = 178;

        /// <summary>
        /// The item is "#region".
        /// </summary>
        public const int RegionPreProcessorDirective = 179;

        /// <summary>
        /// The item is "#pragma".
        /// </summary>
        public const int PragmaPreProcessorDirective = 181;

        /// <summary>
        /// The item is a pre-processor directive expression.
        /// </summary>
        public const int PreProcessorDirectiveText = 183;
        #endregion

        #region Private Fields
        /// <summary>
        /// The token map.
        /// </summary>
        private static Dictionary<int, string> me;
        #endregion

    }
}
