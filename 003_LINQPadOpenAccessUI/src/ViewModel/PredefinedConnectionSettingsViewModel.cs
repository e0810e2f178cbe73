/*
 * Offers the named connection strings of the application config file chosen in the basic settings,
 * and stores the chosen name as PredefinedConnectionSettings. Refresh reads the file again through
 * the application config service and fills PredefinedConnections. The refresh command is enabled
 * only when the basic settings report that the path exists. Loading refreshes first, so the list
 * is current before the saved name is set. Each change of the name or the list calls Invalidate,
 * which validates this part and lets the owner revalidate the dialog.
 */
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Connection settings that name a connection string of the application config file chosen in
    /// the basic settings.
    /// </summary>
    public class PredefinedConnectionSettingsViewModel : ConnectionSettingsViewModel<PredefinedConnectionSettingsViewModel>
    {
        /// <summary>
        /// Passed to the base class as Name and Description.
        /// </summary>
        public const string DefaultName = "predefined";

        public const string DefaultDescription = "uses a named connection string of the application config file";

        private readonly IApplicationConfigService _applicationConfigService;
        private PredefinedConnectionData[] _predefinedConnections = new PredefinedConnectionData[0];
        private string? _connectionName;

        public PredefinedConnectionSettingsViewModel(IApplicationConfigService applicationConfigService, IValidator<PredefinedConnectionSettingsViewModel> validator)
            : base(DefaultName, DefaultDescription, validator)
        {
            Guard.ArgumentNotNull(applicationConfigService, nameof(applicationConfigService));
            _applicationConfigService = applicationConfigService;
        }

        /// <summary>
        /// The connection strings of the application config file, as of the last refresh.
        /// </summary>
        public PredefinedConnectionData[] PredefinedConnections
        {
            get
            {
                return _predefinedConnections;
            }
        }

        public string? ConnectionName
        {
            get
            {
                return _connectionName;
            }
            set
            {
                // Ordinal string comparison; setting the same name again raises no notification
                // and no validation.
                if (_connectionName != value)
                {
                    _connectionName = value;
                    OnPropertyChanged(() => ConnectionName);
                    Invalidate();
                }
            }
        }

        private string? AppConfigFilePath
        {
            get
            {
                return Owner?.BasicSettings?.AppConfigFilePath;
            }
        }

        protected override bool CanRefresh()
        {
            // Without an owner or basic settings this is false, which disables the refresh
            // command.
            return Owner?.BasicSettings?.AppConfigFilePathExists ?? false;
        }

        protected override bool CanLoadSettingsFrom(DriverSettings driverSettings)
        {
            // Only connections saved as predefined load here, and that decides whether the host
            // picks this view model.
            return driverSettings.Connection is PredefinedConnectionSettings;
        }

        /// <summary>
        /// Reads the connection strings of the application config file again; none when it can't
        /// be read.
        /// </summary>
        public override void Refresh()
        {
            // A blank path skips the service entirely.
            if (string.IsNullOrWhiteSpace(AppConfigFilePath) ||
                !_applicationConfigService.TryGetPredefinedConnections(AppConfigFilePath, out var predefinedConnections))
            {
                // On failure the out value is dropped, so nothing the service left in it is shown.
                predefinedConnections = null;
            }
            // An empty array instead of null keeps PredefinedConnections non-null.
            _predefinedConnections = predefinedConnections ?? new PredefinedConnectionData[0];
            OnPropertyChanged(() => PredefinedConnections);
            Invalidate();
        }

        protected override void DoLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings driverSettings)
        {
            Refresh();
            // The cast holds because the base calls this only after CanLoadSettingsFrom confirmed
            // the connection type.
            ConnectionName = ((PredefinedConnectionSettings)driverSettings.Connection).ConnectionName;
        }

        protected override void DoWriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings driverSettings)
        {
            // Replaces any connection object of another kind; a null name is written as it is.
            driverSettings.Connection = new PredefinedConnectionSettings { ConnectionName = ConnectionName };
        }
    }
}
