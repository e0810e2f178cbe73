/*
 * Runs the static data context driver's host-facing jobs against the Shop example model: naming,
 * schema, constructor parameters and arguments, context setup and teardown, display members, and
 * saving and reading settings. Connection points a ConnectionInfo at ShopContext's assembly and,
 * when settings are given, saves them through the repository from ServiceLocator.Current, so the
 * driver later reads them back from the connection just as it does for a saved one. Settings
 * supplies a DriverSettings with the context type filled in and a custom connection by default.
 * The last three tests check which exceptions appear when saved settings are missing or point to
 * something that cannot be used.
 */
using System;
using System.IO;
using System.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess;
using LINQPad.OpenAccess.Infrastructure;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using Shop;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Xunit;

namespace Driver.Tests
{
    /// <summary>
    /// The driver's jobs, run as the host runs them: the driver made with its parameterless constructor, a
    /// connection to the example's model whose settings the driver's own repository saved.
    /// </summary>
    public class DriverTests
    {
        /// <summary>
        /// Built with the parameterless constructor, the same way the host creates a driver.
        /// </summary>
        private readonly OpenAccessStaticDataContextDriver _driver = new OpenAccessStaticDataContextDriver();

        /// <summary>
        /// Passing null settings skips saving, which leaves the connection with no driver data.
        /// </summary>
        private static ConnectionInfo Connection(DriverSettings settings, string cxString = "data source=ShopData.xml", string provider = null)
        {
            var cx = new ConnectionInfo();
            cx.CustomTypeInfo.CustomAssemblyPath = typeof(ShopContext).Assembly.Location;
            cx.CustomTypeInfo.CustomTypeName = typeof(ShopContext).FullName;
            cx.DatabaseInfo.CustomCxString = cxString;
            cx.DatabaseInfo.Provider = provider;
            if (settings != null)
                ServiceLocator.Current.Get<IDataContextSettingsRepository>().SaveSettings(cx, settings);
            return cx;
        }

        private static DriverSettings Settings(MetadataSourceSettings metadataSource = null, ConnectionSettings connection = null)
        {
            return new DriverSettings
            {
                AssemblyQualifiedContextTypeName = typeof(ShopContext).FullName + ", " + typeof(ShopContext).Assembly.GetName().Name,
                MetadataSource = metadataSource,
                Connection = connection ?? new ConnectionSettings()
            };
        }

        [Fact]
        public void NameAuthorAndDescriptionComeFromTheAssemblyAndTheConnection()
        {
            Assert.Equal("OpenAccess Data Context", _driver.Name);
            Assert.Equal("LINQPadOpenAccess project", _driver.Author);
            // The description joins the context type name with the assembly's file name.
            Assert.Equal("ShopContext in ShopModel.dll", _driver.GetConnectionDescription(Connection(Settings())));
        }

        [Fact]
        public void SchemaListsEntitySetsWithTheirMembersAndLinks()
        {
            var schema = _driver.GetSchema(Connection(Settings()), typeof(ShopContext));

            // Entity sets come in this order, so schema[0] is Customers and schema[1] is Orders.
            Assert.Equal(new[] { "Customers", "Orders", "Products" }, schema.Select(i => i.Text));
            var orders = schema[1];
            // Scalar members carry their type in parentheses; the navigation member carries only
            // its name.
            Assert.Equal(new[] { "Id (Int32)", "Placed (DateTime)", "Total (Decimal)", "Customer" }, orders.Children.Select(i => i.Text));
            var customer = orders.Children.Single(i => i.Text == "Customer");
            Assert.Equal(ExplorerIcon.ManyToOne, customer.Icon);
            Assert.Equal("Shop.Customer", customer.ToolTipText);
            // The link points at the very Orders item under Customers, the same object rather than
            // a copy.
            Assert.Same(schema[0].Children.Single(i => i.Text == "Orders"), customer.HyperlinkTarget);
        }

