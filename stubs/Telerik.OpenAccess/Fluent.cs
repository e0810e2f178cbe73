// Replacement for the ORM's fluent mapping (Telerik.OpenAccess.Metadata.Fluent): a source whose subclass
// prepares the mapping in code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Telerik.OpenAccess.Metadata.Fluent
{
    /// <summary>
    /// Gives the model builder the configurations returned by the subclass's PrepareMapping,
    /// turning each into a TypeMapping only as GetMappings is enumerated.
    /// MappingConfiguration&lt;T&gt; collects a table name and its members through chained calls.
    /// The property and association configurations it returns write into the member mapping just
    /// added to that list.
    /// </summary>
    public abstract class FluentMetadataSource : MetadataSource
    {
        /// <summary>The mapping of each persistent class, prepared by the subclass.</summary>
        protected abstract IList<MappingConfiguration> PrepareMapping();

        internal override IEnumerable<TypeMapping> GetMappings()
        {
            return PrepareMapping().Select(m => m.ToTypeMapping());
        }
    }

    public abstract class MappingConfiguration
    {
        internal abstract TypeMapping ToTypeMapping();
    }

    public class MappingConfiguration<T> : MappingConfiguration
    {
        private readonly List<MemberMapping> _members = new List<MemberMapping>();
        private string _table;

        public MappingConfiguration<T> ToTable(string tableName)
        {
            _table = tableName;
            return this;
        }

        public PropertyConfiguration HasProperty(Expression<Func<T, object>> property)
        {
            var member = new MemberMapping(GetPropertyName(property));
            _members.Add(member);
            return new PropertyConfiguration(member);
        }

        public AssociationConfiguration<TTarget> HasAssociation<TTarget>(Expression<Func<T, object>> property)
        {
            var member = new MemberMapping(GetPropertyName(property)) { IsNavigation = true };
            _members.Add(member);
            return new AssociationConfiguration<TTarget>(member);
        }

        internal override TypeMapping ToTypeMapping()
        {
            var mapping = new TypeMapping(typeof(T), _table);
            mapping.Members.AddRange(_members);
            return mapping;
        }

        internal static string GetPropertyName(LambdaExpression expression)
        {
            var body = expression.Body is UnaryExpression ? ((UnaryExpression)expression.Body).Operand : expression.Body;
            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression must select a property !", "expression");
            return member.Member.Name;
        }
    }

    public class PropertyConfiguration
    {
        private readonly MemberMapping _member;

        internal PropertyConfiguration(MemberMapping member)
        {
            _member = member;
        }

        public PropertyConfiguration IsIdentity()
        {
            _member.IsIdentity = true;
            return this;
        }

        public PropertyConfiguration HasColumnName(string columnName)
        {
            _member.Column = columnName;
            return this;
        }
    }

    public class AssociationConfiguration<TTarget>
    {
        private readonly MemberMapping _member;

        internal AssociationConfiguration(MemberMapping member)
        {
            _member = member;
        }

        public AssociationConfiguration<TTarget> WithOpposite(Expression<Func<TTarget, object>> opposite)
        {
            _member.Opposite = MappingConfiguration<TTarget>.GetPropertyName(opposite);
            return this;
        }
    }
}
