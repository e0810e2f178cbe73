/*
 * Finds the context types within an assembly and yields a description for each one found.
 */
using System.Collections.Generic;
using System.Reflection;

namespace LINQPad.OpenAccess.Metadata.Reflection
{
    public interface IContextTypeLocator
    {
        #region Methods

        IEnumerable<IContextTypeInfo> GetFromAssembly(Assembly assembly);

        #endregion
    }
}
