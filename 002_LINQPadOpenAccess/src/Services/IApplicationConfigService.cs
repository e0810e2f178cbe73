using LINQPad.OpenAccess.Data;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Reads connection entries from a .NET application config file.
    /// </summary>
    public interface IApplicationConfigService
    {
        #region Methods

        /// <summary>
        /// Gets all predefined (i.e. non-file/URL based) connections from the specified .NET application config file.
        /// </summary>
        /// <param name="appConfigFilePath">The configuration file path.</param>
        PredefinedConnectionData[] GetPredefinedConnections(string appConfigFilePath);

        /// <summary>
        /// Tries to get the predefined (i.e. non-file/URL based) connections from the specified .NET application config file.
        /// </summary>
        /// <param name="appConfigFilePath">The configuration file path.</param>
        bool TryGetPredefinedConnections(string appConfigFilePath, out PredefinedConnectionData[] predefinedConnections);

        #endregion
    }
}
