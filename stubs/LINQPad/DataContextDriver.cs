// Stand-in for the host program's driver base classes (DataContextDriver, StaticDataContextDriver):
// only the members the driver overrides or calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LINQPad.Extensibility.DataContext
{
    public abstract class DataContextDriver
    {
        private static readonly Dictionary<string, Assembly> _loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        static DataContextDriver()
        {
            // Assemblies loaded from a path are found again when a type name only carries the simple assembly name.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                Assembly assembly;
                lock (_loadedAssemblies)
                    return _loadedAssemblies.TryGetValue(new AssemblyName(args.Name).Name, out assembly) ? assembly : null;
            };
        }

        public abstract string Name { get; }

        public abstract string Author { get; }

        public abstract string GetConnectionDescription(IConnectionInfo cxInfo);

        public abstract bool ShowConnectionDialog(IConnectionInfo cxInfo, bool isNewConnection);

        public virtual IEnumerable<string> GetAssembliesToAdd(IConnectionInfo cxInfo)
        {
            return Enumerable.Empty<string>();
        }

        public virtual IEnumerable<string> GetNamespacesToAdd(IConnectionInfo cxInfo)
        {
            return Enumerable.Empty<string>();
        }

        public virtual IEnumerable<string> GetNamespacesToRemove(IConnectionInfo cxInfo)
        {
            return Enumerable.Empty<string>();
        }

        public virtual ICustomMemberProvider GetCustomDisplayMemberProvider(object objectToWrite)
        {
            return null;
        }

        public virtual void InitializeContext(IConnectionInfo cxInfo, object context, QueryExecutionManager executionManager)
        {
            if (context == null)
                throw new ArgumentNullException("context");
        }

        /// <summary>Disposes the context when it is disposable.</summary>
        public virtual void TearDownContext(IConnectionInfo cxInfo, object context, QueryExecutionManager executionManager, object[] constructorArguments)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            var disposable = context as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>Loads an assembly from a path once; later loads of the same simple name return it.</summary>
        public static Assembly LoadAssemblySafely(string fullFilePath)
        {
            var name = AssemblyName.GetAssemblyName(fullFilePath).Name;
            lock (_loadedAssemblies)
            {
                Assembly assembly;
                if (!_loadedAssemblies.TryGetValue(name, out assembly))
                {
                    assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.LoadFrom(Path.GetFullPath(fullFilePath));
                    _loadedAssemblies[name] = assembly;
                }
                return assembly;
            }
        }

        /// <summary>Formats a type name the C# way, e.g. "IQueryable&lt;Customer&gt;".</summary>
        public static string FormatTypeName(Type t, bool includeNamespaces)
        {
            if (t == null)
                throw new ArgumentNullException("t");
            if (t.IsArray)
                return FormatTypeName(t.GetElementType(), includeNamespaces) + "[]";
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
                return FormatTypeName(t.GetGenericArguments()[0], includeNamespaces) + "?";
            var name = includeNamespaces && t.Namespace != null ? t.Namespace + "." + t.Name : t.Name;
            if (!t.IsGenericType)
                return name;
            return name.Substring(0, name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(a => FormatTypeName(a, includeNamespaces))) + ">";
        }
    }

    public abstract class StaticDataContextDriver : DataContextDriver
    {
        public abstract List<ExplorerItem> GetSchema(IConnectionInfo cxInfo, Type customType);

        public virtual ParameterDescriptor[] GetContextConstructorParameters(IConnectionInfo cxInfo)
        {
            return null;
        }

        public virtual object[] GetContextConstructorArguments(IConnectionInfo cxInfo)
        {
            return null;
        }
    }
}
