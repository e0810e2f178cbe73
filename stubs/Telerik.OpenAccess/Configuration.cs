// Replacement for the ORM's backend configuration and mapping attributes: Backend, BackendConfiguration,
// MetadataAttribute with the Table, Column and Association attributes the attribute mapping reads.
using System;

namespace Telerik.OpenAccess
{
    public enum Backend
    {
        ADS,
        Firebird,
        MSSQL,
        MySql,
        Oracle,
        Postgres,
        SybaseAsa,
        SqlCE,
        Sqlite,
        VistaDB
    }

    public class BackendConfiguration
    {
        /// <summary>The backend's configuration name, e.g. "mssql".</summary>
        public string Backend { get; set; }

        /// <summary>The ADO.NET provider invariant name, e.g. "System.Data.SqlClient".</summary>
        public string ProviderName { get; set; }
    }

    /// <summary>Base of every mapping attribute.</summary>
    public abstract class MetadataAttribute : Attribute
    {
    }

    /// <summary>Marks a persistent class and names its table.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : MetadataAttribute
    {
        public TableAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>Maps a property to a column.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ColumnAttribute : MetadataAttribute
    {
        public ColumnAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsPrimaryKey { get; set; }
    }

    /// <summary>Maps a reference or collection property to another persistent class.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AssociationAttribute : MetadataAttribute
    {
        /// <summary>The property at the other end, or null for a one-sided association.</summary>
        public string Opposite { get; set; }
    }
}
