/*
 * Creates a connection string builder for a provider name, optionally shaped by the given
 * connection settings.
 */
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    public interface IConnectionStringBuilderFactory
    {
        IConnectionStringBuilder CreateConnectionStringBuilder(string providerName, ConnectionSettings connectionSettings = null);
    }
}
