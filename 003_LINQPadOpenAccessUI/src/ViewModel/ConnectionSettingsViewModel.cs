/*
 * Gives the concrete connection settings view models a common frame: a fixed name and description,
 * the provider read from the owner's backend settings, and a lazily built refresh command.
 * TryLoadSettingsFrom checks the arguments and CanLoadSettingsFrom before calling
 * DoLoadSettingsFrom. WriteSettingsTo checks its arguments and calls DoWriteSettingsTo. Subclasses
 * narrow CanRefresh, CanLoadSettingsFrom and IsProviderSupported, which all return true here.
 */
using System.Windows.Input;
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.UI.Commands;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Base of the connection settings view models: a name, a description, the provider chosen in
    /// the owner's backend settings, and a refresh command.
    /// </summary>
    public abstract class ConnectionSettingsViewModel<T> : DriverSubSettingsViewModelBase<T>, IConnectionSettingsViewModel
        where T : ConnectionSettingsViewModel<T>
    {
        private readonly string _name;
        private readonly string _description;
        /// <summary>
        /// Built on first access of RefreshCommand and disposed together with this view model.
        /// </summary>
        private DelegateCommand<object> __refreshCommand;

        protected ConnectionSettingsViewModel(string name, string description, IValidator<T> validator)
            : base(validator)
        {
            _name = name;
            _description = description;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// The provider comes from the owner's backend settings.
        /// </summary>
        public string? ProviderName
        {
            get
            {
                return Owner?.BackendSettings?.ProviderName;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                ThrowIfDisposed();

                if (__refreshCommand == null)
                {
                    // Executing runs Refresh, and the enabled state is asked from CanRefresh.
                    __refreshCommand = new DelegateCommand<object>(_ => Refresh(), _ => CanRefresh());
                }
                return __refreshCommand;
            }
        }

        /// <summary>
        /// The owner validates after every change, which may also change whether refreshing is
        /// possible.
        /// </summary>
        public override bool Validate()
        {
            // The command exists only after the view first asked for it. Raising CanExecuteChanged
            // makes the view query CanRefresh again.
            __refreshCommand?.RaiseCanExecuteChanged();
            return base.Validate();
        }

        protected virtual bool CanRefresh()
        {
            return true;
        }

        /// <summary>
        /// Tells whether the settings hold a connection of this kind.
        /// </summary>
        protected virtual bool CanLoadSettingsFrom(DriverSettings driverSettings)
        {
            // A subclass without an override accepts any saved connection, and the host then keeps
            // the first view model that loads.
            return true;
        }

        public virtual bool IsProviderSupported(string? providerName)
        {
            // Accepting every provider keeps this view model in the host's available list for any
            // backend.
            return true;
        }

        public abstract void Refresh();

        protected abstract void DoLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        protected abstract void DoWriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        public bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings source)
        {
            // Returns false without loading when the settings hold another kind of connection, so
            // the host's choice falls to another view model.
            if (connectionInfo is null || source is null || !CanLoadSettingsFrom(source))
            {
                return false;
            }
            DoLoadSettingsFrom(connectionInfo, source);
            return true;
        }

        public void WriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings target)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(target, nameof(target));

            DoWriteSettingsTo(connectionInfo, target);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the command, if one was built, together with the view model.
                this.DisposeField(ref __refreshCommand);
            }
            base.Dispose(disposing);
        }
    }
}
