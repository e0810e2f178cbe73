using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Specifies the kind of a type member.
	/// </summary>
	public enum DomMemberType {
		/// <summary>A constant.</summary>
		Constant,
		/// <summary>A field.</summary>
		Field,
		/// <summary>A property.</summary>
		Property,
		/// <summary>An event.</summary>
		Event,
		/// <summary>A method.</summary>
		Method,
		/// <summary>An instance constructor.</summary>
		Constructor,
		/// <summary>A static (class) constructor.</summary>
		ClassConstructor,
	}
}
