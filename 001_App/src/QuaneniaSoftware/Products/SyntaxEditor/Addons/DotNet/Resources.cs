/*
 * Loads PNG images embedded in this assembly, deriving each manifest resource name from this
 * class's namespace and the requested image's name.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuaneniaSoftware.Products.SyntaxEditor.Addons.DotNet
{
	#region Resources

	/// <summary>
	/// Provides strongly-typed access to the resources contained within this resource library.
	/// </summary>
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public sealed class Resources : QuaneniaSoftware.Products.Resources
	{

		/// <summary>
		/// Internal, so only code inside this assembly can create instances.
		/// </summary>
		internal Resources()
		{
		}

		public System.Drawing.Image GetImage(ImageResource image) {
			// For a value whose ToString is "Open", this yields
			// "QuaneniaSoftware.Products.SyntaxEditor.Addons.DotNet.Open.png".
			string resourceName = this.GetType().Namespace + '.' + image.ToString() + ".png";
			System.IO.Stream stream = this.GetType().Assembly.GetManifestResourceStream(resourceName);
			return System.Drawing.Image.FromStream(stream);
		}
	}

	#endregion

}
