using System;

namespace QuaneniaSoftware.Products {

	/// <summary>
	/// Provides the base of the resource libraries of the products.
	/// </summary>
	public abstract class Resources {

		/// <summary>Initializes a new instance of the <see cref="Resources"/> class.</summary>
		protected Resources() {
		}
	}
}
