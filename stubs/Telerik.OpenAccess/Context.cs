// Replacement for the ORM's context and object scope (OpenAccessContextBase, IObjectScope, ObjectState and the
// SPI types an entity reaches its scope through). The context reads its rows from the XML data file that the
// connection string's "data source" names: one element per row, named after the table, one attribute per column.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Telerik.OpenAccess.ComponentModel;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;

namespace Telerik.OpenAccess
{
    public enum ObjectState
    {
        /// <summary>
        /// The ORM's ObjectState has more states, such as new, dirty and deleted; this stub has
        /// only these two.
        /// </summary>
        Hollow,
        Clean
    }

    public interface IObjectScope
    {
        /// <summary>The names of the entity's mapped members in the given state.</summary>
        IEnumerable<string> GetMemberNames(PersistenceCapable entity, ObjectState state);
    }

    public interface IExtendedObjectScope : IObjectScope
    {
        IExtendedPersistenceManager ExtendedPersistenceManager { get; }
    }

    public abstract class OpenAccessContextBase : IDisposable
    {
        private readonly Lazy<MetadataContainer> _metadata;
        private ObjectScope _scope;

        /// <param name="connectionString">A connection string, or the name of one in the application's config file.</param>
        protected OpenAccessContextBase(string connectionString, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("connectionString");
            if (backendConfiguration == null)
                throw new ArgumentNullException("backendConfiguration");
            if (!connectionString.Contains("="))
            {
                var setting = ConfigurationManager.ConnectionStrings[connectionString];
                if (setting == null)
                    throw new InvalidOperationException(string.Format("The application config file has no connection string named '{0}' !", connectionString));
                connectionString = setting.ConnectionString;
            }
            ConnectionString = connectionString;
            BackendConfiguration = backendConfiguration;
            MetadataSource = metadataSource ?? AttributesMetadataSource.FromContext(GetType());
            _metadata = new Lazy<MetadataContainer>(MetadataSource.GetModel);
            _scope = new ObjectScope(this);
        }

        public string ConnectionString { get; private set; }

        public BackendConfiguration BackendConfiguration { get; private set; }

        public MetadataSource MetadataSource { get; private set; }

        public MetadataContainer Metadata
        {
            get { return _metadata.Value; }
        }

        /// <summary>Receives the SQL of each statement the context runs; null writes nothing.</summary>
        public System.IO.TextWriter Log { get; set; }

        /// <summary>All rows of the entity's table; read when the query is enumerated.</summary>
        public IQueryable<T> GetAll<T>()
        {
            // In the ORM, GetAll returns a query that is translated to SQL. This stub wraps an
            // in-memory sequence instead, so every filter or sort runs in memory after all of the
            // table's rows are read.
            return Load<T>().AsQueryable();
        }

