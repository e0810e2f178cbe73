/*
 * Lets the user edit a connection's settings; when this returns true, the driver saves the same
 * settings object.
 */
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextUserInteractionService
    {
        bool EditConfiguration(IConnectionInfo connectionInfo, DriverSettings settings);
    }
}
