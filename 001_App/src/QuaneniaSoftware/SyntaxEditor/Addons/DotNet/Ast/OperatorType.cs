namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies an operator.
	/// </summary>
	public enum OperatorType {

		/// <summary>The <c>None</c> operator.</summary>
		None = 0,

		/// <summary>The <c>Addition</c> operator.</summary>
		Addition = 1,

		/// <summary>The <c>Subtraction</c> operator.</summary>
		Subtraction = 2,

		/// <summary>The <c>Multiply</c> operator.</summary>
		Multiply = 3,

		/// <summary>The <c>Division</c> operator.</summary>
		Division = 4,

		/// <summary>The <c>Modulus</c> operator.</summary>
		Modulus = 5,

		/// <summary>The <c>BitwiseAnd</c> operator.</summary>
		BitwiseAnd = 6,

		/// <summary>The <c>BitwiseOr</c> operator.</summary>
		BitwiseOr = 7,

		/// <summary>The <c>ExclusiveOr</c> operator.</summary>
		ExclusiveOr = 8,

		/// <summary>The <c>LeftShift</c> operator.</summary>
		LeftShift = 9,

		/// <summary>The <c>RightShift</c> operator.</summary>
		RightShift = 10,

		/// <summary>The <c>Negation</c> operator.</summary>
		Negation = 11,

		/// <summary>The <c>OnesComplement</c> operator.</summary>
		OnesComplement = 12,

		/// <summary>The <c>LessThan</c> operator.</summary>
		LessThan = 13,

		/// <summary>The <c>GreaterThan</c> operator.</summary>
		GreaterThan = 14,

		/// <summary>The <c>LessThanOrEqual</c> operator.</summary>
		LessThanOrEqual = 15,

		/// <summary>The <c>GreaterThanOrEqual</c> operator.</summary>
		GreaterThanOrEqual = 16,

		/// <summary>The <c>Equality</c> operator.</summary>
		Equality = 17,

		/// <summary>The <c>Inequality</c> operator.</summary>
		Inequality = 18,

		/// <summary>The <c>PreIncrement</c> operator.</summary>
		PreIncrement = 19,

		/// <summary>The <c>PreDecrement</c> operator.</summary>
		PreDecrement = 20,

		/// <summary>The <c>PostIncrement</c> operator.</summary>
		PostIncrement = 21,

		/// <summary>The <c>PostDecrement</c> operator.</summary>
		PostDecrement = 22,

		/// <summary>The <c>True</c> operator.</summary>
		True = 23,

		/// <summary>The <c>False</c> operator.</summary>
		False = 24,

		/// <summary>The <c>Implicit</c> operator.</summary>
		Implicit = 25,

		/// <summary>The <c>Explicit</c> operator.</summary>
		Explicit = 26,

		/// <summary>The <c>ConditionalOr</c> operator.</summary>
		ConditionalOr = 27,

		/// <summary>The <c>ConditionalAnd</c> operator.</summary>
		ConditionalAnd = 28,

		/// <summary>The <c>PointerIndirection</c> operator.</summary>
		PointerIndirection = 29,

		/// <summary>The <c>AddressOf</c> operator.</summary>
		AddressOf = 30,

		/// <summary>The <c>NullCoalescing</c> operator.</summary>
		NullCoalescing = 31,

		/// <summary>The <c>IntegerDivision</c> operator.</summary>
		IntegerDivision = 32,

		/// <summary>The <c>Exponentiation</c> operator.</summary>
		Exponentiation = 33,

		/// <summary>The <c>StringConcatenation</c> operator.</summary>
		StringConcatenation = 34,

		/// <summary>The <c>Like</c> operator.</summary>
		Like = 35,

		/// <summary>The <c>Mid</c> operator.</summary>
		Mid = 36,

		/// <summary>The <c>ColonColon</c> operator.</summary>
		ColonColon = 37,

		/// <summary>The <c>ReferenceEquality</c> operator.</summary>
		ReferenceEquality = 38,

		/// <summary>The <c>ReferenceInequality</c> operator.</summary>
		ReferenceInequality = 39,

		/// <summary>The <c>LogicalAnd</c> operator.</summary>
		LogicalAnd = 40,

		/// <summary>The <c>LogicalOr</c> operator.</summary>
		LogicalOr = 41,

		/// <summary>The <c>Ternary</c> operator.</summary>
		Ternary = 42,

		/// <summary>The same as <see cref="Addition"/>.</summary>
		Plus = Addition,

		/// <summary>The same as <see cref="Subtraction"/>.</summary>
		Minus = Subtraction,

		/// <summary>The same as <see cref="Division"/>.</summary>
		Divide = Division,

		/// <summary>The same as <see cref="IntegerDivision"/>.</summary>
		IntegerDivide = IntegerDivision,

		/// <summary>The same as <see cref="Exponentiation"/>.</summary>
		Exponent = Exponentiation,

		/// <summary>The same as <see cref="StringConcatenation"/>.</summary>
		Concatenate = StringConcatenation,

		/// <summary>The same as <see cref="ReferenceEquality"/>.</summary>
		Is = ReferenceEquality,

		/// <summary>The same as <see cref="ReferenceInequality"/>.</summary>
		IsNot = ReferenceInequality
	}
}
