/*
 * Compares metadata source infos by value, so they can be deduplicated or used as dictionary keys.
 */
using System;
using System.Collections.Generic;

namespace LINQPad.OpenAccess.Metadata
{
    /// <summary>
    /// Metadata source infos are equal when mapping type, name and path are equal.
    /// </summary>
    public class MetadataSourceInfoEqualityComparer : IEqualityComparer<IMetadataSourceInfo>
    {
        public static readonly MetadataSourceInfoEqualityComparer Default = new MetadataSourceInfoEqualityComparer();

        public bool Equals(IMetadataSourceInfo x, IMetadataSourceInfo y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // Names and paths are compared ordinally and case-sensitively; two null names count as
            // equal, but null and empty do not.
            return x.MappingType == y.MappingType && String.Equals(x.Name, y.Name) && String.Equals(x.Path, y.Path);
        }

        public int GetHashCode(IMetadataSourceInfo obj)
        {
            if (obj == null)
                return 0;
            // A null name or path hashes like an empty string, which only adds a collision, so
            // equal infos still hash alike.
            return obj.MappingType.GetHashCode() ^ (obj.Name ?? String.Empty).GetHashCode() ^ (obj.Path ?? String.Empty).GetHashCode();
        }
    }
}
