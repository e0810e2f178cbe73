/*
 * Runs the driver's real service locator for dialog tests, but rebinds two services so no file
 * chooser or window ever opens. File choosing goes to a FakeFileChooser whose paths a test sets
 * beforehand, and the dialog goes to ScriptedDialogService, which hands the view model to the User
 * delegate and returns its answer as OK or Cancel. Edit stores the script in User and then
 * resolves and runs the dialog service, so User must be set before EditConfiguration reaches
 * ShowDialog.
 */
using System;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Infrastructure;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.UI.Services;
using LINQPad.OpenAccess.UI.ViewModel;
using Ninject;

namespace Dialog.Tests
{
    /// <summary>
    /// The driver's service locator (which loads the dialog's module from its folder), with the
    /// file choosers and the window replaced by the test.
    /// </summary>
    internal sealed class DialogHarness : NinjectBasedServiceLocator
    {
        public readonly FakeFileChooser Files = new FakeFileChooser();

        public DialogHarness()
        {
            // ToConstant makes every resolve return this same Files object, so paths a test sets
            // on it are what the dialog's choose commands receive.
            Kernel.Rebind<IUserInteractionService>().ToConstant(Files);
            // ToMethod builds a fresh service on each resolve; it gets the harness both as its
            // locator and so ShowDialog can read the current User.
            Kernel.Rebind<IDataContextUserInteractionService>().ToMethod(c => new ScriptedDialogService(this));
        }

        /// <summary>What the user does in the window; returns whether OK was pressed.</summary>
        public Func<DriverSettingsViewModel, bool> User = vm => true;

        public bool Edit(IConnectionInfo connectionInfo, DriverSettings settings, Func<DriverSettingsViewModel, bool> user)
        {
            User = user;
            // The result is whatever EditConfiguration returns once the scripted ShowDialog has
            // run.
            return Get<IDataContextUserInteractionService>().EditConfiguration(connectionInfo, settings);
        }

        private sealed class ScriptedDialogService : DataContextUserInteractionService
        {
            private readonly DialogHarness _harness;

            public ScriptedDialogService(DialogHarness harness)
                : base(harness)
            {
                _harness = harness;
            }

            /// <summary>
            /// Replaces the window; the script's return value stands for pressing OK (true) or
            /// Cancel (false).
            /// </summary>
            protected override bool ShowDialog(DriverSettingsViewModel viewModel)
            {
                return _harness.User(viewModel);
            }
        }
    }

    internal sealed class FakeFileChooser : IUserInteractionService
    {
        public string Assembly;
        public string AppConfig;

        /// <summary>
        /// A null AppConfig makes this report that no file was chosen.
        /// </summary>
        public bool TryChooseAppConfig(out string path)
        {
            path = AppConfig;
            return path != null;
        }

        /// <summary>
        /// Same rule as above: a null Assembly means no choice.
        /// </summary>
        public bool TryChooseAssembly(out string path)
        {
            path = Assembly;
            return path != null;
        }
    }
}
