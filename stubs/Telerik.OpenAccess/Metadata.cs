// Replacement for the ORM's metadata model (Telerik.OpenAccess.Metadata): the metadata sources and the
// MetadataContainer they build from their own mapping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Telerik.OpenAccess.Metadata
{
    /// <summary>
    /// Each source yields TypeMappings: from the Table, Column and Association attributes on the
    /// element types of a context's IQueryable properties, from an XML resource, from fluent
    /// configurations, or from several sources chained together. ModelBuilder then turns them into
    /// a MetadataContainer in two passes. The first pass creates one persistent type per CLR type.
    /// The second pass adds primitive and navigation members. A last step links each navigation to
    /// its named opposite in one shared MetaAssociation. GetModel rebuilds the model from the
    /// mappings on every call.
    /// </summary>
    public enum MappingDefinitionType
    {
        Fluent,
        Attributes,
        XmlMapping,
        Mixed
    }

    public enum Multiplicity
    {
        One,
        ZeroOrOne,
        Many
    }

    public enum MemberAccessModifier
    {
        Public,
        Protected,
        Internal,
        Private
    }

    /// <summary>A mapping source; GetModel builds the model from the source's mapping each time it is called.</summary>
    public abstract class MetadataSource
    {
        public MetadataContainer GetModel()
        {
            return ModelBuilder.Build(GetMappings());
        }

        internal abstract IEnumerable<TypeMapping> GetMappings();
    }

    /// <summary>Reads the mapping attributes on the entity types of a context.</summary>
    public class AttributesMetadataSource : MetadataSource
    {
        private readonly Type _contextType;

        protected AttributesMetadataSource(Type contextType)
        {
            if (contextType == null)
                throw new ArgumentNullException("contextType");
            _contextType = contextType;
        }

        public static AttributesMetadataSource FromContext(Type contextType)
        {
            return new AttributesMetadataSource(contextType);
        }

        /// <summary>The element types of the context's IQueryable properties that carry a Table attribute.</summary>
        internal override IEnumerable<TypeMapping> GetMappings()
        {
            var entityTypes = _contextType.GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IQueryable<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0])
                .Where(t => t.IsDefined(typeof(TableAttribute), true))
                .Distinct();
            foreach (var entityType in entityTypes)
            {
                var mapping = new TypeMapping(entityType, entityType.GetCustomAttribute<TableAttribute>(true).Name);
                foreach (var property in entityType.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var column = property.GetCustomAttribute<ColumnAttribute>(true);
                    if (column != null)
                        mapping.Members.Add(new MemberMapping(property.Name) { Column = column.Name, IsIdentity = column.IsPrimaryKey });
                    var association = property.GetCustomAttribute<AssociationAttribute>(true);
                    if (association != null)
                        mapping.Members.Add(new MemberMapping(property.Name) { IsNavigation = true, Opposite = association.Opposite });
                }
                yield return mapping;
            }
        }
    }

    public abstract class XmlMetadataSourceBase : MetadataSource
    {
    }

    /// <summary>
    /// Reads an XML mapping: &lt;mapping&gt;&lt;type name="Ns.Class" table="t"&gt;&lt;member name="Id" column="id" identity="true"/&gt;
    /// &lt;navigation name="Orders" opposite="Customer"/&gt;&lt;/type&gt;&lt;/mapping&gt;; type names are looked up in the given assembly.
    /// </summary>
    public class XmlMetadataSource : XmlMetadataSourceBase
    {
        private readonly XDocument _mapping;
        private readonly Assembly _assembly;

        protected XmlMetadataSource(XDocument mapping, Assembly assembly)
        {
            _mapping = mapping;
            _assembly = assembly;
        }

        public static XmlMetadataSource FromAssemblyResource(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new FileNotFoundException(string.Format("The assembly '{0}' has no resource '{1}' !", assembly.GetName().Name, resourceName), resourceName);
                return new XmlMetadataSource(XDocument.Load(stream), assembly);
            }
        }

        internal override IEnumerable<TypeMapping> GetMappings()
        {
            foreach (var type in _mapping.Root.Elements("type"))
            {
                var mapping = new TypeMapping(_assembly.GetType((string)type.Attribute("name"), true), (string)type.Attribute("table"));
                foreach (var member in type.Elements())
                    mapping.Members.Add(new MemberMapping((string)member.Attribute("name"))
                    {
                        Column = (string)member.Attribute("column"),
                        IsIdentity = (bool?)member.Attribute("identity") ?? false,
                        IsNavigation = member.Name.LocalName == "navigation",
                        Opposite = (string)member.Attribute("opposite")
                    });
                yield return mapping;
            }
        }
    }

    /// <summary>Joins the mappings of several sources into one model.</summary>
    public class AggregateMetadataSource : MetadataSource
    {
        private readonly MetadataSource[] _sources;

        public AggregateMetadataSource(params MetadataSource[] sources)
        {
            _sources = sources;
        }

        internal override IEnumerable<TypeMapping> GetMappings()
        {
            return _sources.SelectMany(s => s.GetMappings());
        }
    }

    public class MetadataContainer
    {
        internal MetadataContainer(IList<MetaPersistentType> persistentTypes)
        {
            PersistentTypes = persistentTypes;
        }

        public IList<MetaPersistentType> PersistentTypes { get; private set; }
    }

    /// <summary>A type as the model names it.</summary>
    public class MetaType
    {
        internal MetaType(string fullName, string name)
        {
            FullName = fullName;
            Name = name;
        }

        public string FullName { get; private set; }

        public string Name { get; private set; }
    }

    public class MetaPersistentType : MetaType
    {
        internal MetaPersistentType(Type clrType, string tableName)
            : base(clrType.FullName, clrType.Name)
        {
            ClrType = clrType;
            TableName = tableName;
            Members = new List<MetaMember>();
        }

        internal Type ClrType { get; private set; }

        public string TableName { get; private set; }

        public IList<MetaMember> Members { get; private set; }
    }

    public abstract class MetaMember
    {
        internal MetaMember(string propertyName, MetaType memberType, MemberAccessModifier accessModifier)
        {
            PropertyName = propertyName;
            MemberType = memberType;
            MemberAccessModifier = accessModifier;
        }

        public string PropertyName { get; private set; }

        public MetaType MemberType { get; private set; }

        public MemberAccessModifier MemberAccessModifier { get; private set; }
    }

    public class MetaPrimitiveMember : MetaMember
    {
        internal MetaPrimitiveMember(string propertyName, MetaType memberType, MemberAccessModifier accessModifier, string columnName, bool isIdentity)
            : base(propertyName, memberType, accessModifier)
        {
            ColumnName = columnName;
            IsIdentity = isIdentity;
        }

        public string ColumnName { get; private set; }

        public bool IsIdentity { get; private set; }
    }

    public class MetaNavigationMember : MetaMember
    {
        internal MetaNavigationMember(string propertyName, MetaType memberType, MemberAccessModifier accessModifier, Multiplicity multiplicity)
            : base(propertyName, memberType, accessModifier)
        {
            Multiplicity = multiplicity;
        }

        public Multiplicity Multiplicity { get; private set; }

        public MetaAssociation Association { get; internal set; }

        /// <summary>The member at the other end of the association, or null when the association is one-sided.</summary>
        public MetaNavigationMember GetOppositeMember()
        {
            if (Association == null)
                return null;
            return ReferenceEquals(Association.SourceEnd, this) ? Association.TargetEnd : Association.SourceEnd;
        }
    }

    public class MetaAssociation
    {
        internal MetaAssociation(MetaType source, MetaType target, MetaNavigationMember sourceEnd, MetaNavigationMember targetEnd)
        {
            Source = source;
            Target = target;
            SourceEnd = sourceEnd;
            TargetEnd = targetEnd;
        }

        public MetaType Source { get; private set; }

        public MetaType Target { get; private set; }

        public MetaNavigationMember SourceEnd { get; private set; }

        public MetaNavigationMember TargetEnd { get; private set; }
    }

    internal sealed class TypeMapping
    {
        public TypeMapping(Type clrType, string table)
        {
            ClrType = clrType;
            Table = table;
            Members = new List<MemberMapping>();
        }

        public Type ClrType { get; private set; }

        public string Table { get; private set; }

        public List<MemberMapping> Members { get; private set; }
    }

    internal sealed class MemberMapping
    {
        public MemberMapping(string property)
        {
            Property = property;
        }

        public string Property { get; private set; }

        public string Column { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsNavigation { get; set; }

        public string Opposite { get; set; }
    }

    /// <summary>Turns type mappings into persistent types with primitive and navigation members and their associations.</summary>
    internal static class ModelBuilder
    {
        public static MetadataContainer Build(IEnumerable<TypeMapping> mappings)
        {
            var typeMappings = mappings.ToList();
            var types = new Dictionary<Type, MetaPersistentType>();
            foreach (var mapping in typeMappings)
                if (!types.ContainsKey(mapping.ClrType))
                    types.Add(mapping.ClrType, new MetaPersistentType(mapping.ClrType, mapping.Table ?? mapping.ClrType.Name));

            var navigations = new List<Tuple<MetaNavigationMember, MetaPersistentType, MetaPersistentType, string>>();
            foreach (var mapping in typeMappings)
            {
                var type = types[mapping.ClrType];
                foreach (var member in mapping.Members)
                {
                    var property = mapping.ClrType.GetProperty(member.Property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (property == null)
                        throw new InvalidOperationException(string.Format("The type '{0}' has no property '{1}' !", mapping.ClrType.FullName, member.Property));
                    var access = GetAccessModifier(property.GetGetMethod(true));
                    if (!member.IsNavigation)
                    {
                        type.Members.Add(new MetaPrimitiveMember(property.Name, new MetaType(property.PropertyType.FullName, property.PropertyType.Name), access, member.Column ?? property.Name, member.IsIdentity));
                        continue;
                    }

                    var elementType = GetCollectionElementType(property.PropertyType);
                    MetaPersistentType target;
                    if (!types.TryGetValue(elementType ?? property.PropertyType, out target))
                        throw new InvalidOperationException(string.Format("The association '{0}.{1}' points to the unmapped type '{2}' !", mapping.ClrType.FullName, property.Name, (elementType ?? property.PropertyType).FullName));
                    var navigation = elementType == null
                        ? new MetaNavigationMember(property.Name, target, access, Multiplicity.ZeroOrOne)
                        : new MetaNavigationMember(property.Name, new MetaType(property.PropertyType.FullName, property.PropertyType.Name), access, Multiplicity.Many);
                    type.Members.Add(navigation);
                    navigations.Add(Tuple.Create(navigation, type, target, member.Opposite));
                }
            }

            // One association per pair of ends; an end already joined from the other side is skipped.
            foreach (var navigation in navigations.Where(n => n.Item1.Association == null))
            {
                MetaNavigationMember opposite = null;
                if (navigation.Item4 != null)
                {
                    opposite = navigation.Item3.Members.OfType<MetaNavigationMember>().FirstOrDefault(m => m.PropertyName == navigation.Item4);
                    if (opposite == null)
                        throw new InvalidOperationException(string.Format("The type '{0}' has no mapped association '{1}' !", navigation.Item3.FullName, navigation.Item4));
                }
                navigation.Item1.Association = new MetaAssociation(navigation.Item2, navigation.Item3, navigation.Item1, opposite);
                if (opposite != null)
                    opposite.Association = navigation.Item1.Association;
            }

            return new MetadataContainer(types.Values.ToList());
        }

        private static MemberAccessModifier GetAccessModifier(MethodInfo getter)
        {
            if (getter == null || getter.IsPrivate)
                return MemberAccessModifier.Private;
            if (getter.IsPublic)
                return MemberAccessModifier.Public;
            return getter.IsAssembly ? MemberAccessModifier.Internal : MemberAccessModifier.Protected;
        }

        private static Type GetCollectionElementType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type))
                return null;
            var enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }
    }
}
