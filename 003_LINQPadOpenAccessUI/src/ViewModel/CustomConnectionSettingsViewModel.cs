/*
 * Backs the connection option that uses a user-supplied connection string, optionally encrypted
 * through the connection info. Loading decrypts a stored encrypted string and turns the encryption
 * option on. Writing encrypts a non-blank string when the option is on and replaces the driver's
 * connection settings with a new instance. Refreshing does nothing, and every provider is
 * accepted.
 */
using System.Diagnostics;
using System.Linq.Expressions;
using FluentValidation;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    public class CustomConnectionSettingsViewModel : ConnectionSettingsViewModel<CustomConnectionSettingsViewModel>
    {
        /// <summary>
        /// Passed to the base constructor as this option's name and description.
        /// </summary>
        public const string DefaultName = "custom";

        public const string DefaultDescription = "uses a custom connection string for the connection";

        #region Fields (2)

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _connectionString;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _encryptConnectionString;

        #endregion Fields

        #region Constructors (1)

        public CustomConnectionSettingsViewModel(IValidator<CustomConnectionSettingsViewModel> validator)
            : base(DefaultName, DefaultDescription, validator)
        {
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Gets or sets a value indicating whether to encrypt the connection string
        /// of the generated connection.
        /// </summary>
        public bool EncryptConnectionString
        {
            get
            {
                return _encryptConnectionString;
            }
            set
            {
                if (_encryptConnectionString != value)
                {
                    _encryptConnectionString = value;
                    OnPropertyChanged(() => EncryptConnectionString);
                }
            }
        }

        public bool HasConnectionString
        {
            get
            {
                // A whitespace-only string counts as no connection string.
                return !string.IsNullOrWhiteSpace(_connectionString);
            }
        }

        /// <summary>
        /// Gets or sets the connection string to use for the connection.
        /// </summary>
        public string? ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                if (_connectionString != value)
                {
                    _connectionString = value;
                    OnPropertyChanged(() => ConnectionString);
                    OnPropertyChanged(() => HasConnectionString);
                    // Only a connection string change calls Invalidate; toggling encryption does
                    // not.
                    Invalidate();
                }
            }
        }

        #endregion Properties

        protected override bool CanRefresh()
        {
            // Nothing here needs reloading, and Refresh below is empty.
            return false;
        }

        public override bool IsProviderSupported(string? providerName)
        {
            // Accepts every provider name, including null.
            return true;
        }

        protected override void DoLoadSettingsFrom(IConnectionInfo connectionInfo, DriverSettings driverSettings)
        {
            string? connectionString = connectionInfo.DatabaseInfo.CustomCxString;
            // Decrypts only when the stored flag is set and the string is non-blank. A blank
            // string leaves EncryptConnectionString at its current value even if the stored flag
            // is set.
            if (connectionInfo.DatabaseInfo.EncryptCustomCxString && !string.IsNullOrWhiteSpace(connectionString))
            {
                connectionString = connectionInfo.Decrypt(connectionString);
                EncryptConnectionString = true;
            }
            ConnectionString = connectionString;
        }

        protected override void DoWriteSettingsTo(IConnectionInfo connectionInfo, DriverSettings driverSettings)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(driverSettings, nameof(driverSettings));

            string connectionString = ConnectionString;
            // A blank string is stored as is, while the encryption flag below is still written as
            // chosen.
            if (!string.IsNullOrWhiteSpace(connectionString) && EncryptConnectionString)
            {
                connectionString = connectionInfo.Encrypt(connectionString);
            }

            // Each write replaces Connection with a new ConnectionSettings, dropping whatever it
            // held before.
            driverSettings.Connection = new ConnectionSettings();
            connectionInfo.DatabaseInfo.EncryptCustomCxString = EncryptConnectionString;
            connectionInfo.DatabaseInfo.CustomCxString = connectionString;
        }

        public override void Refresh()
        {
        }
    }
}
