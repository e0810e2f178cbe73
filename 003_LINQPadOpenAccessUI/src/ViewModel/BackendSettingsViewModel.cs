/*
 * Keeps two backend and provider pairs: a default pair set from the selected context type and a
 * pair the user picks. UseDefaultBackend decides which pair Backend and ProviderName expose.
 * Picking a backend fills Providers from the backend service and keeps or replaces the selected
 * provider. Each change raises notifications for all dependent properties and calls Invalidate,
 * which validates this part and then lets the owner revalidate the dialog. SetDefaultBackend
 * resets the use-default flag, so it must run before TryLoadSettingsFrom or it overwrites a loaded
 * explicit choice.
 */
using System.Linq;
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using Telerik.OpenAccess;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// View model for the backend and provider: either the default backend of the selected context
    /// type or one chosen by the user.
    /// </summary>
    public class BackendSettingsViewModel : DriverSubSettingsViewModelBase<BackendSettingsViewModel>, IPersistableSettingsViewModel<DriverSettings>
    {
        private readonly IBackendService _backendService;
        private Backend? _defaultBackend;
        private string? _defaultProviderName;
        private Backend? _selectedBackend;
        private string? _selectedProvider;
        /// <summary>
        /// Provider names mapped to the selected backend; an empty array when no backend is
        /// selected.
        /// </summary>
        private string[] _providers = new string[0];
        /// <summary>
        /// The raw use-default flag; the public property also requires that a default exists.
        /// </summary>
        private bool _useDefaultBackend;

        public BackendSettingsViewModel(IBackendService backendService, IValidator<BackendSettingsViewModel> validator)
            : base(validator)
        {
            Guard.ArgumentNotNull(backendService, nameof(backendService));
            _backendService = backendService;
        }

        public Backend[] Backends
        {
            get
            {
                return _backendService.GetSupportedBackends();
            }
        }

        public string[] Providers
        {
            get
            {
                return _providers;
            }
        }

        public Backend? DefaultBackend
        {
            get
            {
                return _defaultBackend;
            }
        }

        public string? DefaultProviderName
        {
            get
            {
                return _defaultProviderName;
            }
        }

        public bool CanUseDefaultBackend
        {
            get
            {
                // A default exists when either part is known; for example, a null backend with
                // provider "x" still counts.
                return _defaultBackend != null || !string.IsNullOrWhiteSpace(_defaultProviderName);
            }
        }

        public bool UseDefaultBackend
        {
            get
            {
                // Reads false whenever no default exists, whatever the flag holds.
                return CanUseDefaultBackend && _useDefaultBackend;
            }
            set
            {
                if (_useDefaultBackend != value)
                {
                    _useDefaultBackend = value;
                    OnBackendChanged();
                }
            }
        }

        /// <summary>
        /// Choosing a backend lists its providers and keeps the provider if the backend has it,
        /// else takes the backend's default provider.
        /// </summary>
        public Backend? SelectedBackend
        {
            get
            {
                return _selectedBackend;
            }
            set
            {
                if (_selectedBackend != value)
                {
                    _selectedBackend = value;
                    _providers = value == null
                        ? new string[0]
                        : _backendService.GetProviderMappingsForBackend(value.Value).Select(m => m.ProviderName).ToArray();
                    OnPropertyChanged(() => Providers);

                    // A provider that the new backend also maps is kept. Otherwise the backend's
                    // default provider replaces it, and that is null when no backend is selected.
                    if (!_providers.Contains(_selectedProvider))
                    {
                        string? defaultProviderName = null;
                        if (value != null)
                        {
                            // The return value is not checked, so the provider becomes whatever
                            // the backend service leaves in the out value.
                            _backendService.TryGetDefaultProviderForBackend(value.Value, out defaultProviderName);
                        }
                        _selectedProvider = defaultProviderName;
                        OnPropertyChanged(() => SelectedProvider);
                    }
                    OnBackendChanged();
                }
            }
        }

        public string? SelectedProvider
        {
            get
            {
                return _selectedProvider;
            }
            set
            {
                if (_selectedProvider != value)
                {
                    _selectedProvider = value;
                    OnBackendChanged();
                }
            }
        }

        /// <summary>
        /// The backend in use: the default one or the chosen one.
        /// </summary>
        public Backend? Backend
        {
            get
            {
                return UseDefaultBackend ? _defaultBackend : _selectedBackend;
            }
        }

        /// <summary>
        /// The provider in use: the default one or the chosen one.
        /// </summary>
        public string? ProviderName
        {
            get
            {
                return UseDefaultBackend ? _defaultProviderName : _selectedProvider;
            }
        }

        private void OnBackendChanged()
        {
            // Backend, ProviderName and CanUseDefaultBackend derive from several fields, so every
            // field change raises all of them together before revalidating.
            OnPropertyChanged(() => SelectedBackend);
            OnPropertyChanged(() => SelectedProvider);
            OnPropertyChanged(() => UseDefaultBackend);
            OnPropertyChanged(() => CanUseDefaultBackend);
            OnPropertyChanged(() => Backend);
            OnPropertyChanged(() => ProviderName);
            Invalidate();
        }

        /// <summary>
        /// Takes the context type's default backend and provider (both may be null) and turns the
        /// default on when there is one.
        /// </summary>
        public void SetDefaultBackend(Backend? backend, string? providerName)
        {
            _defaultBackend = backend;
            _defaultProviderName = providerName;
            // Turns the default on exactly when one exists, which discards any explicit choice
            // made before.
            _useDefaultBackend = CanUseDefaultBackend;
            OnPropertyChanged(() => DefaultBackend);
            OnPropertyChanged(() => DefaultProviderName);
            OnBackendChanged();
        }

        /// <summary>
        /// A saved explicit backend is restored with the connection's provider; otherwise the
        /// default backend is used when there is one.
        /// </summary>
        public bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings source)
        {
            if (connectionInfo is null || source is null)
            {
                return false;
            }

            var backendSettings = source.Backend;
            // Matches only non-null settings saved as not default that have a backend value.
            // Anything else, including missing backend settings, falls back to the default.
            if (backendSettings is { IsDefault: false, Backend: { } })
            {
                // The flag is cleared first, and the provider is set after the backend because
                // selecting a backend may replace the provider.
                UseDefaultBackend = false;
                SelectedBackend = backendSettings.Backend;
                // The provider comes from the connection's database info, which is where
                // WriteSettingsTo stores it.
                SelectedProvider = connectionInfo.DatabaseInfo.Provider;
            }
            else
            {
                // Has no effect when no default exists, since the getter also requires
                // CanUseDefaultBackend.
                UseDefaultBackend = true;
            }
            return true;
        }

        public void WriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings target)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(target, nameof(target));

            if (target.Backend is null)
            {
                target.Backend = new BackendSettings();
            }
            // Writes the effective pair, so with the default in use the default backend is stored.
            // IsDefault records the choice for the next load.
            target.Backend.IsDefault = UseDefaultBackend;
            target.Backend.Backend = Backend;
            connectionInfo.DatabaseInfo.Provider = ProviderName;
        }
    }
}
