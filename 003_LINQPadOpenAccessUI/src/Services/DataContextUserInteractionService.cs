/*
 * Runs the edit cycle for one connection. It gets a fresh settings view model from the service
 * locator, loads it from the connection and driver settings, and shows it in a modal window. The
 * values go back only when the user confirms. The view model lives for a single call and is
 * disposed when the call ends, whether the user confirms or cancels.
 */
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Infrastructure;
using LINQPad.OpenAccess.Services;
using LINQPad.OpenAccess.Settings;
using LINQPad.OpenAccess.UI.View;
using LINQPad.OpenAccess.UI.ViewModel;

namespace LINQPad.OpenAccess.UI.Services
{
    /// <summary>
    /// Shows the connection dialog for the settings and writes them back when the user confirms.
    /// </summary>
    public class DataContextUserInteractionService : IDataContextUserInteractionService
    {
        private readonly IServiceLocator _serviceLocator;

        public DataContextUserInteractionService(IServiceLocator serviceLocator)
        {
            Guard.ArgumentNotNull(serviceLocator, nameof(serviceLocator));
            _serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Shows the dialog window; true when the user confirmed.
        /// </summary>
        protected virtual bool ShowDialog(DriverSettingsViewModel viewModel)
        {
            var window = new DriverSettingsWindow { DataContext = viewModel };
            // The window's ShowDialog returns a nullable bool, so comparing with true turns both
            // cancel (false) and a close without a result (null) into false.
            return window.ShowDialog() == true;
        }

        public bool EditConfiguration(IConnectionInfo connectionInfo, DriverSettings settings)
        {
            Guard.ArgumentNotNull(connectionInfo, nameof(connectionInfo));
            Guard.ArgumentNotNull(settings, nameof(settings));

            using (var viewModel = _serviceLocator.Get<DriverSettingsViewModel>())
            {
                // The load result is not checked, so the dialog opens even when some parts could
                // not load their values.
                viewModel.TryLoadSettingsFrom(connectionInfo, settings);
                if (!ShowDialog(viewModel))
                {
                    return false;
                }
                // Reached only after confirmation, and the window sets its result only once the
                // whole view model validates.
                viewModel.WriteSettingsTo(connectionInfo, settings);
                return true;
            }
        }
    }
}
