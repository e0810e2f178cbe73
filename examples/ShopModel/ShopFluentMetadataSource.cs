/*
 * Maps the same three entity classes in code instead of through their attributes, using the same
 * table and column names. IsIdentity marks each key: Id for customers and orders, and the string
 * Code for products. The customer side of the customer–order association names Order.Customer as
 * its opposite. Order.Note is not mapped here either, so both metadata sources describe the same
 * columns.
 */
using System.Collections.Generic;
using Telerik.OpenAccess.Metadata.Fluent;

namespace Shop
{
    /// <summary>The same model mapped in code.</summary>
    public class ShopFluentMetadataSource : FluentMetadataSource
    {
        protected override IList<MappingConfiguration> PrepareMapping()
        {
            var customer = new MappingConfiguration<Customer>().ToTable("customers");
            customer.HasProperty(c => c.Id).IsIdentity().HasColumnName("id");
            customer.HasProperty(c => c.Name).HasColumnName("name");
            customer.HasAssociation<Order>(c => c.Orders).WithOpposite(o => o.Customer);

            var order = new MappingConfiguration<Order>().ToTable("orders");
            order.HasProperty(o => o.Id).IsIdentity().HasColumnName("id");
            order.HasProperty(o => o.Placed).HasColumnName("placed");
            order.HasProperty(o => o.Total).HasColumnName("total");
            order.HasAssociation<Customer>(o => o.Customer);

            var product = new MappingConfiguration<Product>().ToTable("products");
            product.HasProperty(p => p.Code).IsIdentity().HasColumnName("code");
            product.HasProperty(p => p.Price).HasColumnName("price");

            return new List<MappingConfiguration> { customer, order, product };
        }
    }
}
