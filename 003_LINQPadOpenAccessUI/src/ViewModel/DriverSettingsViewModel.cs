using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Root view model of the connection dialog: the basic settings, the backend settings and the
    /// connection settings host, loaded from and written to the driver settings and the connection.
    /// </summary>
    public class DriverSettingsViewModel : ViewModelBase, IPersistableSettingsViewModel<DriverSettings>
    {
        private BasicSettingsViewModel _basicSettings;
        private BackendSettingsViewModel _backendSettings;
        private ConnectionSettingsHostViewModel _connectionSettingsHost;
        private string[] _validationErrors = new string[0];
        private bool _isValidating;

        public DriverSettingsViewModel(
            BasicSettingsViewModel basicSettings,
            BackendSettingsViewModel backendSettings,
            ConnectionSettingsHostViewModel connectionSettingsHost)
        {
            Guard.ArgumentNotNull(basicSettings, nameof(basicSettings));
            Guard.ArgumentNotNull(backendSettings, nameof(backendSettings));
            Guard.ArgumentNotNull(connectionSettingsHost, nameof(connectionSettingsHost));

            _basicSettings = basicSettings;
            _backendSettings = backendSettings;
            _connectionSettingsHost = connectionSettingsHost;

            // The backend settings come first, as the basic settings pass them the context type's
            // default backend as soon as they get their owner.
            _backendSettings.Owner = this;
            _connectionSettingsHost.Owner = this;
            _basicSettings.Owner = this;
        }

        public BasicSettingsViewModel BasicSettings
        {
            get
            {
                return _basicSettings;
            }
        }

        public BackendSettingsViewModel BackendSettings
        {
            get
            {
                return _backendSettings;
            }
        }

        public ConnectionSettingsHostViewModel ConnectionSettingsHost
        {
            get
            {
                return _connectionSettingsHost;
            }
        }

        /// <summary>
        /// The messages of all parts, as of the last validation.
        /// </summary>
        public string[] ValidationErrors
        {
            get
            {
                return _validationErrors;
            }
        }

        public bool IsValid
        {
            get
            {
                return _validationErrors.Length == 0;
            }
        }

        /// <summary>
        /// Called by a part after it changed: the connection host follows the provider and the
        /// constructor choice, then all parts are validated again.
        /// </summary>
        internal void OnSettingsInvalidated()
        {
            if (_isValidating)
            {
                return;
            }
            _isValidating = true;
            try
            {
                _connectionSettingsHost.OnOwnerSettingsChanged();
                Validate();
            }
            finally
            {
                _isValidating = false;
            }
        }

        /// <summary>
        /// Validates every part and collects their messages.
        /// </summary>
        public bool Validate()
        {
            var connectionSettings = _connectionSettingsHost.ConnectionSettings;
            _basicSettings.Validate();
            _backendSettings.Validate();
            _connectionSettingsHost.Validate();
            connectionSettings?.Validate();

            var errors = _basicSettings.ValidationErrors
                .Concat(_backendSettings.ValidationErrors)
                .Concat(_connectionSettingsHost.ValidationErrors);
            if (connectionSettings != null && _connectionSettingsHost.ConnectionSettingsAreRequired)
            {
                errors = errors.Concat(connectionSettings.ValidationErrors);
            }
            _validationErrors = errors.ToArray();
            OnPropertyChanged(() => ValidationErrors);
            OnPropertyChanged(() => IsValid);
            return IsValid;
        }

        /// <summary>
        /// Loads the basic settings first (they choose the context type and its default backend),
        /// then the backend and the connection.
        /// </summary>
        public bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings source)
        {
            if (connectionInfo is null || source is null)
            {
                return false;
            }

            bool loaded = _basicSettings.TryLoadSettingsFrom(connectionInfo, source);
            loaded &= _backendSettings.TryLoadSettingsFrom(connectionInfo, source);
            _connectionSettingsHost.TryLoadSettingsFrom(connectionInfo, source);
            OnSettingsInvalidated();
            return loaded;
        }

        public void WriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings target)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(target, nameof(target));

            _basicSettings.WriteSettingsTo(connectionInfo, target);
            _backendSettings.WriteSettingsTo(connectionInfo, target);
            _connectionSettingsHost.WriteSettingsTo(connectionInfo, target);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeField(ref _basicSettings);
                this.DisposeField(ref _backendSettings);
                this.DisposeField(ref _connectionSettingsHost);
            }
            base.Dispose(disposing);
        }
    }
}
