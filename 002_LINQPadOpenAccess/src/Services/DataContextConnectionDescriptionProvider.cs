/*
 * Produces a display description for a LINQPad connection. It asks each registered descriptor in
 * order of descending Priority and uses the first that can describe the connection. If none can,
 * it falls back to the custom type's own description, or to null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Services.Descriptors;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services
{
    public class DataContextConnectionDescriptionProvider : IDataContextConnectionDescriptionProvider
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IConnectionDescriptor[] _connectionDescriptors;

        public DataContextConnectionDescriptionProvider(IEnumerable<IConnectionDescriptor> connectionDescriptors)
        {
            Guard.ArgumentNotNull(connectionDescriptors, "connectionDescriptors");

            // Sorted once at construction. OrderByDescending is stable, so descriptors with equal
            // priority keep their registration order.
            _connectionDescriptors = connectionDescriptors.OrderByDescending(p => p.Priority).ToArray();
        }

        public string GetDescription(IConnectionInfo connectionInfo, DriverSettings driverSettings = null)
        {
            if (connectionInfo == null)
                return null;

            for (int i = 0; i < _connectionDescriptors.Length; i++)
                if (_connectionDescriptors[i].CanDescribe(connectionInfo, driverSettings))
                    return _connectionDescriptors[i].Describe(connectionInfo, driverSettings);

            // Reached only when no descriptor accepts the connection, including when none are
            // registered.
            if (connectionInfo.CustomTypeInfo != null)
                return connectionInfo.CustomTypeInfo.GetCustomTypeDescription();

            return null;
        }
    }
}
