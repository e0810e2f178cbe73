/*
 * Classifies a metadata source into a mapping definition kind by testing its runtime type.
 */
using System;
using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Fluent;

namespace LINQPad.OpenAccess.Metadata
{
    public static class MetadataSourceExtensions
    {
        public static MappingDefinitionType GetMappingDefinitionType(this MetadataSource metadataSource)
        {
            Guard.ArgumentNotNull(metadataSource, "metadataSource");

            // The tests run in this order and the first match wins, so a source matching more than
            // one type gets the earliest kind.
            if (metadataSource is FluentMetadataSource)
            {
                return MappingDefinitionType.Fluent;
            }
            if (metadataSource is AttributesMetadataSource)
            {
                return MappingDefinitionType.Attributes;
            }
            if (metadataSource is XmlMetadataSourceBase)
            {
                return MappingDefinitionType.XmlMapping;
            }
            if (metadataSource is AggregateMetadataSource)
            {
                return MappingDefinitionType.Mixed;
            }

            // Any other source type ends here, and the exception reaches callers such as
            // ContextTypeInfo.MappingType.
            throw new NotSupportedException(String.Format("Unknown metadata source type '{0}' !", metadataSource.GetType().FullName));
        }
    }
}
