using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the parts of a partial type.
	/// </summary>
	public interface IPartialTypeHolder {

		/// <summary>Gets the <see cref="IDomType"/> parts of the type.</summary>
		ICollection PartialTypes { get; }

	}
}
