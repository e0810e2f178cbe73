/*
 * Describes a metadata source by name, path and mapping kind, without the MetadataSource object,
 * which the derived interface adds.
 */
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata
{
    public interface IMetadataSourceInfo
    {
        #region Properties

        MappingDefinitionType MappingType
        {
            get;
        }

        string Name
        {
            get;
        }

        string Path
        {
            get;
        }

        #endregion
    }
}
