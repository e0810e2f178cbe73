using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Infrastructure;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using Ninject;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess
{
    /// <summary>
    /// LINQPad driver for static data contexts built on OpenAccess. Every service it uses comes
    /// from the single IDataContextServices set once by InitializeDataContextDriver.
    /// </summary>
    public class OpenAccessStaticDataContextDriver : StaticDataContextDriver
    {
        /// <summary>
        /// Author and name are read once in the constructors; a missing company or product
        /// attribute makes construction throw.
        /// </summary>
        private readonly string _author;
        private readonly string _name;

        /// <summary>
        /// Holds the services given to InitializeDataContextDriver; it stays null if that call
        /// never happened.
        /// </summary>
        private IDataContextServices _dataContextServices;
        private bool _isInitialized;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenAccessStaticDataContextDriver()
        {
            // Fetch some information we need from the assembly
            _author = GetAuthorFromAssembly();
            _name = GetNameFromAssembly();

            // Get the service locator instance
            // Usually, LINQPad will check for new drivers once the application is started (i.e. *before* we can setup any right there !).
            // Therefore, we will go with the default OOTB service locator instance.

            IServiceLocator serviceLocator = ServiceLocator.Current;
            // Get<T> is used, so a missing IDataContextServices binding fails here, not later.
            IDataContextServices dataContextServices = serviceLocator.Get<IDataContextServices>();

            // Initialize the driver properly
            InitializeDataContextDriver(dataContextServices);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataContextServices">The data context services.</param>
        public OpenAccessStaticDataContextDriver(IDataContextServices dataContextServices)
            : base()
        {
            // Fetch some information we need from the assembly
            _author = GetAuthorFromAssembly();
            _name = GetNameFromAssembly();

            // Initialize the driver properly
            InitializeDataContextDriver(dataContextServices);
        }

        /// <summary>
        /// Immediately initializes the driver with the specified data context services.
        /// </summary>
        /// <remarks>
        /// Only to be used once after the driver instance was created (mostly in conjunction with <see cref="InjectAttribute"/>).
        /// </remarks>
        /// <exception cref="InvalidOperationException">The driver is already initialized.</exception>
        [Inject]
        public void InitializeDataContextDriver(IDataContextServices dataContextServices)
        {
            // Checked before the initialized flag is set, so a null argument leaves the driver
            // uninitialized and able to retry.
            Guard.ArgumentNotNull(dataContextServices, "dataContextServices");

            // We only initialize the driver once.
            // Therefore, we must check if the driver is already initialized and, from there, decide what to do.

            if (_isInitialized)
            {
                // A second call would swap services out under a live driver, so it throws,
                // including when Ninject injects into an instance a constructor already
                // initialized.
                throw new InvalidOperationException(string.Format("The data context driver is already initialized ! (DriverType: {0})", GetType().FullName));
            }

            // Everything's fine. Otherwise, we would have thrown an exception already.
            _isInitialized = true;
            // The flag is set before the services are stored; both are written only after every
            // check has passed.
            _dataContextServices = dataContextServices;
        }

        /// <summary>
        /// Determines whether this instance is initialized.
        /// </summary>
        public bool IsInitialized
        {
            get { return (_isInitialized); }
        }

        #region Base overrides

        /// <summary>
        /// Gets the author of this driver.
        /// </summary>
        public override string Author
        {
            get { return (_author); }
        }

        /// <summary>
        /// Gets the name of this driver.
        /// </summary>
        public override string Name
        {
            get { return (_name); }
        }

        /// <summary>
        /// Gets a list of paths to all assemblies that this driver's dynamic assembly will reference.
        ///</summary>
        /// <remarks>
        /// We want to make sure that both assemblies Telerik.OpenAccess and Telerik.OpenAccess.35.Extensions
        /// will get referenced for sure when LINQPad compiles the query.
        /// </remarks>
        public override IEnumerable<string> GetAssembliesToAdd(IConnectionInfo connectionInfo)
        {
            // Bare file names are returned so LINQPad references both assemblies when it compiles
            // the query.
            yield return ("Telerik.OpenAccess.dll");
            yield return ("Telerik.OpenAccess.35.Extensions.dll");
        }

        /// <summary>Returns a description of the connection</summary>
        public override string GetConnectionDescription(IConnectionInfo connectionInfo)
        {
            // A null connection returns null rather than throwing; the description is optional
            // display text.
            if (connectionInfo == null)
            {
                return null;
            }

            // Services is read directly, not through EnsureService, so a missing provider gives no
            // description instead of an error.
            IDataContextConnectionDescriptionProvider descriptionProvider = (Services.ConnectionDescriptionProvider);
            if (descriptionProvider != null)
            {
                IDataContextSettingsRepository settingsRepository = (Services.SettingsRepository);
                // A missing settings repository still lets the provider describe the connection,
                // just without settings.
                DriverSettings driverSettings = (settingsRepository == null ? null : settingsRepository.GetSettings(connectionInfo));

                return (descriptionProvider.GetDescription(connectionInfo, driverSettings));
            }

            return (null);
        }

        /// <summary>
        /// Returns the constructor arguments to pass to the typed data context's constructor.
        /// </summary>
        public override object[] GetContextConstructorArguments(IConnectionInfo connectionInfo)
        {
            // Fetch all the settings stored in the connection info itself
            DriverSettings driverSettings = EnsureSettings(connectionInfo);

            // Get the type of the context
            Type contextType = GetContextTypeFromSettings(driverSettings);

            // Get the initialization service
            var initializationService = EnsureService((f => f.InitializationService));

            // Get the context initialization data
            DataContextInitializationData initData = initializationService.GetContextInitializationData(contextType, connectionInfo, driverSettings);
            if (initData == null)
            {
                // With no init data the context is built with no arguments, which needs a
                // parameterless constructor.
                return (new object[0]);
            }

            // Return the required number of arguments
            return (new object[] { initData.ConnectionString, initData.BackendConfiguration, initData.MetadataSource });
        }

        /// <summary>
        /// Returns parameter information about the constructor (used to show an editable parameter list in the UI)
        /// </summary>
        public override ParameterDescriptor[] GetContextConstructorParameters(IConnectionInfo connectionInfo)
        {
            ParameterDescriptor[] parameters;

            // Get the initialization service
            var initializationService = EnsureService((f => f.InitializationService));

            // Settings are required even here: EnsureSettings throws if the connection has none.
            if (initializationService.TryGetContextConstructorSignature(connectionInfo, EnsureSettings(connectionInfo).Initialization, out parameters))
            {
                return (parameters);
            }

            // An empty array, not null, is returned when no signature is found.
            return (new ParameterDescriptor[0]);
        }

        /// <summary>
        /// Returns null when no factory is registered, leaving display to LINQPad.
        /// </summary>
        public override ICustomMemberProvider GetCustomDisplayMemberProvider(object objectToWrite)
        {
            var factory = Services.CustomMemberProviderFactory;
            if (factory != null)
            {
                // The object is passed on as is, and the factory may return null for types it does
                // not handle.
                return (factory.GetCustomDisplayMemberProvider(objectToWrite));
            }

            return null;
        }

        /// <summary>
        /// Returns a list of namespaces to include in the dynamically-created query
        /// </summary>
        public override IEnumerable<string> GetNamespacesToAdd(IConnectionInfo connectionInfo)
        {
            yield return ("Telerik.OpenAccess");
            yield return ("Telerik.OpenAccess.Diagnostics");
            yield return ("Telerik.OpenAccess.FetchOptimization");
        }

        /// <summary>
        /// Returns a list of namespaces that will be removed from the list of usings (in ScriptsAndAssemblies)
        /// </summary>
        public override IEnumerable<string> GetNamespacesToRemove(IConnectionInfo connectionInfo)
        {
            // Removes exactly the namespaces that were added, so the two lists always match.
            return (GetNamespacesToAdd(connectionInfo));
        }

        /// <summary>
        /// Gets the schema to display under the connection in the explorer and provides a Type for identifying the context (the selected node displays only properties/methods of the context type).
        /// </summary>
        /// <param name="connectionInfo">The connection info.</param>
        /// <param name="customType">The custom type (<see cref="GetContextConstructorArguments"/>) which holds the constructor with the initialization parameters.</param>
        public override List<ExplorerItem> GetSchema(IConnectionInfo connectionInfo, Type customType)
        {
            // Both arguments are checked up front because the metadata lookup and schema build
            // both need them.
            Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
            Guard.ArgumentNotNull(customType, "customType");

            DriverSettings settings = EnsureSettings(connectionInfo);

            // First, we have to fetch the meta data we need for populating our schema tree
            MetadataContainer container = EnsureService((f => f.InitializationService)).GetContextMetadata(customType, settings.MetadataSource);

            // Then we can get the corresponding schema
            return (EnsureService((f => f.SchemaProvider)).GetSchema(customType, container));
        }

        /// <summary>Called before a query is executed; lets you perform additional initialization of the context.</summary>
        public override void InitializeContext(IConnectionInfo connectionInfo, object context, QueryExecutionManager executionManager)
        {
            // The base is called first, then the SQL log writer is attached.
            base.InitializeContext(connectionInfo, context, executionManager);

            var openAccessContext = context as OpenAccessContextBase;
            // Contexts that are not OpenAccess contexts get no SQL log.
            if (openAccessContext != null)
            {
                // Output the generated SQL statement(s)
                openAccessContext.Log = executionManager.SqlTranslationWriter;
            }
        }

        /// <summary>Displays a dialog prompting the user to choose database and credentials. If it returns true, the caller creates a new connection.</summary>
        /// <param name="connectionInfo">The connection info.</param>
        /// <param name="isNewConnection">
        /// If true, creates a new connection - displaying a default item for "empty" connections.
        /// If false, modifies the connection - pre-selecting the current database and name.
        /// </param>
        public override bool ShowConnectionDialog(IConnectionInfo connectionInfo, bool isNewConnection)
        {
            // We will shorten stuff a bit
            DriverSettings driverSettings = null;
            IDataContextSettingsRepository settingsRepository = EnsureService((f => f.SettingsRepository));

            // Fetch the previous settings only if we're modifying an existing connection
            // --> If we modify an existing connection then we will just use the settings of this specific connection.

            if (!isNewConnection)
            {
                // Stored settings are read only when editing an existing connection; a new
                // connection always starts from defaults.
                driverSettings = settingsRepository.GetSettings(connectionInfo);
            }

            // This also covers an existing connection that has no saved settings.
            if (driverSettings == null)
            {
                driverSettings = settingsRepository.GetDefaultSettings(connectionInfo);
            }

            // The dialog edits driverSettings in place, so those same settings are saved when the
            // user confirms.
            bool isOkay = EnsureService((e => e.UserInteractionService)).EditConfiguration(connectionInfo, driverSettings);
            if (isOkay)
            {
                // Store the selected settings for our data context driver
                settingsRepository.SaveSettings(connectionInfo, driverSettings);
            }

            return (isOkay);
        }

        /// <summary>
        /// Called once the context is no longer used. At this point, you can dispose the context and tidy up anything else.
        /// </summary>
        public override void TearDownContext(IConnectionInfo connectionInfo, object context, QueryExecutionManager executionManager, object[] constructorArguments)
        {
            // The log writer is detached before the base teardown runs, so later queries are not
            // written to the SQL writer.
            var openAccessContext = context as OpenAccessContextBase;
            if (openAccessContext != null)
            {
                // Detach LINQPad's SQL writer from the context in order to avoid any attempts to log the subsequent SQL queries generated by LINQPad itself.
                openAccessContext.Log = null;
            }

            base.TearDownContext(connectionInfo, context, executionManager, constructorArguments);
        }

        #endregion

        /// <summary>
        /// Tries to retrieve the author (company) name from the assembly.
        /// </summary>
        private string GetAuthorFromAssembly()
        {
            var attribute = GetAttributeFromAssembly<AssemblyCompanyAttribute>();
            if (attribute == null)
            {
                // There is no fallback, so construction fails if the assembly has no company
                // attribute.
                throw new InvalidOperationException("Failed to retrieve the author information from the driver's assembly !");
            }

            return attribute.Company;
        }

        /// <summary>
        /// Retrieves (from the <paramref name="driverSettings"/>) the context type which is associated with the current data context.
        /// </summary>
        /// <param name="driverSettings">The driver settings.</param>
        /// <returns>The context type.</returns>
        /// <exception cref="InvalidOperationException">
        /// The type of the data context isn't properly configured.
        /// </exception>
        private Type GetContextTypeFromSettings(DriverSettings driverSettings)
        {
            Guard.ArgumentNotNull(driverSettings, "driverSettings");

            // Whitespace counts as not configured, so Type.GetType is never handed a blank name.
            if (String.IsNullOrWhiteSpace(driverSettings.AssemblyQualifiedContextTypeName))
            {
                throw new InvalidOperationException("The type of the data context is not properly configured !");
            }

            // The throwOnError argument is true, so an unresolvable type name throws instead of
            // returning null.
            return (Type.GetType(driverSettings.AssemblyQualifiedContextTypeName, true));
        }

        /// <summary>
        /// Tries to retrieve the name (product) from the assembly.
        /// </summary>
        private string GetNameFromAssembly()
        {
            // Throws if the product attribute is missing, as the author lookup does.
            var attribute = GetAttributeFromAssembly<AssemblyProductAttribute>();
            if (attribute == null)
            {
                throw new InvalidOperationException("Failed to retrieve the product information from the driver's assembly !");
            }

            // By default, the product name is "Telerik OpenAccess ORM - LINQPad driver", e.g.
            // However, we only need the first few words as driver name, e.g. "Telerik OpenAccess ORM"

            const string suffix = "- LINQPad driver";

            string driverName = attribute.Product;
            // The ordinal-culture EndsWith check is case-sensitive. For example "Telerik
            // OpenAccess ORM - LINQPad driver" becomes "Telerik OpenAccess ORM"; any other product
            // name is kept whole.
            if (driverName.EndsWith(suffix))
            {
                driverName = driverName.Substring(0, driverName.Length - suffix.Length).Trim();
            }

            return (driverName);
        }

        /// <summary>
        /// Tries to retrieve the specified <see cref="Attribute"/> from the currently loaded assembly.
        /// </summary>
        /// <typeparam name="TAttribute">The type of the requested attribute.</typeparam>
        private static TAttribute GetAttributeFromAssembly<TAttribute>()
            where TAttribute : Attribute
        {
            // Reads the driver's own assembly, not the user's; inherit is false and only the first
            // match is used.
            var attribute = typeof(OpenAccessStaticDataContextDriver)
                .Assembly.GetCustomAttributes(typeof(TAttribute), false)
                .OfType<TAttribute>()
                .FirstOrDefault();

            return (attribute);
        }

        /// <summary>
        /// Ensures that the specified <paramref name="serviceSelector"/> will provide a valid service instance.
        /// </summary>
        /// <typeparam name="TService">The type of the requested service.</typeparam>
        /// <param name="serviceSelector">The service selector.</param>
        /// <exception cref="InvalidOperationException">
        /// The requested data context service isn't available !
        /// </exception>
        protected virtual TService EnsureService<TService>(Func<IDataContextServices, TService> serviceSelector)
        {
            Guard.ArgumentNotNull(serviceSelector, "serviceSelector");

            // Fetch the service
            TService service = serviceSelector(_dataContextServices);
            // A null service throws and names the service type. If the driver was never
            // initialized, the selector itself will likely fail on the null services object.
            if (service == null)
            {
                throw new InvalidOperationException(string.Format("The requested data context service is not available ! (ServiceType: {0})", typeof(TService).FullName));
            }

            return (service);
        }

        /// <summary>
        /// Ensures that the specified connection info does provide valid driver settings.
        /// </summary>
        /// <param name="connectionInfo">The connection info.</param>
        /// <exception cref="InvalidOperationException">
        /// The connection info doesn't provide valid driver settings.
        /// </exception>
        private DriverSettings EnsureSettings(IConnectionInfo connectionInfo)
        {
            // Does not check initialization; a missing repository or missing settings both throw
            // InvalidOperationException.
            DriverSettings driverSettings = EnsureService((f => f.SettingsRepository)).GetSettings(connectionInfo);
            if (driverSettings == null)
            {
                throw new InvalidOperationException("The connection info doesn't provide valid driver settings !");
            }

            return (driverSettings);
        }

        /// <summary>
        /// Ensures that this driver is already initialized.
        /// </summary>
        /// <exception cref="InvalidOperationException">The data context driver is not (yet?) initialized !</exception>
        protected virtual void ThrowIfNotInitialized()
        {
            // Throws until InitializeDataContextDriver has run once.
            if (!_isInitialized)
            {
                throw new InvalidOperationException(string.Format("The data context driver is not (yet?) initialized ! (DriverType: {0})", GetType().FullName));
            }
        }

        /// <summary>
        /// Gets the <see cref="IDataContextServices"/> instance, which holds all services we need for our work.
        /// </summary>
        protected internal IDataContextServices Services
        {
            // May be null before initialization; callers that read it directly must handle a null
            // service.
            get { return (_dataContextServices); }
        }
    }
}
