using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Provides a builder class to create valid connection strings.
    /// </summary>
    public interface IConnectionStringBuilder
    {
        /// <summary>
        /// Connection settings are optional, so this can be asked from the provider name alone.
        /// </summary>
        bool CanBuildConnectionStringFor(string providerName, ConnectionSettings connectionSettings = null);

        string BuildConnectionString(string providerName, IConnectionInfo connectionInfo, ConnectionSettings connectionSettings = null);
    }
}
