using System;
using System.Collections.Generic;
using LINQPad.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// Compares context type infos by the full name of their context type, so a type found again
    /// in a reloaded assembly counts as the same.
    /// </summary>
    public class ContextTypeInfoEqualityComparer : IEqualityComparer<IContextTypeInfo>
    {
        public static readonly ContextTypeInfoEqualityComparer Default = new ContextTypeInfoEqualityComparer();

        private static string? GetKey(IContextTypeInfo? contextTypeInfo)
        {
            return contextTypeInfo?.ContextType?.FullName;
        }

        public bool Equals(IContextTypeInfo? x, IContextTypeInfo? y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x is null || y is null)
            {
                return false;
            }
            return string.Equals(GetKey(x), GetKey(y), StringComparison.Ordinal);
        }

        public int GetHashCode(IContextTypeInfo obj)
        {
            var key = GetKey(obj);
            return key == null ? 0 : StringComparer.Ordinal.GetHashCode(key);
        }
    }
}
