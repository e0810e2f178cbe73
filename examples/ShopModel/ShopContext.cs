/*
 * Gives the shop model a context with one queryable property per entity class. The parameterless
 * constructor passes the connection name ShopConnection, the default backend from
 * GetBackendConfiguration and the attribute metadata to the base context. The three-argument
 * constructor lets a caller supply all three instead, for example another backend or
 * ShopFluentMetadataSource.
 */
using System.Linq;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace Shop
{
    public class ShopContext : OpenAccessContextBase
    {
        /// <summary>The context's default metadata source.</summary>
        private static readonly MetadataSource metadataSource = AttributesMetadataSource.FromContext(typeof(ShopContext));

        /// <summary>Reads the connection string named ShopConnection from the application's config file.</summary>
        public ShopContext()
            : base("ShopConnection", GetBackendConfiguration(), metadataSource)
        {
        }

        public ShopContext(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
            : base(connection, backendConfiguration, metadataSource)
        {
        }

        /// <summary>The context's default backend.</summary>
        public static BackendConfiguration GetBackendConfiguration()
        {
            // Each call returns a new object, so a caller can change the one it gets without
            // affecting other contexts.
            return new BackendConfiguration { Backend = "mssql", ProviderName = "System.Data.SqlClient" };
        }

        public IQueryable<Customer> Customers
        {
            get { return GetAll<Customer>(); }
        }

        public IQueryable<Order> Orders
        {
            get { return GetAll<Order>(); }
        }

        public IQueryable<Product> Products
        {
            get { return GetAll<Product>(); }
        }
    }
}
