/*
 * Gives the statement and expression rules short aliases for the library's C# token IDs, each a
 * const copied from CSharpTokenID. Because they are constants, their values are compiled into
 * every caller, so a change in the library's ID numbering takes effect only after those callers
 * are rebuilt. Some library names are renamed here, and two pairs of aliases share one ID.
 */
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace App.Parsing.CSharp
{
	/// <summary>
	/// Names of the C# token IDs as the statement and expression rules call them.
	/// </summary>
	internal static class DotNetTokenType
	{
		public const int Identifier = CSharpTokenID.Identifier;
		public const int Await = CSharpTokenID.Await;
		public const int Var = CSharpTokenID.Var;
		public const int As = CSharpTokenID.As;
		public const int Break = CSharpTokenID.Break;
		public const int Case = CSharpTokenID.Case;
		public const int Catch = CSharpTokenID.Catch;
		public const int Checked = CSharpTokenID.Checked;
		public const int Continue = CSharpTokenID.Continue;
		public const int Default = CSharpTokenID.Default;
		public const int Do = CSharpTokenID.Do;
		public const int Else = CSharpTokenID.Else;
		public const int Finally = CSharpTokenID.Finally;
		public const int Fixed = CSharpTokenID.Fixed;
		public const int For = CSharpTokenID.For;
		/// <summary>
		/// Foreach differs in case from the library's ForEach.
		/// </summary>
		public const int Foreach = CSharpTokenID.ForEach;
		public const int Goto = CSharpTokenID.Goto;
		public const int If = CSharpTokenID.If;
		public const int In = CSharpTokenID.In;
		public const int Is = CSharpTokenID.Is;
		public const int Lock = CSharpTokenID.Lock;
		public const int Return = CSharpTokenID.Return;
		public const int Switch = CSharpTokenID.Switch;
		public const int Throw = CSharpTokenID.Throw;
		public const int Try = CSharpTokenID.Try;
		public const int Unchecked = CSharpTokenID.Unchecked;
		public const int Unsafe = CSharpTokenID.Unsafe;
		public const int Using = CSharpTokenID.Using;
		public const int While = CSharpTokenID.While;
		public const int Yield = CSharpTokenID.Yield;
		public const int LCurly = CSharpTokenID.OpenCurlyBrace;
		public const int RCurly = CSharpTokenID.CloseCurlyBrace;
		public const int LParen = CSharpTokenID.OpenParenthesis;
		/// <summary>
		/// LParen and LeftParenthesis are the same ID, as are RParen and RightParenthesis, so
		/// either name matches the same parenthesis.
		/// </summary>
		public const int LeftParenthesis = CSharpTokenID.OpenParenthesis;
		public const int RParen = CSharpTokenID.CloseParenthesis;
		public const int RightParenthesis = CSharpTokenID.CloseParenthesis;
		public const int Comma = CSharpTokenID.Comma;
		public const int SemiColon = CSharpTokenID.SemiColon;
		/// <summary>
		/// The arithmetic names follow the symbols, not the library: Plus is Addition, Modulo is
		/// Modulus.
		/// </summary>
		public const int Plus = CSharpTokenID.Addition;
		public const int Minus = CSharpTokenID.Subtraction;
		public const int Multiply = CSharpTokenID.Multiplication;
		public const int Divide = CSharpTokenID.Division;
		public const int Modulo = CSharpTokenID.Modulus;
		/// <summary>
		/// Ampersand is the single '&amp;' (BitwiseAnd); the '&amp;&amp;' operator is the And
		/// constant below.
		/// </summary>
		public const int Ampersand = CSharpTokenID.BitwiseAnd;
		public const int OrSymbol = CSharpTokenID.BitwiseOr;
		/// <summary>
		/// Caret names ExclusiveOr, the '^' operator.
		/// </summary>
		public const int Caret = CSharpTokenID.ExclusiveOr;
		public const int Negation = CSharpTokenID.Negation;
		public const int OnesComplement = CSharpTokenID.OnesComplement;
		/// <summary>
		/// Assign is plain '='; Equality is '=='.
		/// </summary>
		public const int Assign = CSharpTokenID.Assignment;
		public const int LessThan = CSharpTokenID.LessThan;
		public const int GreaterThan = CSharpTokenID.GreaterThan;
		public const int Increment = CSharpTokenID.Increment;
		public const int Decrement = CSharpTokenID.Decrement;
		/// <summary>
		/// And means the conditional '&amp;&amp;' operator, distinct from Ampersand.
		/// </summary>
		public const int And = CSharpTokenID.ConditionalAnd;
		public const int LeftShift = CSharpTokenID.LeftShift;
		public const int Equality = CSharpTokenID.Equality;
		public const int Inequality = CSharpTokenID.Inequality;
		public const int LessThanOrEqual = CSharpTokenID.LessThanOrEqual;
		public const int GreaterThanOrEqual = CSharpTokenID.GreaterThanOrEqual;
	}
}
