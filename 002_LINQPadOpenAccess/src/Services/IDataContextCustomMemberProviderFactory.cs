/*
 * Supplies a custom member provider for an object being written out; without a factory the driver
 * returns null.
 */
using LINQPad.Extensibility.DataContext;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextCustomMemberProviderFactory
    {
        ICustomMemberProvider GetCustomDisplayMemberProvider(object objectToWrite);
    }
}
