/*
 * Gathers what is needed to construct an OpenAccess data context for LINQPad: a backend
 * configuration, a connection string and a metadata source, plus the metadata model and the
 * constructor signature that goes with them. GetContextInitializationData adapts the context type
 * once, resolves the backend configuration first, uses its provider name to resolve the connection
 * string, and then resolves the metadata source. Any piece that cannot be resolved raises
 * InvalidOperationException. The four injected collaborators are read-only and shared by every
 * call.
 */
using System;
using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Metadata;
using LINQPad.OpenAccess.Metadata.Reflection;
using LINQPad.OpenAccess.Metadata.Reflection.Adapters;
using LINQPad.OpenAccess.Settings;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Services
{
	public class DataContextInitializationService : IDataContextInitializationService
	{
		private readonly IAssemblyParser _assemblyParser;
		private readonly IContextTypeInfoAdapter _contextTypeInfoAdapter;
		private readonly IConnectionStringBuilderFactory _connectionStringBuilderFactory;
		private readonly IBackendService _backendService;

		/// <summary>
		/// Tries three sources in turn: an explicit non-default backend from the settings, then the
		/// context type's default configuration, then a fresh default configuration for the
		/// manually configured provider. Returns null if all three fail, and the caller turns that
		/// into an exception. Example: if Backend is null, there is no default configuration and
		/// Provider is "P", the result comes from CreateDefaultConfigurationForProvider("P").
		/// </summary>
		protected BackendConfiguration ResolveBackendConfiguration(IContextTypeInfo contextTypeInfo, DriverSettings driverSettings, IDatabaseInfo databaseInfo)
		{
			BackendConfiguration backendConfiguration = null;
			if (driverSettings.Backend != null && !driverSettings.Backend.IsDefault)
				backendConfiguration = _backendService.GetBackendConfiguration(driverSettings.Backend, databaseInfo);
			if (backendConfiguration == null && contextTypeInfo.DefaultBackendConfiguration != null)
			{
				// A blank manual provider skips this check. Otherwise the names must match
				// exactly, since string.Equals is ordinal and case-sensitive.
				if (!string.IsNullOrWhiteSpace(databaseInfo.Provider) && !databaseInfo.Provider.Equals(contextTypeInfo.DefaultBackendConfiguration.ProviderName))
					throw new InvalidOperationException(string.Format("The provider name of the default backend configuration ('{0}') differs from the manually configured one ('{1}') !", contextTypeInfo.DefaultBackendConfiguration.ProviderName, databaseInfo.Provider));
				backendConfiguration = contextTypeInfo.DefaultBackendConfiguration;
			}
			// Reached only when both earlier steps left the configuration null.
			if (backendConfiguration == null && !string.IsNullOrWhiteSpace(databaseInfo.Provider))
				backendConfiguration = _backendService.CreateDefaultConfigurationForProvider(databaseInfo.Provider);
			return backendConfiguration;
		}

		/// <summary>
		/// When the factory supplies a builder for the provider, the string is built from the
		/// connection info and settings. Otherwise it falls back to the custom connection string
		/// stored in the database info, which must exist and match the provider.
		/// </summary>
		protected string ResolveConnectionString(string providerName, IConnectionInfo connectionInfo, ConnectionSettings connectionSettings = null)
		{
			Guard.ArgumentNotNullOrEmpty(providerName, "providerName");
			Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
			IConnectionStringBuilder connectionStringBuilder = _connectionStringBuilderFactory.CreateConnectionStringBuilder(providerName, connectionSettings);
			if (connectionStringBuilder == null)
			{
				IDatabaseInfo databaseInfo = connectionInfo.DatabaseInfo;
				if (databaseInfo == null)
					throw new InvalidOperationException("No database info available !");
				if (string.IsNullOrWhiteSpace(databaseInfo.CustomCxString))
					throw new InvalidOperationException("No default connection string available !");
				// A blank provider in the database info accepts any providerName.
				if (!string.IsNullOrWhiteSpace(databaseInfo.Provider) && !providerName.Equals(databaseInfo.Provider))
					throw new InvalidOperationException(string.Format("The specified provider '{0}' differs from the one of the default connection ('{1}') !", providerName, connectionInfo.DatabaseInfo.Provider));
				// The stored string is decrypted through the connection info only when the
				// encryption flag is set. Otherwise it is returned as is.
				if (databaseInfo.EncryptCustomCxString)
					return connectionInfo.Decrypt(databaseInfo.CustomCxString);
				return databaseInfo.CustomCxString;
			}
			return connectionStringBuilder.BuildConnectionString(providerName, connectionInfo, connectionSettings);
		}

		/// <summary>
		/// With settings, returns the first metadata source discovered in the context type's
		/// assembly that the comparer deems equal to them, or null if none matches. Without
		/// settings, the context type must provide a default source.
		/// </summary>
		protected MetadataSource ResolveMetadataSource(IContextTypeInfo contextTypeInfo, MetadataSourceSettings metadataSourceSettings = null)
		{
			Guard.ArgumentNotNull(contextTypeInfo, "contextTypeInfo");
			MetadataSource metadataSource = null;
			if (metadataSourceSettings != null)
			{
				MetadataSourceInfoEqualityComparer comparer = MetadataSourceInfoEqualityComparer.Default;
				// FirstOrDefault makes a non-matching setting yield null rather than throw. The
				// callers check for null themselves.
				metadataSource = _assemblyParser.DiscoverMetadataSources(contextTypeInfo.ContextType.Assembly).Where(each => comparer.Equals(each, metadataSourceSettings)).Select(item => item.Source).FirstOrDefault();
			}
			else
			{
				metadataSource = contextTypeInfo.DefaultMetadataSource;
				if (metadataSource == null)
					throw new InvalidOperationException(string.Format("No metadata source specified and the context type '{0}' does not provide a default one !", contextTypeInfo.ContextType.FullName));
			}
			return metadataSource;
		}

		public DataContextInitializationService(IAssemblyParser assemblyParser, IBackendService backendService, IConnectionStringBuilderFactory connectionStringBuilderFactory, IContextTypeInfoAdapter contextTypeInfoAdapter)
		{
			Guard.ArgumentNotNull(assemblyParser, "assemblyParser");
			Guard.ArgumentNotNull(backendService, "backendService");
			Guard.ArgumentNotNull(contextTypeInfoAdapter, "contextTypeInfoAdapter");
			_assemblyParser = assemblyParser;
			_backendService = backendService;
			_connectionStringBuilderFactory = connectionStringBuilderFactory;
			_contextTypeInfoAdapter = contextTypeInfoAdapter;
		}

		/// <summary>
		/// Reads the model straight from the resolved metadata source, without needing any
		/// connection information.
		/// </summary>
		public MetadataContainer GetContextMetadata(Type contextType, MetadataSourceSettings metadataSourceSettings = null)
		{
			Guard.ArgumentNotNull(contextType, "contextType");
			IContextTypeInfo contextTypeInfo = _contextTypeInfoAdapter.Adapt(contextType);
			MetadataSource metadataSource = ResolveMetadataSource(contextTypeInfo, metadataSourceSettings);
			if (metadataSource == null)
				throw new InvalidOperationException(string.Format("Failed to resolve metadata source for context type '{0}' !", contextType.FullName));
			return metadataSource.GetModel();
		}

		/// <summary>
		/// Always succeeds and ignores connectionInfo. The parameter list is empty when the default
		/// constructor is requested. Otherwise it is connection, backend configuration and metadata
		/// source, with each type given by its full name.
		/// </summary>
		public bool TryGetContextConstructorSignature(IConnectionInfo connectionInfo, InitializationSettings initializationSettings, out ParameterDescriptor[] parameters)
		{
			if (initializationSettings != null && initializationSettings.UseDefaultConstructor)
				parameters = new ParameterDescriptor[0];
			else
				parameters = new ParameterDescriptor[3] {
					new ParameterDescriptor("connection", typeof (string).FullName),
					new ParameterDescriptor("backendConfiguration", typeof (BackendConfiguration).FullName),
					new ParameterDescriptor("metadataSource", typeof (MetadataSource).FullName)
				};
			return true;
		}

		/// <summary>
		/// Returns null when the default constructor is requested, matching the empty signature.
		/// The backend configuration must be resolved before the connection string because its
		/// ProviderName selects the string builder and is checked against the database provider.
		/// </summary>
		public DataContextInitializationData GetContextInitializationData(Type contextType, IConnectionInfo connectionInfo, DriverSettings driverSettings)
		{
			Guard.ArgumentNotNull(contextType, "contextType");
			Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
			Guard.ArgumentNotNull(driverSettings, "driverSettings");
			if (driverSettings.Initialization != null && driverSettings.Initialization.UseDefaultConstructor)
				return null;
			IContextTypeInfo contextTypeInfo = _contextTypeInfoAdapter.Adapt(contextType);
			IDatabaseInfo databaseInfo = connectionInfo.DatabaseInfo;
			BackendConfiguration backendConfiguration = ResolveBackendConfiguration(contextTypeInfo, driverSettings, databaseInfo);
			if (backendConfiguration == null)
				throw new InvalidOperationException(string.Format("Failed to resolve backend configuration for context type '{0}' !", contextType.FullName));
			// driverSettings.Connection may be null and is passed on as the optional settings.
			string connectionString = ResolveConnectionString(backendConfiguration.ProviderName, connectionInfo, driverSettings.Connection);
			if (string.IsNullOrWhiteSpace(connectionString))
				throw new InvalidOperationException(string.Format("Failed to resolve connection string for context type '{0}' !", contextType.FullName));
			// A null MetadataSource setting means the context type's default source is used.
			MetadataSource metadataSource = ResolveMetadataSource(contextTypeInfo, driverSettings.MetadataSource);
			if (metadataSource == null)
				throw new InvalidOperationException(string.Format("Failed to resolve metadata source for context type '{0}' !", contextType.FullName));
			return new DataContextInitializationData {
				ConnectionString = connectionString,
				BackendConfiguration = backendConfiguration,
				MetadataSource = metadataSource
			};
		}
	}
}
