/*
 * Declares the discovery of context types and metadata sources in an assembly, and the parsing of
 * a loaded assembly or an assembly file into one combined result.
 */
using System.Collections.Generic;
using System.Reflection;

namespace LINQPad.OpenAccess.Metadata
{
    public interface IAssemblyParser
    {
        #region Methods

        IEnumerable<IContextTypeInfo> DiscoverContextTypes(Assembly assembly);

        IEnumerable<IMetadataSourceInfoWithSource> DiscoverMetadataSources(Assembly assembly);

        IAssemblyParseResult Parse(Assembly assembly);

        IAssemblyParseResult Parse(string assemblyFile);

        #endregion
    }
}