        [Fact]
        public void SchemaFollowsTheSavedMetadataSource()
        {
            var xml = new MetadataSourceSettings { MappingType = MappingDefinitionType.XmlMapping, Name = "ShopXml", Path = "ShopModel.Mapping" };

            var schema = _driver.GetSchema(Connection(Settings(xml)), typeof(ShopContext));

            // The saved XML mapping maps only two of the sets, so Products is missing from the
            // schema.
            Assert.Equal(new[] { "Customers", "Orders" }, schema.Select(i => i.Text));
        }

        [Fact]
        public void ConstructorArgumentsUseTheCustomConnectionString()
        {
            var fluent = new MetadataSourceSettings { MappingType = MappingDefinitionType.Fluent, Name = "ShopFluentMetadataSource", Path = "Shop" };
            var cx = Connection(Settings(fluent));

            // The three parameters match ShopContext's three-argument constructor.
            Assert.Equal(new[] { "connection", "backendConfiguration", "metadataSource" }, _driver.GetContextConstructorParameters(cx).Select(p => p.ParameterName));
            var args = _driver.GetContextConstructorArguments(cx);
            Assert.Equal("data source=ShopData.xml", args[0]);
            // No backend is set in these settings, and the argument still carries mssql.
            Assert.Equal("mssql", ((BackendConfiguration)args[1]).Backend);
            Assert.IsType<ShopFluentMetadataSource>(args[2]);
        }

        [Fact]
        public void ConstructorArgumentsReadAPredefinedConnectionFromTheAppConfig()
        {
            // The custom string is null, so the only source for the connection string is the named
            // app config entry.
            var cx = Connection(Settings(connection: new PredefinedConnectionSettings { ConnectionName = "Shop" }), cxString: null);
            cx.AppConfigPath = Path.GetTempFileName();
            try
            {
                // The entry's string differs from the default one, so a match proves the app
                // config was read.
                File.WriteAllText(cx.AppConfigPath, "<configuration><connectionStrings><add name='Shop' connectionString='data source=Other.xml' providerName='System.Data.SqlClient'/></connectionStrings></configuration>");

                Assert.Equal("data source=Other.xml", _driver.GetContextConstructorArguments(cx)[0]);
            }
            finally
            {
                File.Delete(cx.AppConfigPath);
            }
        }

        [Fact]
        public void EncryptedCustomConnectionStringIsDecrypted()
        {
            var cx = Connection(Settings());
            // The string is encrypted with the connection itself, and the flag tells the driver to
            // decrypt it before use.
            cx.DatabaseInfo.CustomCxString = cx.Encrypt("data source=Secret.xml");
            cx.DatabaseInfo.EncryptCustomCxString = true;

            Assert.Equal("data source=Secret.xml", _driver.GetContextConstructorArguments(cx)[0]);
        }

        [Fact]
        public void DefaultConstructorTakesNoArguments()
        {
            var settings = Settings();
            settings.Initialization.UseDefaultConstructor = true;
            var cx = Connection(settings);

            // With the default constructor, the driver reports no parameters and supplies no
            // arguments.
            Assert.Empty(_driver.GetContextConstructorParameters(cx));
            Assert.Empty(_driver.GetContextConstructorArguments(cx));
        }

        [Fact]
        public void InitializeContextLogsSqlUntilTearDown()
        {
            var cx = Connection(Settings());
            var args = _driver.GetContextConstructorArguments(cx);
            // The context is built as the host would build it, from the driver's own arguments.
            var context = (ShopContext)Activator.CreateInstance(typeof(ShopContext), args);
            var sql = new StringWriter();
            var executionManager = new QueryExecutionManager(sql);

            // After this call the context's queries write their SQL to the execution manager's
            // writer, which is how the FROM clause appears in sql.
            _driver.InitializeContext(cx, context, executionManager);
            Assert.Equal(2, context.Customers.ToList().Count);
            Assert.Contains("FROM [customers]", sql.ToString());

            // Teardown must detach the log again, leaving Log null.
            _driver.TearDownContext(cx, context, executionManager, args);
            Assert.Null(context.Log);
        }