        private IEnumerable<T> Load<T>()
        {
            if (_scope == null)
                throw new ObjectDisposedException(GetType().Name);
            var type = Metadata.PersistentTypes.FirstOrDefault(t => t.ClrType == typeof(T));
            if (type == null)
                throw new InvalidOperationException(string.Format("The type '{0}' is not mapped !", typeof(T).FullName));
            var columns = type.Members.OfType<MetaPrimitiveMember>().ToList();
            if (Log != null)
                Log.WriteLine("SELECT {0} FROM [{1}] a", string.Join(", ", columns.Select(c => "a.[" + c.ColumnName + "]")), type.TableName);

            foreach (var row in XElement.Load(GetDataFile()).Elements(type.TableName))
            {
                var entity = (T)Activator.CreateInstance(typeof(T), true);
                foreach (var column in columns)
                {
                    var value = (string)row.Attribute(column.ColumnName);
                    var property = typeof(T).GetProperty(column.PropertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (value != null)
                        property.SetValue(entity, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromString(null, CultureInfo.InvariantCulture, value));
                }
                _scope.Attach(entity as PersistenceCapable, type, columns.Select(c => c.PropertyName));
                yield return entity;
            }
        }

        private string GetDataFile()
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            object dataSource;
            if (!builder.TryGetValue("data source", out dataSource))
                throw new InvalidOperationException("The connection string names no data source !");
            return Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), (string)dataSource);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _scope != null)
            {
                _scope.Dispose();
                _scope = null;
            }
        }
    }

    /// <summary>Keeps, for each entity it loaded, which mapped members are loaded; the rest are hollow.</summary>
    internal sealed class ObjectScope : IExtendedObjectScope, IExtendedPersistenceManager, IUserVisibleMetaData, PersistenceManager, IDisposable
    {
        private readonly ConditionalWeakTable<PersistenceCapable, Tuple<MetaPersistentType, HashSet<string>>> _entities = new ConditionalWeakTable<PersistenceCapable, Tuple<MetaPersistentType, HashSet<string>>>();
        private readonly List<WeakReference> _attached = new List<WeakReference>();
        private readonly OpenAccessContextBase _context;

        public ObjectScope(OpenAccessContextBase context)
        {
            _context = context;
        }

        public void Attach(PersistenceCapable entity, MetaPersistentType type, IEnumerable<string> loadedMembers)
        {
            if (entity == null)
                return;
            _entities.Add(entity, Tuple.Create(type, new HashSet<string>(loadedMembers)));
            _attached.Add(new WeakReference(entity));
            entity.OpenAccessEnhancedReplacePersistenceManager(this);
        }

        public IEnumerable<string> GetMemberNames(PersistenceCapable entity, ObjectState state)
        {
            Tuple<MetaPersistentType, HashSet<string>> entry;
            if (entity == null || !_entities.TryGetValue(entity, out entry))
                return Enumerable.Empty<string>();
            return entry.Item1.Members.Select(m => m.PropertyName).Where(m => entry.Item2.Contains(m) == (state == ObjectState.Clean)).ToList();
        }

        public IExtendedPersistenceManager ExtendedPersistenceManager
        {
            get { return this; }
        }

        public IUserVisibleMetaData UserVisibleMetaData
        {
            get { return this; }
        }

        /// <summary>A descriptor that lists the entity's mapped members only.</summary>
        public ICustomTypeDescriptor GetExtendedTypeDescriptor(PersistenceCapable entity)
        {
            Tuple<MetaPersistentType, HashSet<string>> entry;
            if (entity == null || !_entities.TryGetValue(entity, out entry))
                return null;
            return new MappedMembersTypeDescriptor(TypeDescriptor.GetProvider(entity).GetTypeDescriptor(entity), entry.Item1);
        }

        public object getUserObject()
        {
            return this;
        }

        public void Dispose()
        {
            foreach (var entity in _attached.Select(w => w.Target).OfType<PersistenceCapable>())
                entity.OpenAccessEnhancedReplacePersistenceManager(null);
            _attached.Clear();
        }

        private sealed class MappedMembersTypeDescriptor : CustomTypeDescriptor
        {
            private readonly MetaPersistentType _type;

            public MappedMembersTypeDescriptor(ICustomTypeDescriptor parent, MetaPersistentType type)
                : base(parent)
            {
                _type = type;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                var properties = base.GetProperties();
                return new PropertyDescriptorCollection(_type.Members.Select(m => properties.Find(m.PropertyName, false)).Where(p => p != null).ToArray(), true);
            }
        }
    }
}

namespace Telerik.OpenAccess.SPI
{
    /// <summary>What an entity knows of the scope that loaded it.</summary>
    public interface PersistenceManager
    {
        object getUserObject();
    }

    public interface IExtendedPersistenceManager
    {
        IUserVisibleMetaData UserVisibleMetaData { get; }
    }
}

namespace Telerik.OpenAccess.SPI.dataobjects
{
    /// <summary>
    /// Base of persistent classes; stands in for the part the ORM's enhancer adds to them, the link from an entity
    /// to the persistence manager of the scope that loaded it.
    /// </summary>
    public abstract class PersistenceCapable
    {
        [NonSerialized]
        private PersistenceManager _persistenceManager;

        /// <summary>Null while the entity is not attached to a scope.</summary>
        public PersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            return _persistenceManager;
        }

        internal void OpenAccessEnhancedReplacePersistenceManager(PersistenceManager persistenceManager)
        {
            _persistenceManager = persistenceManager;
        }
    }
}

namespace Telerik.OpenAccess.ComponentModel
{
    public interface IUserVisibleMetaData
    {
        ICustomTypeDescriptor GetExtendedTypeDescriptor(SPI.dataobjects.PersistenceCapable entity);
    }
}
