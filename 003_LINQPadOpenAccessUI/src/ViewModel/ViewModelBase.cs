using System.ComponentModel;
using System.Diagnostics;

namespace LINQPad.OpenAccess.UI.ViewModel
{
	using System;
	using System.Linq.Expressions;

	public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// _isDisposed.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool _isDisposed;

		/// <summary>
		/// PropertyChanged event.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Dispose.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Only the flag is set and disposing is ignored; overrides should call this base so
			// IsDisposed becomes true.
			this._isDisposed = true;
		}

		/// <summary>
		/// DisposeField.
		/// </summary>
		/// <param name="field">output field.</param>
		protected virtual void DisposeField<T>(ref T field)
			where T : IDisposable
		{
			if (field != null)
			{
				field.Dispose();
				// Resetting the field makes a second call skip it, so repeated calls dispose the
				// object once.
				field = default(T);
			}
		}

		/// <summary>
		/// OnPropertyChanged.
		/// </summary>
		/// <param name="propertyName">a property name.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;

			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// OnPropertyChanged.
		/// </summary>
		/// <param name="propertySelector">a property selector.</param>
		protected void OnPropertyChanged<T>(Expression<Func<T>> propertySelector)
		{
			if (propertySelector == null)
			{
				throw new ArgumentNullException("propertySelector");
			}

			// The body must be a plain member access such as () => Name. An
			// Expression<Func<object>> over an int property has a conversion body, and this cast
			// then throws.
			this.OnPropertyChanged(((MemberExpression)propertySelector.Body).Member.Name);
		}

		/// <summary>
		/// ThrowIfDisposed.
		/// </summary>
		protected virtual void ThrowIfDisposed()
		{
			if (this.IsDisposed)
			{
				throw new ObjectDisposedException(this.GetType().FullName);
			}
		}

		#region Properties

		/// <summary>
		/// Gets a value indicating whether _isDisposed.
		/// </summary>
		protected virtual bool IsDisposed
		{
			get
			{
				return this._isDisposed;
			}
		}

		#endregion Properties

		/// <summary>
		/// Dispose.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);
		}
	}
}
