using LINQPad.OpenAccess.Helpers;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata
{
    /// <summary>
    /// A metadata source found in an assembly; its path is the namespace it was found under.
    /// </summary>
    public class MetadataSourceInfoWithSource : IMetadataSourceInfoWithSource
    {
        public MetadataSourceInfoWithSource(string name, string @namespace, MetadataSource source)
        {
            Guard.ArgumentNotNull(source, "source");
            Name = name;
            Path = @namespace;
            Source = source;
        }

        public MappingDefinitionType MappingType
        {
            get { return Source.GetMappingDefinitionType(); }
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        public MetadataSource Source { get; private set; }
    }
}
