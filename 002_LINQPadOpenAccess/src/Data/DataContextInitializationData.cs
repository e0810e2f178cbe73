using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Data
{
    /// <summary>
    /// The arguments of the context's (string, BackendConfiguration, MetadataSource) constructor.
    /// </summary>
    public class DataContextInitializationData
    {
        public string ConnectionString { get; set; }

        public BackendConfiguration BackendConfiguration { get; set; }

        public MetadataSource MetadataSource { get; set; }
    }
}
