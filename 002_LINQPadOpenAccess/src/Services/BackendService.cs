/*
 * Maps each OpenAccess Backend to the ADO.NET provider names it accepts, and builds
 * BackendConfiguration objects from those mappings. The mapping table comes from the overridable
 * GetBackendProviderMappings. It is grouped by Backend into a lookup on first use and shared by
 * every query method. Selection works by backend, optionally narrowed by provider name, or by
 * provider name alone. Each route ends in CreateDefaultBackendConfiguration, so a subclass can
 * change both the table and the resulting configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

 

using System.Reflection;

using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess;

using LINQPad.OpenAccess.Data;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services
{
    public class BackendService : IBackendService
    {
        /// <summary>
        /// Built lazily so that a subclass's override of GetBackendProviderMappings is not called
        /// from the base constructor. It is evaluated once; later changes in the override are not
        /// seen.
        /// </summary>
        private readonly Lazy<ILookup<Backend, BackendProviderMapping>> _backendProviderMap;


        /// <summary>
        /// Copies only the backend configuration name and provider name into a fresh configuration;
        /// every other setting keeps the BackendConfiguration defaults.
        /// </summary>
        protected virtual BackendConfiguration CreateDefaultBackendConfiguration(BackendProviderMapping mapping)
        {
            Guard.ArgumentNotNull(mapping, "mapping");

            return new BackendConfiguration()
            {
                Backend = mapping.BackendConfigName,
                ProviderName = mapping.ProviderName
            };
        }

        /// <summary>
        /// A backend may appear several times, once per accepted provider. At most one entry per
        /// backend should carry isDefault, because callers take the first default they find.
        /// </summary>
        protected virtual IEnumerable<BackendProviderMapping> GetBackendProviderMappings()
        {
            yield return new BackendProviderMapping(Backend.ADS, "ads", "Advantage.Data.Provider");
            yield return new BackendProviderMapping(Backend.Firebird, "firebird", "FirebirdSql.Data.FirebirdClient", isDefault: true);
            yield return new BackendProviderMapping(Backend.MSSQL, "mssql", "System.Data.SqlClient", isDefault: true);
            yield return new BackendProviderMapping(Backend.MySql, "mysql", "MySql.Data.MySqlClient", isDefault: true);
            yield return new BackendProviderMapping(Backend.Oracle, "oracle", "System.Data.OracleClient", isDefault: true);
            yield return new BackendProviderMapping(Backend.Postgres, "postgresql", "Npgsql", isDefault: true);
            yield return new BackendProviderMapping(Backend.SybaseAsa, "sqlanywhere", "iAnywhere.Data.SQLAnywhere", isDefault: true);
            // SqlCE has four entries. Only the 4.0 System.Data.SqlServerCe provider is the
            // default, so omitting the provider name selects it.
            yield return new BackendProviderMapping(Backend.SqlCE, "sqlce", "Microsoft.SqlServerCe.Client.3.5");
            yield return new BackendProviderMapping(Backend.SqlCE, "sqlce", "System.Data.SqlServerCe.3.5");
            yield return new BackendProviderMapping(Backend.SqlCE, "sqlce", "Microsoft.SqlServerCe.Client.4.0");
            yield return new BackendProviderMapping(Backend.SqlCE, "sqlce", "System.Data.SqlServerCe.4.0", isDefault: true);
            yield return new BackendProviderMapping(Backend.Sqlite, "sqlite", "System.Data.SQLite", isDefault: true);
            yield return new BackendProviderMapping(Backend.VistaDB, "vistadb", "System.Data.VistaDB");
        }

        protected ILookup<Backend, BackendProviderMapping> BackendProviderMap { get { return _backendProviderMap.Value; } }


        public BackendService()
        {
            // ToLookup groups the entries by Backend while keeping their order, so "first default"
            // and "first match" below follow the yield order.
            _backendProviderMap = new Lazy<ILookup<Backend, BackendProviderMapping>>(() => GetBackendProviderMappings().ToLookup(e => e.Backend));
        }

        public BackendConfiguration CreateDefaultConfigurationForBackend(Backend backend, string providerName = null)
        {
            // The lookup indexer returns an empty sequence, not an exception, for a backend that
            // has no entries.
            var availableProviderMappings = BackendProviderMap[backend];

            if (!availableProviderMappings.Any())
                throw new NotSupportedException(string.Format("The backend '{0}' is not supported !", backend));

            BackendProviderMapping selectedProviderMapping;
            // With no provider name, the default entry wins. A backend with a single non-default
            // entry (ADS, VistaDB) still resolves through Single.
            if (string.IsNullOrWhiteSpace(providerName))
            {
                var defaultMapping = availableProviderMappings.FirstOrDefault(e => e.IsDefault);
                // Only a backend with several entries and none marked default is ambiguous.
                if (defaultMapping == null && availableProviderMappings.Count() > 1)
                    throw new AmbiguousMatchException(string.Format("No default mapping for backend '{0}' configured and multiple matches found: {1}", 
                        backend, string.Join("\n -", availableProviderMappings.Select(m => m.ProviderName))));

                selectedProviderMapping = defaultMapping ?? availableProviderMappings.Single();
            }
            else if ((selectedProviderMapping = availableProviderMappings.FirstOrDefault(e => e.ProviderName == providerName)) == null)
                throw new InvalidOperationException(string.Format("The provider '{0}' is not registered for backend '{1}' !", providerName, backend));

            return CreateDefaultBackendConfiguration(selectedProviderMapping);
        }

        public BackendConfiguration CreateDefaultConfigurationForProvider(string providerName)
        {
            Guard.ArgumentNotNullOrEmpty(providerName, "providerName");

            // Searches all backends with a case-sensitive match. For example,
            // "System.Data.SqlServerCe.3.5" yields the SqlCE configuration with backend name
            // "sqlce".
            BackendProviderMapping providerMapping = BackendProviderMap.SelectMany(m => m).FirstOrDefault(m => providerName.Equals(m.ProviderName));

            if (providerMapping == null)
                throw new InvalidOperationException(string.Format("No backend registered for provider '{0}' !", providerName));

            return CreateDefaultBackendConfiguration(providerMapping);
        }

        public BackendConfiguration GetBackendConfiguration(BackendSettings backendSettings, IDatabaseInfo databaseInfo)
        {
            Guard.ArgumentNotNull(backendSettings, "backendSettings");
            Guard.ArgumentNotNull(backendSettings.Backend, "backendSettings.Backend");
            Guard.ArgumentNotNull(databaseInfo, "databaseInfo");

            // Backend is nullable in the settings, hence the guard and .Value. A blank
            // databaseInfo.Provider falls back to the backend's default provider.
            return CreateDefaultConfigurationForBackend(backendSettings.Backend.Value, databaseInfo.Provider);
        }

        public ILookup<Backend, BackendProviderMapping> GetBackendProviderMap()
        {
            return BackendProviderMap;
        }

        public BackendProviderMapping[] GetProviderMappingsForBackend(Backend backend)
        {
            return BackendProviderMap[backend].ToArray();
        }

        public Backend[] GetSupportedBackends()
        {
            // Returns one entry per backend that has at least one mapping, never duplicates.
            return BackendProviderMap.Select(c => c.Key).ToArray();
        }

        public bool IsBackendSupported(Backend backend)
        {
            return BackendProviderMap.Contains(backend);
        }

        public bool TryGetBackendFromConfigurationName(string backendConfigName, out Backend backend)
        {
            // Pre-set so the out parameter has a value on the blank-name path.
            backend = Backend.MSSQL;

            if (!string.IsNullOrWhiteSpace(backendConfigName))
            {
                // The configuration-name match is case-sensitive; for example, "postgresql" gives
                // Backend.Postgres. If nothing matches, Enum.TryParse tries the enum member name
                // ignoring case, such as "Postgres" or "mssql". When that fails, the out value is
                // whatever TryParse leaves, not the pre-set MSSQL.
                var compatibleProviderMapping = BackendProviderMap.SelectMany(m => m).Where(m => backendConfigName.Equals(m.BackendConfigName))
                    .FirstOrDefault();

                if (compatibleProviderMapping != null)
                {
                    backend = compatibleProviderMapping.Backend;
                    return true;
                }
                else if (Enum.TryParse<Backend>(backendConfigName, ignoreCase: true, result: out backend))
                    return true;
            }

            return false;
        }

        public bool TryGetDefaultProviderForBackend(Backend backend, out string defaultProviderName)
        {
            defaultProviderName = null;

            // A single entry is returned whether or not it is flagged default. With several
            // entries, the first one flagged default is used. A backend with no entries, or
            // several and no default, yields false.
            var providerMappings = BackendProviderMap[backend].ToArray();

            if (providerMappings.Length == 1)
                defaultProviderName = providerMappings[0].ProviderName;
            else if (providerMappings.Length > 1)
                defaultProviderName = providerMappings.Where(m => m.IsDefault)
                    .Select(m => m.ProviderName).FirstOrDefault();

            return !string.IsNullOrWhiteSpace(defaultProviderName);
        }
    }
}
