/*
 * Picks the first registered connection string builder that reports it can handle a given provider
 * and settings, in the order the builders were supplied. It returns null when none can.
 */
using System.Collections.Generic;
using System.Linq;

using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.Helpers;
using System.Diagnostics;

namespace LINQPad.OpenAccess.Services
{
    public class ConnectionStringBuilderFactory : IConnectionStringBuilderFactory
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IConnectionStringBuilder[] _connectionStringBuilders;

        public ConnectionStringBuilderFactory(IEnumerable<IConnectionStringBuilder> connectionStringBuilders)
        {
            Guard.ArgumentNotNull(connectionStringBuilders, "connectionStringBuilders");

            // Copied once, so later changes to the source sequence are not seen and registration
            // order fixes priority.
            _connectionStringBuilders = connectionStringBuilders.ToArray();
        }

        public IConnectionStringBuilder CreateConnectionStringBuilder(string providerName, ConnectionSettings connectionSettings = null)
        {
            // Settings may be null. Which builders accept that is up to each builder; the
            // predefined one does not.
            return _connectionStringBuilders.Where(b => b.CanBuildConnectionStringFor(providerName, connectionSettings)).FirstOrDefault();
        }
    }
}
