/*
 * Produces a connection's description; the driver passes the stored settings when a settings
 * repository exists, otherwise null.
 */
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextConnectionDescriptionProvider
    {
        string GetDescription(IConnectionInfo connectionInfo, DriverSettings driverSettings = null);
    }
}
