/*
 * Finds metadata sources within an assembly and yields each description together with its
 * MetadataSource object.
 */
using System.Collections.Generic;
using System.Reflection;

namespace LINQPad.OpenAccess.Metadata.Reflection
{
    public interface IMetadataSourceLocator
    {
        #region Methods

        IEnumerable<IMetadataSourceInfoWithSource> GetFromAssembly(Assembly assembly);

        #endregion
    }
}
