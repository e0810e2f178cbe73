using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Specifies the kind of a type.
	/// </summary>
	public enum DomTypeType {
		/// <summary>A class.</summary>
		Class,
		/// <summary>A delegate.</summary>
		Delegate,
		/// <summary>An enumeration.</summary>
		Enumeration,
		/// <summary>An enumeration (the same value as <see cref="Enumeration"/>).</summary>
		Enum = Enumeration,
		/// <summary>An interface.</summary>
		Interface,
		/// <summary>A standard module (VB).</summary>
		StandardModule,
		/// <summary>A structure.</summary>
		Structure,
	}
}
