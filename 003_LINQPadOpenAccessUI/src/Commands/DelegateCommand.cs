using System.Windows.Input;

namespace LINQPad.OpenAccess.UI.Commands
{
	using System;

	/// <summary>
	/// Either delegate may be null: no predicate means the command is always enabled, and no action
	/// means executing does nothing.
	/// </summary>
	public sealed class DelegateCommand<T> : ICommand, IDisposable
	{
		/// <summary>
		/// CanExecuteChanged event.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// _executeAction.
		/// </summary>
		private Action<T> _executeAction;

		/// <summary>
		/// _canExecuteFunction.
		/// </summary>
		private Func<T, bool> _canExecuteFunction;

		/// <summary>
		/// ThrowIfParameterNotSupported.
		/// </summary>
		/// <param name="parameter">a parameter.</param>
		private void ThrowIfParameterNotSupported(object parameter)
		{
			// Null passes for any T and later becomes default(T), so an int command given null
			// runs with 0.
			if (parameter == null || parameter is T)
			{
				return;
			}

			throw new NotSupportedException(string.Format(
				"Unsupported parameter type: {0} ! (Expected: {1})",
				parameter.GetType().FullName,
				typeof(T).FullName));
		}

		/// <summary>
		/// Create new DelegateCommand.
		/// </summary>
		/// <param name="execute">execute.</param>
		/// <param name="canExecute">can execute.</param>
		public DelegateCommand(Action<T> execute = null, Func<T, bool> canExecute = null)
		{
			this._executeAction = execute;
			this._canExecuteFunction = canExecute;
		}

		/// <summary>
		/// CanExecute.
		/// </summary>
		/// <param name="parameter">a parameter.</param>
		/// <returns>answer as bool value.</returns>
		public bool CanExecute(T parameter)
		{
			if (this._canExecuteFunction == null)
			{
				return true;
			}

			return this._canExecuteFunction(parameter);
		}

		/// <summary>
		/// Execute.
		/// </summary>
		/// <param name="parameter">a parameter.</param>
		public void Execute(T parameter)
		{
			if (this._executeAction == null)
			{
				return;
			}

			this._executeAction(parameter);
		}

		/// <summary>
		/// RaiseCanExecuteChanged.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// Copying the handler first means an unsubscribe between the check and the call cannot
			// lead to invoking null.
			EventHandler ev = this.CanExecuteChanged;
			if (ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// ICommand.CanExecute implementation.
		/// </summary>
		/// <param name="parameter">a parameter.</param>
		/// <returns>answer as bool value.</returns>
		bool ICommand.CanExecute(object parameter)
		{
			// With no predicate this returns before the type check, so a parameter of the wrong
			// type is still reported as executable.
			if (this._canExecuteFunction == null)
			{
				return true;
			}

			if (parameter != null)
			{
				this.ThrowIfParameterNotSupported(parameter);
			}

			return this.CanExecute(parameter != null ? (T)parameter : default(T));
		}

		/// <summary>
		/// ICommand.Execute implementation.
		/// </summary>
		/// <param name="parameter">a parameter.</param>
		void ICommand.Execute(object parameter)
		{
			if (this._executeAction == null)
			{
				return;
			}

			if (parameter != null)
			{
				this.ThrowIfParameterNotSupported(parameter);
			}

			this.Execute(parameter != null ? (T)parameter : default(T));
		}

		/// <summary>
		/// Dispose.
		/// </summary>
		public void Dispose()
		{
			// After this the command reports enabled and does nothing, while CanExecuteChanged
			// subscribers stay attached.
			this._canExecuteFunction = null;
			this._executeAction = null;

			GC.SuppressFinalize(this);
		}
	}
}
