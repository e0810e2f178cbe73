/*
 * Produces an attribute-based metadata source for each context type in an assembly that uses
 * metadata attributes. Context types come from the reflection service. A type qualifies when one
 * of its entity sets has the attribute on its entity type or set type, or when any public method
 * of the context has it. Each qualifying type is passed to AttributesMetadataSource.FromContext
 * and labeled with the context's name and namespace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata.Reflection.Locators
{
    public class AttributesMetadataSourceLocator : IMetadataSourceLocator
    {
        #region Private/sealed Fields/Properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IReflectionService _reflectionService;

        private IMetadataSourceInfoWithSource AssembleMetadataSourceInfoWithSource(Type contextType)
        {
            var metadataSource = Telerik.OpenAccess.Metadata.AttributesMetadataSource.FromContext(contextType);
            return new MetadataSourceInfoWithSource(contextType.Name, contextType.Namespace, metadataSource);
        }

        private bool EntitySetPropertyHasMetadataAttributesDefined(EntitySetInfo entitySetInfo)
        {
            if (entitySetInfo == null)
            {
                return false;
            }

            // Both the entity type and the set property's declared type are checked.
            return entitySetInfo.EntityType.IsMarkedWithAttribute<MetadataAttribute>() ||
                   entitySetInfo.EntitySetType.IsMarkedWithAttribute<MetadataAttribute>();
        }

        private bool HasMetadataAttributesDefined(Type contextType)
        {
            if (contextType == null)
            {
                return false;
            }

            var entitySetInfos = _reflectionService.GetEntitySetsFromContext(contextType);
            // Entity sets are checked first; the method scan runs only when no entity set
            // qualifies.
            if (entitySetInfos.Any(EntitySetPropertyHasMetadataAttributesDefined))
            {
                return true;
            }

            if (contextType.GetMethods().Any(m => m.IsMarkedWithAttribute<MetadataAttribute>()))
            {
                return true;
            }

            return false;
        }

        #endregion

        public AttributesMetadataSourceLocator(IReflectionService reflectionService)
        {
            Guard.ArgumentNotNull(reflectionService, "reflectionService");
            _reflectionService = reflectionService;
        }

        public IEnumerable<IMetadataSourceInfoWithSource> GetFromAssembly(Assembly assembly)
        {
            Guard.ArgumentNotNull(assembly, "assembly");
            // Lazy: FromContext runs for each qualifying type only while the sequence is
            // enumerated, and runs again on each re-enumeration.
            var metadataSourceInfosWithSource = _reflectionService.GetContextTypesFromAssembly(assembly).Where(HasMetadataAttributesDefined).Select(AssembleMetadataSourceInfoWithSource);

            return metadataSourceInfosWithSource;
        }
    }
}
