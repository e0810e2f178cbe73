using System;

namespace QuaneniaSoftware.Products.SyntaxEditor.Addons.DotNet {

	/// <summary>
	/// Identifies the images of the .NET add-on resource library (manifest resources named <c>&lt;namespace&gt;.&lt;value&gt;.png</c>).
	/// </summary>
	public enum ImageResource {
		/// <summary>No image.</summary>
		None,
	}
}
