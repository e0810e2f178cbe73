using System;

namespace QuaneniaSoftware.ComponentModel
{
	/// <summary>
	/// Provides the standard dispose pattern: derived classes release their resources in <see cref="Dispose(bool)"/>.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		/// <summary>
		/// Releases the resources used by the object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
