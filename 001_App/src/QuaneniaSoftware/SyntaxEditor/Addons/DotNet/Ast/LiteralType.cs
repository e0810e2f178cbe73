namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the type of a literal.
	/// </summary>
	public enum LiteralType {

		/// <summary>True.</summary>
		True,

		/// <summary>False.</summary>
		False,

		/// <summary>DecimalInteger.</summary>
		DecimalInteger,

		/// <summary>HexadecimalInteger.</summary>
		HexadecimalInteger,

		/// <summary>OctalInteger.</summary>
		OctalInteger,

		/// <summary>Real.</summary>
		Real,

		/// <summary>Character.</summary>
		Character,

		/// <summary>String.</summary>
		String,

		/// <summary>VerbatimString.</summary>
		VerbatimString,

		/// <summary>Date.</summary>
		Date,

		/// <summary>Null.</summary>
		Null,

		/// <summary>Xml.</summary>
		Xml
	}
}
