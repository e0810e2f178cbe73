using System;
using System.Reflection;

namespace LINQPad.OpenAccess.Helpers
{
    public static class AttributeExtensions
    {
        /// <summary>
        /// Whether the member carries an attribute of the given type or a subtype, inherited ones included.
        /// </summary>
        public static bool IsMarkedWithAttribute<TAttribute>(this MemberInfo member)
            where TAttribute : Attribute
        {
            return member != null && member.IsDefined(typeof(TAttribute), true);
        }
    }
}
