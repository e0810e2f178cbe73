/*
 * Drives the driver's settings dialog through DialogHarness. Each test passes a script that
 * inspects or changes the view model and returns whether OK is pressed, then checks what ended up
 * in the ConnectionInfo and DriverSettings. SavedConnection builds a connection in the form the
 * dialog saves, and Snapshot flattens it into one string so that before and after states can be
 * compared exactly. ChooseModel feeds this test assembly to the assembly chooser, and its
 * ShopContext and BrokenContext become the context types on offer. Every test instance writes its
 * own temporary app config and deletes it in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Dialog.Tests.Model;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.UI.ViewModel;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Xunit;

namespace Dialog.Tests
{
    public sealed class DialogTests : IDisposable
    {
        /// <summary>
        /// The test assembly itself holds the model types, so it doubles as the assembly the user
        /// picks.
        /// </summary>
        private static readonly string ModelPath = typeof(ShopContext).Assembly.Location;

        private readonly DialogHarness _dialog = new DialogHarness();
        /// <summary>
        /// GetTempFileName creates an empty file; the constructor then fills it. xUnit builds a new
        /// instance for each test, so no two tests share the file.
        /// </summary>
        private readonly string _appConfig = Path.GetTempFileName();

        public DialogTests()
        {
            // Its single entry, "Shop", is what the predefined-connection list is expected to show
            // and what the "predefined" case names.
            File.WriteAllText(_appConfig, "<configuration><connectionStrings><add name=\"Shop\" providerName=\"System.Data.SqlClient\" connectionString=\"Data Source=shop\" /></connectionStrings></configuration>");
        }

        public void Dispose()
        {
            _dialog.Dispose();
            File.Delete(_appConfig);
        }

        /// <summary>A connection as the dialog saves it, with an explicit backend and metadata source.</summary>
        private ConnectionInfo SavedConnection(out DriverSettings settings, string connectionKind = "custom", string assemblyPath = null)
        {
            var cx = new ConnectionInfo();
            cx.CustomTypeInfo.CustomAssemblyPath = assemblyPath ?? ModelPath;
            cx.CustomTypeInfo.CustomTypeName = typeof(ShopContext).FullName;
            cx.AppConfigPath = _appConfig;
            cx.DatabaseInfo.Provider = "System.Data.SqlClient";
            settings = new DriverSettings
            {
                AssemblyQualifiedContextTypeName = typeof(ShopContext).FullName + ", Dialog.Tests",
                MetadataSource = new MetadataSourceSettings { Name = nameof(ArchiveMapping), Path = typeof(ArchiveMapping).Namespace, MappingType = MappingDefinitionType.Fluent }
            };
            // An explicit non-default MSSQL backend, which the dialog must keep as it is rather
            // than reset to the default.
            settings.Backend.Backend = Backend.MSSQL;
            settings.Backend.IsDefault = false;
            // "custom" stores the connection string on the connection and "predefined" names the
            // app config entry. Any other value, such as "default constructor", leaves the
            // connection settings at their defaults and turns on the parameterless constructor.
            switch (connectionKind)
            {
                case "custom":
                    cx.DatabaseInfo.CustomCxString = "Data Source=shop";
                    settings.Connection = new ConnectionSettings();
                    break;
                case "predefined":
                    settings.Connection = new PredefinedConnectionSettings { ConnectionName = "Shop" };
                    break;
                default:
                    settings.Initialization.UseDefaultConstructor = true;
                    break;
            }
            return cx;
        }

        private static string Snapshot(IConnectionInfo cx, DriverSettings settings)
        {
            var text = new StringBuilder();
            // The writer is disposed before text is read, so all of the XML has been written into
            // the builder.
            using (var writer = XmlWriter.Create(text))
            {
                new DataContractSerializer(typeof(DriverSettings)).WriteObject(writer, settings);
            }
            // string.Join takes the StringBuilder as an object and uses its text. The connection
            // fields the dialog can write are appended after it, separated by "|".
            return string.Join("|", text, cx.DatabaseInfo.Provider, cx.DatabaseInfo.CustomCxString, cx.DatabaseInfo.EncryptCustomCxString,
                cx.CustomTypeInfo.CustomAssemblyPath, cx.CustomTypeInfo.CustomTypeName, cx.AppConfigPath);
        }

        private static void ChooseModel(DriverSettingsViewModel vm, DialogHarness dialog, Type contextType)
        {
            // The fake chooser returns this path when the command runs.
            dialog.Files.Assembly = ModelPath;
            vm.BasicSettings.ChooseAssemblyCommand.Execute(null);
            // Single throws if no listed context type matches the full name, or if more than one
            // does.
            vm.BasicSettings.SelectedContextType = vm.BasicSettings.ContextTypes.Single(t => t.ContextType.FullName == contextType.FullName);
        }

        [Theory]
        [InlineData("custom")]
        [InlineData("predefined")]
        [InlineData("default constructor")]
        public void SavedSettingsAreLoadedAndWrittenBackUnchanged(string connectionKind)
        {
            var cx = SavedConnection(out var settings, connectionKind);
            var before = Snapshot(cx, settings);
            MetadataSourceSettings shown = null;

            bool confirmed = _dialog.Edit(cx, settings, vm =>
            {
                // This is read inside the script while the dialog's view model exists, and checked
                // after Edit returns, to show that the saved ArchiveMapping was preselected.
                shown = new MetadataSourceSettings(vm.BasicSettings.SelectedMetadataSource);
                Assert.Equal(Backend.MSSQL, vm.BackendSettings.Backend);
                var connection = vm.ConnectionSettingsHost.ConnectionSettings;
                if (connectionKind == "predefined")
                {
                    // The list comes from the app config written in the constructor, so it holds
                    // exactly "Shop".
                    Assert.Equal(new[] { "Shop" }, ((PredefinedConnectionSettingsViewModel)connection).PredefinedConnections.Select(c => c.Name));
                }
                else if (connectionKind == "custom")
                {
                    Assert.Equal("Data Source=shop", ((CustomConnectionSettingsViewModel)connection).ConnectionString);
                }
                // The joined errors become the failure message, so a failing run shows which rule
                // failed.
                Assert.True(vm.IsValid, string.Join("; ", vm.ValidationErrors));
                return true;
            });

            Assert.True(confirmed);
            Assert.Equal(nameof(ArchiveMapping), shown.Name);
            // Pressing OK without changing anything must write back identical settings and
            // connection values for all three connection kinds.
            Assert.Equal(before, Snapshot(cx, settings));
        }

        [Fact]
        public void CancelLeavesTheSettingsAlone()
        {
            var cx = SavedConnection(out var settings);
            var before = Snapshot(cx, settings);

            bool confirmed = _dialog.Edit(cx, settings, vm =>
            {
                // A change made in the dialog must be discarded when the script returns false.
                vm.BasicSettings.UseDefaultConstructor = true;
                return false;
            });

            Assert.False(confirmed);
            Assert.Equal(before, Snapshot(cx, settings));
        }

        [Fact]
        public void ChoosingTheAssemblyListsItsContentsAndSelectsTheContextDefaults()
        {
            // Empty inputs, so everything shown comes from choosing the assembly.
            var cx = new ConnectionInfo();
            var settings = new DriverSettings();

            _dialog.Edit(cx, settings, vm =>
            {
                ChooseModel(vm, _dialog, typeof(ShopContext));
                var basic = vm.BasicSettings;
                // Names are sorted because the listing order is not part of what is checked.
                Assert.Equal(new[] { nameof(BrokenContext), nameof(ShopContext) }, basic.ContextTypes.Select(t => t.Name).OrderBy(n => n));
                Assert.Equal(new[] { nameof(ArchiveMapping), nameof(ShopMapping) }, basic.MetadataSources.Select(s => s.Name).OrderBy(n => n));
                Assert.True(basic.UseDefaultMetadataSource);
                Assert.True(basic.CanUseDefaultConstructor);
                Assert.True(vm.BackendSettings.UseDefaultBackend);
                ((CustomConnectionSettingsViewModel)vm.ConnectionSettingsHost.ConnectionSettings).ConnectionString = "Data Source=shop";
                Assert.True(vm.IsValid, string.Join("; ", vm.ValidationErrors));
                return true;
            });

            Assert.Equal(ModelPath, cx.CustomTypeInfo.CustomAssemblyPath);
            Assert.Equal(typeof(ShopContext).FullName, cx.CustomTypeInfo.CustomTypeName);
            // Keeping the default metadata source is saved as null rather than as a named source.
            Assert.Null(settings.MetadataSource);
            Assert.True(settings.Backend.IsDefault);
            // Even with the default backend, MSSQL and its provider are recorded, matching what
            // ShopContext.GetBackendConfiguration returns.
            Assert.Equal(Backend.MSSQL, settings.Backend.Backend);
            Assert.Equal("System.Data.SqlClient", cx.DatabaseInfo.Provider);
            Assert.Equal("Data Source=shop", cx.DatabaseInfo.CustomCxString);
        }

        [Fact]
        public void CommandsChooseTheAppConfigAndRefreshTheAssembly()
        {
            // A new GUID gives each run its own folder name.
            var folder = Path.Combine(Path.GetTempPath(), "dialog-tests-" + Guid.NewGuid().ToString("N"));
            var copy = Path.Combine(folder, Path.GetFileName(ModelPath));
            try
            {
                _dialog.Edit(new ConnectionInfo(), new DriverSettings(), vm =>
                {
                    var basic = vm.BasicSettings;
                    _dialog.Files.AppConfig = ModelPath + ".config";
                    basic.ChooseAppConfigCommand.Execute(null);
                    Assert.Equal(ModelPath + ".config", basic.AppConfigFilePath);

                    // The path is set before the file exists, so no context types load; once the
                    // file is copied in, RefreshCommand must load them from the same path.
                    basic.AssemblyFilePath = copy;
                    Assert.False(basic.HasContextTypes);
                    Directory.CreateDirectory(folder);
                    File.Copy(ModelPath, copy);
                    basic.RefreshCommand.Execute(null);
                    Assert.True(basic.HasContextTypes);
                    // Cancel, so none of this is saved.
                    return false;
                });
            }
            finally
            {
                // The folder is only created partway through the script, so it may not exist if an
                // assertion failed before that point.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void CustomConnectionStringIsEncryptedThroughTheConnection()
        {
            const string secret = "Data Source=shop;Password=secret";
            var cx = new ConnectionInfo();
            var settings = new DriverSettings();
            _dialog.Edit(cx, settings, vm =>
            {
                ChooseModel(vm, _dialog, typeof(ShopContext));
                var custom = (CustomConnectionSettingsViewModel)vm.ConnectionSettingsHost.ConnectionSettings;
                custom.ConnectionString = secret;
                custom.EncryptConnectionString = true;
                return true;
            });

            // The stored string must differ from the plain text and decrypt back to it through the
            // same connection.
            Assert.True(cx.DatabaseInfo.EncryptCustomCxString);
            Assert.NotEqual(secret, cx.DatabaseInfo.CustomCxString);
            Assert.Equal(secret, cx.Decrypt(cx.DatabaseInfo.CustomCxString));

            // Reopening the same connection must show the decrypted string with the encrypt option
            // still on.
            _dialog.Edit(cx, settings, vm =>
            {
                var custom = (CustomConnectionSettingsViewModel)vm.ConnectionSettingsHost.ConnectionSettings;
                Assert.Equal(secret, custom.ConnectionString);
                Assert.True(custom.EncryptConnectionString);
                return false;
            });
        }

        /// <summary>
        /// Each case lists one or more expected messages joined by "|"; every one must appear
        /// inside some validation error.
        /// </summary>
        [Theory]
        [InlineData("no assembly", "no assembly file path set !")]
        [InlineData("missing assembly", "the assembly file path is invalid !")]
        [InlineData("default constructor without app config", "an application config file is required for the default constructor !")]
        [InlineData("context without usable constructor", "BrokenContext()|no backend set !|No provider set !")]
        [InlineData("no connection string", "no connection string set !")]
        public void EachRuleRefusesItsBadInput(string input, string messages)
        {
            var cx = new ConnectionInfo();
            var settings = new DriverSettings();
            // Only this case starts from a saved connection, one whose assembly path points to a
            // file that does not exist.
            if (input == "missing assembly")
            {
                cx = SavedConnection(out settings, assemblyPath: Path.Combine(Path.GetTempPath(), "missing", "Shop.dll"));
            }

            string[] errors = null;
            _dialog.Edit(cx, settings, vm =>
            {
                if (input == "default constructor without app config" || input == "no connection string")
                {
                    ChooseModel(vm, _dialog, typeof(ShopContext));
                    // "no connection string" chooses the model but leaves the constructor option
                    // off and the custom string empty; the other case turns the constructor option
                    // on while no app config path is set.
                    vm.BasicSettings.UseDefaultConstructor = input == "default constructor without app config";
                }
                else if (input == "context without usable constructor")
                {
                    // BrokenContext has only an int constructor, and the expected errors for it
                    // name the missing constructor, backend and provider.
                    ChooseModel(vm, _dialog, typeof(BrokenContext));
                }
                // Validate is called here because the script never presses OK, and
                // ValidationErrors is read straight after it.
                vm.Validate();
                errors = vm.ValidationErrors;
                return false;
            });

            foreach (var message in messages.Split('|'))
            {
                Assert.Contains(errors, e => e.Contains(message));
            }
        }
    }
}
