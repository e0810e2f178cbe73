using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Settings;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Maps OpenAccess backends to provider names and builds backend configurations.
    /// </summary>
    public interface IBackendService
    {
        #region Methods

        /// <summary>
        /// Creates the default configuration for the specified data context provider.
        /// </summary>
        /// <param name="providerName">The fully qualified provider name, e.g. "Telerik.OpenAccess.Data.MsSqlProvider, Telerik.OpenAccess.35.Extensions".</param>
        BackendConfiguration CreateDefaultConfigurationForProvider(string providerName);

        /// <summary>
        /// Creates the default configuration for the specified backend.
        /// </summary>
        /// <param name="backend">The backend.</param>
        /// <param name="providerName">The name of the provider you want to use. Can be <c>null</c>.</param>
        BackendConfiguration CreateDefaultConfigurationForBackend(Backend backend, string providerName = null);

        BackendConfiguration GetBackendConfiguration(BackendSettings backendSettings, IDatabaseInfo databaseInfo);

        /// <summary>
        /// One backend can map to several providers.
        /// </summary>
        ILookup<Backend, BackendProviderMapping> GetBackendProviderMap();

        BackendProviderMapping[] GetProviderMappingsForBackend(Backend backend);

        Backend[] GetSupportedBackends();

        bool IsBackendSupported(Backend backend);

        bool TryGetBackendFromConfigurationName(string backendConfigName, out Backend backend);

        /// <summary>
        /// Returns false when the backend has no default provider.
        /// </summary>
        bool TryGetDefaultProviderForBackend(Backend backend, out string defaultProviderName);

        #endregion
    }
}
