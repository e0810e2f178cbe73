using System;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace Code.Resolution {

	/// <summary>
	/// Provides the base of resolved types that know their generic definition.
	/// </summary>
	public abstract class DomTypeInfo : TypeWithBaseType {

		/// <summary>Gets the generic type definition the type was constructed from (the type itself when not constructed).</summary>
		public virtual IDomType GenericDefinitionType {
			get { return this; }
		}
	}
}
