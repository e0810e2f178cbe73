/*
 * Extends the metadata source description with its MetadataSource object, the form returned by
 * assembly discovery and source location.
 */
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Metadata
{
    public interface IMetadataSourceInfoWithSource : IMetadataSourceInfo
    {
        #region Properties

        MetadataSource Source
        {
            get;
        }

        #endregion
    }
}
