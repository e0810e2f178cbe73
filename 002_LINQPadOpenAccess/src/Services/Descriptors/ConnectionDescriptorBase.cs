/*
 * Base for connection descriptors: subclasses decide whether they can describe a connection and
 * build its text. Two helpers read the custom assembly path and the short context type name from
 * the connection info. A priority is fixed at construction.
 */
#region

using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

#endregion

namespace LINQPad.OpenAccess.Services.Descriptors
{
    public abstract class ConnectionDescriptorBase : IConnectionDescriptor
    {
        #region Methods

        #region IConnectionDescriptor Members

        public abstract bool CanDescribe(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        public abstract string Describe(IConnectionInfo connectionInfo, DriverSettings driverSettings);

        #endregion

        protected string GetContextAssemblyPath(IConnectionInfo connectionInfo)
        {
            // A null at any level of the chain yields null rather than throwing.
            return connectionInfo?.CustomTypeInfo?.CustomAssemblyPath;
        }

        protected string GetContextTypeName(IConnectionInfo connectionInfo)
        {
            if (connectionInfo != null)
            {
                ICustomTypeInfo info = connectionInfo.CustomTypeInfo;
                if (info != null && !string.IsNullOrWhiteSpace(info.CustomTypeName))
                {
                    var split = info.CustomTypeName.Split('.');
                    // Keeps only the segment after the last dot, e.g. "Models.Data.ShopContext"
                    // gives "ShopContext"; a name without dots is returned whole.
                    return split[split.Length - 1];
                }
            }
            // Missing info or a blank type name yields an empty string, not null as
            // GetContextAssemblyPath returns.
            return string.Empty;
        }

        #endregion

        #region Constructors

        public ConnectionDescriptorBase(int priority = 0)
        {
            Priority = priority;
        }

        #endregion

        #region Properties

        public int Priority { get; private set; }

        #endregion
    }
}
