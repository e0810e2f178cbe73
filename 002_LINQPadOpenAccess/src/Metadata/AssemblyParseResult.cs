/*
 * Holds the context types and metadata sources found in an assembly, never as null arrays.
 */
namespace LINQPad.OpenAccess.Metadata
{
    public class AssemblyParseResult : IAssemblyParseResult
    {
        /// <summary>
        /// This shared instance has no types or sources, so its IsEmpty is true.
        /// </summary>
        public static readonly AssemblyParseResult Empty = new AssemblyParseResult(new IContextTypeInfo[0], new IMetadataSourceInfoWithSource[0]);

        public AssemblyParseResult(IContextTypeInfo[] contextTypes, IMetadataSourceInfoWithSource[] metadataSources)
        {
            // Null arguments become empty arrays, which lets IsEmpty and callers read Length
            // without null checks.
            ContextTypes = contextTypes ?? new IContextTypeInfo[0];
            MetadataSources = metadataSources ?? new IMetadataSourceInfoWithSource[0];
        }

        public IContextTypeInfo[] ContextTypes { get; private set; }

        public bool IsEmpty
        {
            get { return ContextTypes.Length == 0 && MetadataSources.Length == 0; }
        }

        public IMetadataSourceInfoWithSource[] MetadataSources { get; private set; }
    }
}
