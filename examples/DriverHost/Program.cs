/*
 * Runs a static data-context driver outside the host, making the host's calls in the host's order.
 * It loads a saved connection and, when that connection names an app config, runs itself again in
 * a new application domain that uses that config. It then picks a driver type from the DLLs in a
 * folder and prints what the driver reports about the connection and its schema. Last, it builds
 * the custom context from the driver's constructor arguments, lets the driver initialize it, reads
 * the first row of the first queryable set, prints how the driver shows that row and tears the
 * context down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LINQPad.Extensibility.DataContext;

namespace DriverHost
{
    /// <summary>
    /// Usage: DriverHost.exe DRIVER_FOLDER CONNECTION_FILE. Does what the host program does with a static data-context
    /// driver: creates it, describes the saved connection, builds the schema, creates the context and runs one query.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit code 2 means wrong usage and 0 means success; other failures end the run with
            // an unhandled exception.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DriverHost.exe DRIVER_FOLDER CONNECTION_FILE");
                return 2;
            }

            var cx = ConnectionInfo.Load(args[1]);
            // Like the host, queries run in a domain whose config file is the connection's app config.
            var configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // The new domain runs this same program with the same arguments. There the domain's
            // config file is AppConfigPath, so this test fails and the run goes on below. Load
            // makes AppConfigPath absolute and configFile is made absolute here, so one file
            // written two ways still compares equal and no further domain is started.
            if (!string.IsNullOrEmpty(cx.AppConfigPath) && (configFile == null || Path.GetFullPath(configFile) != cx.AppConfigPath))
            {
                var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = cx.AppConfigPath };
                // ExecuteAssembly returns the child's Main result, so the child's exit code
                // becomes this process's exit code.
                return AppDomain.CreateDomain("query", null, setup).ExecuteAssembly(typeof(Program).Assembly.Location, args);
            }

            var driver = CreateDriver(args[0]);
            // Loading through LoadAssemblySafely records the assembly under its simple name, so
            // later loads of that name through it return this same Assembly. Passing true makes
            // GetType throw when the type name is not found.
            var customType = DataContextDriver.LoadAssemblySafely(cx.CustomTypeInfo.CustomAssemblyPath).GetType(cx.CustomTypeInfo.CustomTypeName, true);
            Console.WriteLine("Driver:      {0}", driver.Name);
            Console.WriteLine("Author:      {0}", driver.Author);
            Console.WriteLine("Connection:  {0}", driver.GetConnectionDescription(cx));
            Console.WriteLine("Assemblies:  {0}", string.Join(", ", driver.GetAssembliesToAdd(cx)));
            Console.WriteLine("Namespaces:  {0}", string.Join(", ", driver.GetNamespacesToAdd(cx)));
            Console.WriteLine("Parameters:  {0}", string.Join(", ", driver.GetContextConstructorParameters(cx).Select(p => p.FullTypeName + " " + p.ParameterName)));
            // This one array is passed to the context's constructor and later to TearDownContext.
            var arguments = driver.GetContextConstructorArguments(cx);
            Console.WriteLine("Arguments:   {0}", string.Join(", ", arguments.Select(Describe)));

            var schema = driver.GetSchema(cx, customType);
            Console.WriteLine("Schema:");
            foreach (var item in schema)
                Print(item, "  ");

            // Activator picks the constructor whose parameters fit the arguments; a null array
            // from the driver selects the parameterless constructor.
            var context = Activator.CreateInstance(customType, arguments);
            // The manager carries Console.Out as its SQL translation writer, so any text the
            // driver sends there appears in this program's output.
            var executionManager = new QueryExecutionManager(Console.Out);
            driver.InitializeContext(cx, context, executionManager);
            // First throws if the schema has no QueryableObject item. The item's Text must be a
            // property name on the context type, because the next lines read that property by
            // reflection.
            var entitySet = schema.First(i => i.Kind == ExplorerItemKind.QueryableObject);
            Console.WriteLine("Query:       {0}.First()", entitySet.Text);
            // Enumerating the property's value runs the query, and First throws when the set is
            // empty.
            var entity = ((IEnumerable)customType.GetProperty(entitySet.Text).GetValue(context)).Cast<object>().First();
            // A null provider means the driver leaves the display to the host.
            var members = driver.GetCustomDisplayMemberProvider(entity);
            Console.WriteLine("Display of {0}:", DataContextDriver.FormatTypeName(entity.GetType(), false));
            if (members == null)
                Console.WriteLine("  (the host's own display)");
            else
            {
                // The three lists are matched by index. The loop counts by names, so the type and
                // value lists must be at least as long.
                var names = members.GetNames().ToList();
                var types = members.GetTypes().ToList();
                var values = members.GetValues().ToList();
                for (int i = 0; i < names.Count; i++)
                    Console.WriteLine("  {0} ({1}) = {2}", names[i], DataContextDriver.FormatTypeName(types[i], false), values[i] ?? "null");
            }
            // Teardown runs after the query with the same context and arguments; it is skipped if
            // an earlier step throws.
            driver.TearDownContext(cx, context, executionManager, arguments);
            Console.WriteLine("Context torn down.");
            return 0;
        }

        /// <summary>The first driver type with a parameterless constructor in the folder's assemblies.</summary>
        private static StaticDataContextDriver CreateDriver(string folder)
        {
            // Assemblies whose simple name is already loaded in this domain are not scanned; only
            // the folder's other DLLs can supply a driver.
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            // Files are tried in sorted path order, so a folder with several driver DLLs always
            // gives the same one.
            foreach (var file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f))
            {
                if (loaded.Contains(AssemblyName.GetAssemblyName(file).Name))
                    continue;
                Type[] types;
                try
                {
                    types = DataContextDriver.LoadAssemblySafely(file).GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When only some types fail to load, the search still covers the ones that
                    // loaded; the exception's array holds null for each failed type.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                // A parameterless constructor is required because the driver is created with
                // Activator.CreateInstance(Type).
                var driverType = types.FirstOrDefault(t => typeof(StaticDataContextDriver).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                if (driverType != null)
                    return (StaticDataContextDriver)Activator.CreateInstance(driverType);
            }
            // Reached when no DLL holds a usable driver, including when the folder has no DLLs at
            // all.
            throw new InvalidOperationException("No data-context driver in " + folder);
        }

        private static string Describe(object argument)
        {
            if (argument == null)
                return "null";
            // An argument with a ProviderName property is shown with its Backend and ProviderName
            // values. For example, BackendConfiguration { Backend = "mssql", ProviderName =
            // "System.Data.SqlClient" } prints as "BackendConfiguration { Backend = mssql,
            // ProviderName = System.Data.SqlClient }". Strings are quoted, and any other value
            // shows only its type's full name.
            var backend = argument.GetType().GetProperty("ProviderName");
            if (backend != null)
                return string.Format("{0} {{ Backend = {1}, ProviderName = {2} }}", argument.GetType().Name, argument.GetType().GetProperty("Backend").GetValue(argument), backend.GetValue(argument));
            return argument is string ? "\"" + argument + "\"" : argument.GetType().FullName;
        }

        /// <summary>
        /// Prints one line per item and then its children two spaces deeper, treating a null
        /// Children list as empty. For example, a top-level item "Customers" with a child "Orders"
        /// that links to another item "Orders" prints "  Customers  [...]" and then "    Orders
        /// [...]  -&gt; Orders".
        /// </summary>
        private static void Print(ExplorerItem item, string indent)
        {
            Console.WriteLine("{0}{1}  [{2}, {3}]{4}{5}", indent, item.Text, item.Kind, item.Icon,
                item.ToolTipText == null ? "" : "  : " + item.ToolTipText,
                item.HyperlinkTarget == null ? "" : "  -> " + item.HyperlinkTarget.Text);
            foreach (var child in item.Children ?? new List<ExplorerItem>())
                Print(child, indent + "  ");
        }
    }
}
