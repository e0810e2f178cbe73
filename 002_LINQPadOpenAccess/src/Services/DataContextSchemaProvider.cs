/*
 * Builds the LINQPad explorer tree for an OpenAccess context: one queryable item per entity set,
 * each holding child items for the public primitive and navigation members of its persistent type.
 * GetSchema checks the context type, pairs the entity sets reported by the reflection service with
 * the metadata's persistent types by full type name, then fills in and sorts each set's children.
 * A SchemaBuildContext made for each GetSchema call caches items by entity set and by member, so
 * each item is built once. Navigation items link to the item for the opposite member or, when
 * there is none, to the entity set of the other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Converters;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Metadata.Reflection;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Services
{
    public class DataContextSchemaProvider : IDataContextSchemaProvider
    {
        public DataContextSchemaProvider(IReflectionService reflectionService, AssociationMultiplicityToExplorerIconConverter multiplicityIconConverter)
        {
            Guard.ArgumentNotNull(reflectionService, "reflectionService");
            Guard.ArgumentNotNull(multiplicityIconConverter, "multiplicityIconConverter");

            _reflectionService = reflectionService;
            _multiplicityIconConverter = multiplicityIconConverter;
        }

        public AssociationMultiplicityToExplorerIconConverter MultiplicityIconConverter
        {
            get { return _multiplicityIconConverter; }
        }

        /// <summary>
        /// Primitive items are yielded before navigation items, but that order is lost because
        /// GetSchema re-sorts the children; a navigation item may come from the cache if it was
        /// already built as the opposite of another member.
        /// </summary>
        protected virtual IEnumerable<ExplorerItem> CreateChildItemsForEntityType(SchemaBuildContext context, MetaPersistentType entityType)
        {
            foreach (var primitive in entityType.Members.OfType<MetaPrimitiveMember>().Where(ShouldCreatePrimitiveMemberItem).Select(p => CreatePrimitiveMemberItem(context, p))) yield return primitive;
            foreach (var navigation in entityType.Members.OfType<MetaNavigationMember>().Where(ShouldCreateNavigationMemberItem).Select(p => CreateNavigationMemberItem(context, p))) yield return navigation;
        }

        /// <summary>
        /// The cache key is set name plus type full name, so asking again for the same pair returns
        /// the same instance. Tag must stay the MetaPersistentType, because GetSchema casts it back
        /// to build the children.
        /// </summary>
        protected virtual ExplorerItem CreateEntitySetItem(SchemaBuildContext context, EntitySetInfo entitySet, MetaPersistentType entityType)
        {
            ExplorerItem result;

            if (!context.TryGetEntitySetItem(entitySet, entityType, out result))
            {
                result = new ExplorerItem(entitySet.Name, ExplorerItemKind.QueryableObject, ExplorerIcon.Table)
                             {
                                 IsEnumerable = true,
                                 ToolTipText = DataContextDriver.FormatTypeName(entitySet.EntitySetType, false),
                                 Tag = entityType
                             };
                context.TryAddEntitySetItem(entitySet, entityType, result);
            }

            return result;
        }

        /// <summary>
        /// Many-multiplicity members become collection links and the rest become reference links;
        /// HyperlinkTarget is filled in after the item is cached.
        /// </summary>
        protected virtual ExplorerItem CreateNavigationMemberItem(SchemaBuildContext context, MetaNavigationMember member)
        {
            ExplorerItem result;

            if (!context.TryGetItemForMember(member, out result))
            {
                var opposite = member.GetOppositeMember();

                result = new ExplorerItem(member.PropertyName,
                                          member.Multiplicity == Multiplicity.Many ? ExplorerItemKind.CollectionLink : ExplorerItemKind.ReferenceLink,
                                          GetExplorerIconForNavigationMember(member))
                             {
                                 ToolTipText = DataContextDriver.FormatTypeName(ResolveMemberType(context, member), true),
                                 Tag = member
                             };

                // Caching before the opposite is resolved stops the recursion. For example,
                // building Order.Customer caches it and then builds Customer.Orders, which finds
                // Order.Customer already cached as its own opposite, so the two items link to each
                // other.
                context.TryAddItemForMember(member, result);

                ExplorerItem oppositeItem;
                MetaPersistentType oppositeType;

                // For a one-sided association, the link goes to the entity set of the type at the
                // other end: Target when this member is the source end, otherwise Source.
                if (opposite == null)
                {
                    oppositeType = ReferenceEquals(member.Association.SourceEnd, member) ? (MetaPersistentType)member.Association.Target : (MetaPersistentType)member.Association.Source;

                    // No entity set maps that type, so the item gets no hyperlink.
                    if (!context.TryGetEntitySetItemForType(oppositeType, out oppositeItem))
                    {
                        oppositeItem = null;
                    }
                }
                else if (!context.TryGetItemForMember(opposite, out oppositeItem))
                {
                    // Recurses to build the opposite item, which is cached so this branch runs at
                    // most once per pair.
                    oppositeItem = CreateNavigationMemberItem(context, opposite);
                }

                result.HyperlinkTarget = oppositeItem;
            }

            return result;
        }

        protected virtual ExplorerItem CreatePrimitiveMemberItem(SchemaBuildContext context, MetaPrimitiveMember member)
        {
            ExplorerItem result;

            if (!context.TryGetItemForMember(member, out result))
            {
                // Identity members get the key icon and all others the column icon; the text
                // appends the formatted type name in parentheses.
                result = new ExplorerItem(String.Format("{0} ({1})", member.PropertyName, DataContextDriver.FormatTypeName(ResolveMemberType(context, member), false)), ExplorerItemKind.Property, member.IsIdentity ? ExplorerIcon.Key : ExplorerIcon.Column)
                             {
                                 Tag = member
                             };
                context.TryAddItemForMember(member, result);
            }

            return result;
        }

        /// <summary>
        /// Type.GetType finds a bare type name only in mscorlib and this assembly, so the model's own types are looked up in the context's assembly.
        /// </summary>
        protected virtual Type ResolveMemberType(SchemaBuildContext context, MetaMember member)
        {
            // If neither lookup finds the type, Assembly.GetType returns null, and that null is
            // what this method returns.
            return Type.GetType(member.MemberType.FullName) ?? context.ContextType.Assembly.GetType(member.MemberType.FullName);
        }

        protected SchemaBuildContext CreateSchemaBuildContext(Type contextType, MetadataContainer contextMetadata)
        {
            return new SchemaBuildContext(contextType, contextMetadata);
        }

        /// <summary>
        /// Rejects types that the reflection service does not treat as OpenAccess contexts with an
        /// InvalidOperationException, before any schema work starts.
        /// </summary>
        protected void EnsureIsValidContextType(Type contextType)
        {
            Guard.ArgumentNotNull(contextType, "contextType");

            if (!_reflectionService.IsContextType(contextType))
            {
                throw new InvalidOperationException(String.Format("The type '{0}' is no valid OpenAccess context type !", contextType.FullName));
            }
        }

        protected virtual ExplorerIcon GetExplorerIconForNavigationMember(MetaNavigationMember navigationMember)
        {
            var multiplicity = navigationMember.Multiplicity;
            var opposite = navigationMember.GetOppositeMember();
            // A member without an opposite is treated as if the other end were Many when the icon
            // is chosen.
            var oppositeMultiplicity = opposite == null ? Multiplicity.Many : opposite.Multiplicity;

            return MultiplicityIconConverter.ToExplorerIcon(multiplicity, oppositeMultiplicity, ExplorerIcon.Column);
        }

        protected virtual bool ShouldCreateNavigationMemberItem(MetaNavigationMember member)
        {
            return member != null && member.MemberAccessModifier == MemberAccessModifier.Public;
        }

        protected virtual bool ShouldCreatePrimitiveMemberItem(MetaPrimitiveMember member)
        {
            return member != null && member.MemberAccessModifier == MemberAccessModifier.Public;
        }

        public List<ExplorerItem> GetSchema(Type contextType, MetadataContainer contextMetadata)
        {
            EnsureIsValidContextType(contextType);
            Guard.ArgumentNotNull(contextMetadata, "contextMetadata");

            var buildContext = CreateSchemaBuildContext(contextType, contextMetadata);
            var persistentTypes = contextMetadata.PersistentTypes;
            // Entity sets are ordered by name, and a set whose entity type has no persistent type
            // with the same full name is left out. ToList makes every set item exist before any
            // children are built.
            var schema = (from e in _reflectionService.GetEntitySetsFromContext(contextType).OrderBy(e => e.Name)
                          join p in persistentTypes on e.EntityType.FullName equals p.FullName
                          select CreateEntitySetItem(buildContext, e, p)).ToList();

            // Children are built only after all set items exist, so a one-sided navigation member
            // can find the other type's set item whatever its name order.
            foreach (var item in schema)
            {
                // Children sort by Kind, then by Icon descending, then by Text.
                item.Children = CreateChildItemsForEntityType(buildContext, (MetaPersistentType)item.Tag)
                    .OrderBy(e => e.Kind)
                    .ThenByDescending(e => e.Icon)
                    .ThenBy(e => e.Text)
                    .ToList();
            }

            return schema;
        }

        private readonly IReflectionService _reflectionService;
        private readonly AssociationMultiplicityToExplorerIconConverter _multiplicityIconConverter;

        /// <summary>
        /// Cache for one schema build: entity set items keyed by set and type, member items keyed
        /// by the member object.
        /// </summary>
        protected class SchemaBuildContext
        {
            public SchemaBuildContext(Type contextType, MetadataContainer contextMetadata)
            {
                Guard.ArgumentNotNull(contextType, "contextType");
                Guard.ArgumentNotNull(contextMetadata, "contextMetadata");

                ContextMetadata = contextMetadata;
                ContextType = contextType;
            }

            /// <summary>
            /// Two sets with the same name but different entity types get different keys.
            /// </summary>
            private string GetEntitySetKey(EntitySetInfo entitySet, MetaPersistentType entityType)
            {
                return String.Format("{0}_{1}", entitySet.Name, entityType.FullName);
            }

            private readonly IDictionary<MetaMember, ExplorerItem> _memberMap = new Dictionary<MetaMember, ExplorerItem>();
            private readonly IDictionary<string, Tuple<EntitySetInfo, MetaPersistentType, ExplorerItem>> _entitySetMap = new Dictionary<string, Tuple<EntitySetInfo, MetaPersistentType, ExplorerItem>>();

            public bool TryAddEntitySetItem(EntitySetInfo entitySet, MetaPersistentType entityType, ExplorerItem entitySetItem)
            {
                Guard.ArgumentNotNull(entitySet, "entitySet");
                Guard.ArgumentNotNull(entityType, "entityType");
                Guard.ArgumentNotNull(entitySetItem, "entitySetItem");

                var key = GetEntitySetKey(entitySet, entityType);

                // The first item added for a key wins; a duplicate returns false and leaves the
                // stored item unchanged.
                if (!_entitySetMap.ContainsKey(key))
                {
                    _entitySetMap[key] = new Tuple<EntitySetInfo, MetaPersistentType, ExplorerItem>(entitySet, entityType, entitySetItem);
                    return true;
                }

                return false;
            }

            public bool TryAddItemForMember(MetaMember member, ExplorerItem item)
            {
                Guard.ArgumentNotNull(member, "member");
                Guard.ArgumentNotNull(item, "item");

                if (!_memberMap.ContainsKey(member))
                {
                    _memberMap[member] = item;
                    return true;
                }

                return false;
            }

            public bool TryGetEntitySetItem(EntitySetInfo entitySet, MetaPersistentType entityType, out ExplorerItem entitySetItem)
            {
                Tuple<EntitySetInfo, MetaPersistentType, ExplorerItem> tuple;

                // Null arguments report a miss instead of throwing.
                if (entitySet == null || entityType == null || !_entitySetMap.TryGetValue(GetEntitySetKey(entitySet, entityType), out tuple))
                {
                    entitySetItem = null;
                    return false;
                }

                entitySetItem = tuple.Item3;
                return true;
            }

            public bool TryGetEntitySetItemForType(MetaPersistentType entityType, out ExplorerItem entitySetItem)
            {
                // Linear scan by reference identity; when one type backs several sets, whichever
                // set item is enumerated first is returned.
                entitySetItem = entityType == null
                                    ? null
                                    : _entitySetMap.Values.Where(v => ReferenceEquals(v.Item2, entityType)).Select(v => v.Item3).FirstOrDefault();
                return entitySetItem != null;
            }

            public bool TryGetItemForMember(MetaMember member, out ExplorerItem item)
            {
                // Null members report a miss, because a dictionary lookup with a null key would
                // throw.
                if (member == null || !_memberMap.TryGetValue(member, out item))
                {
                    item = null;
                    return false;
                }

                return true;
            }

            public Type ContextType { get; private set; }

            public int EntitySetItemCount
            {
                get { return _entitySetMap.Count; }
            }

            public IEnumerable<ExplorerItem> EntitySetItems
            {
                get { return _entitySetMap.Values.Select(v => v.Item3); }
            }

            public MetadataContainer ContextMetadata { get; private set; }
        }
    }
}
