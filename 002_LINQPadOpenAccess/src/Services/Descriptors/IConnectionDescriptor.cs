/*
 * Declares a connection describer: CanDescribe tests a connection and its settings, Describe
 * produces the text, and Priority ranks the describers.
 */
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services.Descriptors
{
    public interface IConnectionDescriptor
    {
        bool CanDescribe(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        string Describe(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        int Priority
        {
            get;
        }
    }
}
