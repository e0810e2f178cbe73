/*
 * Resolves a connection string by looking up a named connection in the application config file
 * given by the LINQPad connection. The lookup goes through the injected IApplicationConfigService.
 * The builder only accepts PredefinedConnectionSettings. It fails with an exception at each
 * missing piece: connection name, config path, any predefined connections, the named entry, or a
 * matching provider. It never falls back to another source.
 */
using System;
using System.Linq;

using System.Diagnostics;
using System.IO;

using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services.Builders
{
    public class PredefinedConnectionStringBuilder : IConnectionStringBuilder
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IApplicationConfigService _appConfigService;

        public PredefinedConnectionStringBuilder(IApplicationConfigService appConfigService)
        {
            Guard.ArgumentNotNull(appConfigService, "appConfigService");

            _appConfigService = appConfigService;
        }

        public bool CanBuildConnectionStringFor(string providerName, ConnectionSettings connectionSettings = null)
        {
            // providerName is ignored here; only the settings type decides. Null settings give
            // false.
            return connectionSettings is PredefinedConnectionSettings;
        }

        public string BuildConnectionString(string providerName, IConnectionInfo connectionInfo, ConnectionSettings connectionSettings)
        {
            Guard.ArgumentNotNullOrEmpty(providerName, "providerName");
            Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
            Guard.ArgumentNotNull(connectionSettings, "connectionSettings");

            // Checked again because BuildConnectionString can be called without asking
            // CanBuildConnectionStringFor first.
            PredefinedConnectionSettings predefinedSettings = connectionSettings as PredefinedConnectionSettings;
            if (predefinedSettings == null)
                throw new NotSupportedException(string.Format("The connection settings type '{0}' is not supported by this builder instance ! (Type: {1})", 
                    connectionSettings.GetType().FullName, this.GetType().FullName));

            if (string.IsNullOrWhiteSpace(predefinedSettings.ConnectionName))
                throw new InvalidOperationException("The predefined settings have no connection name set !");

            // The connection name alone is not enough; the config file path must also be set on
            // the LINQPad connection.
            if (string.IsNullOrWhiteSpace(connectionInfo.AppConfigPath)) 
                throw new InvalidOperationException("No application config file configured/specified !");

            var availablePredefinedConnections = _appConfigService.GetPredefinedConnections(connectionInfo.AppConfigPath);
            if (availablePredefinedConnections == null || availablePredefinedConnections.Length == 0)
                throw new InvalidOperationException(string.Format("The application config file doesn't contain any predefined connection ! (File: {0})", 
                    connectionInfo.AppConfigPath));

            // Names are compared case-sensitively, and the first entry with that name is used.
            var selectedPredefinedConnection = availablePredefinedConnections.FirstOrDefault(p => predefinedSettings.ConnectionName.Equals(p.Name));
            if (selectedPredefinedConnection == null)
                throw new InvalidOperationException(string.Format("The application config file contains no predefined connection named '{0}' doesn't contain any predefined connection ! (File: {1})", 
                    predefinedSettings.ConnectionName, connectionInfo.AppConfigPath));

            // The provider check is skipped when the config entry names no provider. Otherwise it
            // must equal the requested provider exactly, case included.
            if (!string.IsNullOrWhiteSpace(selectedPredefinedConnection.ProviderName) && !providerName.Equals(selectedPredefinedConnection.ProviderName))
                throw new InvalidOperationException(string.Format("The requested provider '{0}' differs from the one provided by the application config '{1}' !", 
                    providerName, selectedPredefinedConnection.ProviderName));

            // Returned as stored in the config entry, with no provider-specific rewriting.
            return selectedPredefinedConnection.ConnectionString;
        }
    }
}