        [Fact]
        public void DisplayShowsMappedMembersAndLeavesHollowOnesUnloaded()
        {
            var context = (ShopContext)Activator.CreateInstance(typeof(ShopContext), _driver.GetContextConstructorArguments(Connection(Settings())));
            var order = context.Orders.First();
            // The assigned Customer still shows as null in the values below.
            order.Customer = new Customer();

            var members = _driver.GetCustomDisplayMemberProvider(order);

            Assert.Equal(new[] { "Id", "Placed", "Total", "Customer" }, members.GetNames());
            Assert.Equal(new object[] { 10, new DateTime(2026, 3, 1), 12.50m, null }, members.GetValues());
            // A Customer created outside a context gets no custom member provider.
            Assert.Null(_driver.GetCustomDisplayMemberProvider(new Customer()));
        }

        [Fact]
        public void SettingsAreSavedInTheConnectionAndReadBack()
        {
            var repository = ServiceLocator.Current.Get<IDataContextSettingsRepository>();
            var settings = Settings(new MetadataSourceSettings { MappingType = MappingDefinitionType.Fluent, Name = "F", Path = "P" }, new PredefinedConnectionSettings { ConnectionName = "Shop" });
            settings.Backend = new BackendSettings { Backend = Backend.Postgres, IsDefault = false };
            settings.Initialization.UseDefaultConstructor = true;
            var cx = Connection(settings);

            var read = repository.GetSettings(cx);

            // The settings are stored in the connection under an element named DriverData.
            Assert.Equal("DriverData", cx.DriverData.Name.LocalName);
            Assert.Equal(settings.AssemblyQualifiedContextTypeName, read.AssemblyQualifiedContextTypeName);
            Assert.Equal(settings.MetadataSource, read.MetadataSource);
            Assert.Equal("Shop", Assert.IsType<PredefinedConnectionSettings>(read.Connection).ConnectionName);
            Assert.Equal(Backend.Postgres, read.Backend.Backend);
            Assert.False(read.Backend.IsDefault);
            Assert.True(read.Initialization.UseDefaultConstructor);
        }

        [Fact]
        public void JobsThatNeedSettingsFailWithoutSavedOnes()
        {
            // Without saved settings, GetSettings returns null, and the jobs that need settings
            // throw InvalidOperationException instead of proceeding.
            var cx = Connection(null);

            Assert.Null(ServiceLocator.Current.Get<IDataContextSettingsRepository>().GetSettings(cx));
            Assert.Throws<InvalidOperationException>(() => _driver.GetSchema(cx, typeof(ShopContext)));
            Assert.Throws<InvalidOperationException>(() => _driver.GetContextConstructorArguments(cx));
        }

        [Fact]
        public void ProviderTheBackendDoesNotKnowIsRefused()
        {
            var settings = Settings();
            // An explicit backend paired with a provider it does not know must be refused, and the
            // message names that provider.
            settings.Backend = new BackendSettings { Backend = Backend.MSSQL, IsDefault = false };

            var ex = Assert.Throws<InvalidOperationException>(() => _driver.GetContextConstructorArguments(Connection(settings, provider: "No.Such.Provider")));
            Assert.Contains("No.Such.Provider", ex.Message);
        }

        [Fact]
        public void ContextInAMissingAssemblyIsRefused()
        {
            var settings = Settings();
            // The assembly name does not resolve, so loading the type may fail with either
            // exception, and both are accepted.
            settings.AssemblyQualifiedContextTypeName = "Shop.ShopContext, NoSuchAssembly";

            var ex = Record.Exception(() => _driver.GetContextConstructorArguments(Connection(settings)));
            Assert.True(ex is FileNotFoundException || ex is TypeLoadException, ex?.ToString());
        }
    }
}
