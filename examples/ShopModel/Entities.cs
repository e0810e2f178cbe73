/*
 * Defines the sample shop model mapped by attributes: customers, orders and products, each tied by
 * name to a table and its columns. Customer.Orders and Order.Customer name each other as
 * opposites, so together they form one association with two ends. Order.Note has no Column
 * attribute and is left unmapped. Each class derives from PersistenceCapable, which gives a loaded
 * instance its link to the scope that loaded it.
 */
using System;
using System.Collections.Generic;
using Telerik.OpenAccess;
using Telerik.OpenAccess.SPI.dataobjects;

namespace Shop
{
    [Table("customers")]
    public class Customer : PersistenceCapable
    {
        [Column("id", IsPrimaryKey = true)]
        public int Id { get; set; }

        [Column("name")]
        public string Name { get; set; }

        [Association(Opposite = "Customer")]
        public IList<Order> Orders { get; set; }
    }

    [Table("orders")]
    public class Order : PersistenceCapable
    {
        [Column("id", IsPrimaryKey = true)]
        public int Id { get; set; }

        [Column("placed")]
        public DateTime Placed { get; set; }

        [Column("total")]
        public decimal Total { get; set; }

        [Association(Opposite = "Orders")]
        public Customer Customer { get; set; }

        /// <summary>Not mapped.</summary>
        public string Note { get; set; }
    }

    [Table("products")]
    public class Product : PersistenceCapable
    {
        [Column("code", IsPrimaryKey = true)]
        public string Code { get; set; }

        [Column("price")]
        public decimal Price { get; set; }
    }
}
