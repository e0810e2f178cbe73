/*
 * Supplies what the driver needs for a context: metadata for the schema tree, constructor
 * parameters shown for editing, and the values passed to the constructor.
 */
using System;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Settings;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextInitializationService
    {
        MetadataContainer GetContextMetadata(Type contextType, MetadataSourceSettings metadataSourceSettings = null);

        bool TryGetContextConstructorSignature(IConnectionInfo connectionInfo, InitializationSettings initializationSettings, out ParameterDescriptor[] parameters);

        /// <summary>
        /// The driver passes the connection string, backend configuration and metadata source in
        /// that order as constructor arguments, or no arguments when this returns null.
        /// </summary>
        DataContextInitializationData GetContextInitializationData(Type contextType, IConnectionInfo connectionInfo, DriverSettings driverSettings);
    }
}
