namespace LINQPad.OpenAccess.Metadata
{
    /// <summary>
    /// Result of parsing an assembly for context types and metadata sources.
    /// </summary>
    public interface IAssemblyParseResult
    {
        #region Properties

        IContextTypeInfo[] ContextTypes
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this result is empty, i.e.
        /// has no context types nor metadata sources at all.
        /// </summary>
        bool IsEmpty
        {
            get;
        }

        IMetadataSourceInfoWithSource[] MetadataSources
        {
            get;
        }

        #endregion
    }
}
