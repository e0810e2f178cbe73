using System.Collections.Generic;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Fluent;

namespace Dialog.Tests.Model
{
    // The tests choose their own assembly in the dialog; these are the context types and metadata
    // sources it finds there.

    /// <summary>A context with both constructors, a default backend and a default metadata source.</summary>
    public class ShopContext : OpenAccessContextBase
    {
        private static MetadataSource metadataSource = new ShopMapping();

        public ShopContext()
            : base("Data Source=shop", GetBackendConfiguration(), metadataSource)
        {
        }

        public ShopContext(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
            : base(connection, backendConfiguration, metadataSource)
        {
        }

        public static BackendConfiguration GetBackendConfiguration()
        {
            return new BackendConfiguration { Backend = "mssql", ProviderName = "System.Data.SqlClient" };
        }
    }

    /// <summary>A context that neither constructor form can build.</summary>
    public class BrokenContext : OpenAccessContextBase
    {
        public BrokenContext(int unused)
            : base("Data Source=broken", new BackendConfiguration(), null)
        {
        }
    }

    public class ShopMapping : FluentMetadataSource
    {
        protected override IList<MappingConfiguration> PrepareMapping()
        {
            return new List<MappingConfiguration>();
        }
    }

    public class ArchiveMapping : FluentMetadataSource
    {
        protected override IList<MappingConfiguration> PrepareMapping()
        {
            return new List<MappingConfiguration>();
        }
    }
}
