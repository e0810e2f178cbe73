/*
 * Bundles the services the data context driver delegates to; the driver throws when a required one
 * is null and skips the two optional ones.
 */
using LINQPad.OpenAccess.Metadata.Reflection;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Provides all the services we need in the data context driver and its elements.
    /// </summary>
    public interface IDataContextServices
    {
        #region Properties

        /// <summary>
        /// Optional: when null, the driver returns no connection description.
        /// </summary>
        IDataContextConnectionDescriptionProvider ConnectionDescriptionProvider
        {
            get;
        }

        /// <summary>
        /// Optional: when null, the driver returns no custom member provider.
        /// </summary>
        IDataContextCustomMemberProviderFactory CustomMemberProviderFactory
        {
            get;
        }

        IDataContextInitializationService InitializationService
        {
            get;
        }

        IDataContextSchemaProvider SchemaProvider
        {
            get;
        }

        IDataContextSettingsRepository SettingsRepository
        {
            get;
        }

        IDataContextUserInteractionService UserInteractionService
        {
            get;
        }

        #endregion
    }
}
