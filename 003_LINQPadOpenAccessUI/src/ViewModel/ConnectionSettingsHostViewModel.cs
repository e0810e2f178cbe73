using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Holds the ways to give the connection and the one chosen. No connection is needed while
    /// the context is built with its default constructor.
    /// </summary>
    public class ConnectionSettingsHostViewModel : DriverSubSettingsViewModelBase<ConnectionSettingsHostViewModel>, IPersistableSettingsViewModel<DriverSettings>
    {
        private readonly IConnectionSettingsViewModel[] _allConnectionSettings;
        private IConnectionSettingsViewModel? _connectionSettings;

        public ConnectionSettingsHostViewModel(IEnumerable<IConnectionSettingsViewModel> connectionSettings, IValidator<ConnectionSettingsHostViewModel> validator)
            : base(validator)
        {
            Guard.ArgumentNotNull(connectionSettings, nameof(connectionSettings));
            _allConnectionSettings = connectionSettings.ToArray();
        }

        /// <summary>
        /// The connection settings that support the provider chosen in the backend settings.
        /// </summary>
        public IConnectionSettingsViewModel[] AvailableConnectionSettings
        {
            get
            {
                var providerName = Owner?.BackendSettings?.ProviderName;
                return _allConnectionSettings.Where(c => c.IsProviderSupported(providerName)).ToArray();
            }
        }

        public IConnectionSettingsViewModel? ConnectionSettings
        {
            get
            {
                return _connectionSettings;
            }
            set
            {
                if (!ReferenceEquals(_connectionSettings, value))
                {
                    _connectionSettings = value;
                    OnPropertyChanged(() => ConnectionSettings);
                    // The chosen connection settings start from fresh data, e.g. the config file's
                    // connection strings.
                    value?.Refresh();
                    Invalidate();
                }
            }
        }

        public bool ConnectionSettingsAreRequired
        {
            get
            {
                return !(Owner?.BasicSettings?.UseDefaultConstructor ?? false);
            }
        }

        /// <summary>
        /// Tells the view that the provider or the constructor choice may have changed.
        /// </summary>
        internal void OnOwnerSettingsChanged()
        {
            OnPropertyChanged(() => AvailableConnectionSettings);
            OnPropertyChanged(() => ConnectionSettingsAreRequired);
            if (_connectionSettings != null && !_connectionSettings.IsProviderSupported(Owner?.BackendSettings?.ProviderName))
            {
                ConnectionSettings = AvailableConnectionSettings.FirstOrDefault();
            }
        }

        protected override void OnOwnerChanged(DriverSettingsViewModel? newOwner, DriverSettingsViewModel? oldOwner)
        {
            base.OnOwnerChanged(newOwner, oldOwner);
            foreach (var connectionSettings in _allConnectionSettings)
            {
                connectionSettings.Owner = newOwner;
            }
        }

        /// <summary>
        /// Every connection settings view model loads what it knows; the first that loads is chosen.
        /// </summary>
        public bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings source)
        {
            if (connectionInfo is null || source is null)
            {
                return false;
            }

            IConnectionSettingsViewModel? loaded = null;
            foreach (var connectionSettings in AvailableConnectionSettings)
            {
                if (connectionSettings.TryLoadSettingsFrom(connectionInfo, source) && loaded == null)
                {
                    loaded = connectionSettings;
                }
            }
            ConnectionSettings = loaded;
            return loaded != null;
        }

        /// <summary>
        /// Writes the chosen connection settings only when a connection is required.
        /// </summary>
        public void WriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings target)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(target, nameof(target));

            if (ConnectionSettingsAreRequired && _connectionSettings != null)
            {
                _connectionSettings.WriteSettingsTo(connectionInfo, target);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var connectionSettings in _allConnectionSettings.OfType<System.IDisposable>())
                {
                    connectionSettings.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
