/*
 * Bundles the six services a data context driver relies on (schema, initialization, settings, user
 * interaction, custom member providers and connection descriptions) into one object that is filled
 * once through the constructor and then read through properties.
 */
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services
{
    public class DataContextServices : IDataContextServices
    {
        /// <summary>
        /// Every dependency is checked with Guard.ArgumentNotNull before any is stored. The setters
        /// are private, so the set of services cannot change after construction.
        /// </summary>
        public DataContextServices(IDataContextSchemaProvider schemaProvider, IDataContextInitializationService initializationService, IDataContextSettingsRepository settingsRepository, IDataContextUserInteractionService userInteractionService, IDataContextCustomMemberProviderFactory customMemberProviderFactory, IDataContextConnectionDescriptionProvider connectionDescriptionProvider)
        {
            Guard.ArgumentNotNull(schemaProvider, "schemaProvider");
            Guard.ArgumentNotNull(initializationService, "initializationService");
            Guard.ArgumentNotNull(settingsRepository, "settingsRepository");
            Guard.ArgumentNotNull(userInteractionService, "userInteractionService");
            Guard.ArgumentNotNull(customMemberProviderFactory, "customMemberProviderFactory");
            Guard.ArgumentNotNull(connectionDescriptionProvider, "connectionDescriptionProvider");

            SchemaProvider = schemaProvider;
            InitializationService = initializationService;
            SettingsRepository = settingsRepository;
            UserInteractionService = userInteractionService;
            CustomMemberProviderFactory = customMemberProviderFactory;
            ConnectionDescriptionProvider = connectionDescriptionProvider;
        }

        public IDataContextConnectionDescriptionProvider ConnectionDescriptionProvider { get; private set; }

        public IDataContextCustomMemberProviderFactory CustomMemberProviderFactory { get; private set; }

        public IDataContextInitializationService InitializationService { get; private set; }

        public IDataContextSchemaProvider SchemaProvider { get; private set; }

        public IDataContextSettingsRepository SettingsRepository { get; private set; }

        public IDataContextUserInteractionService UserInteractionService { get; private set; }
    }
}
