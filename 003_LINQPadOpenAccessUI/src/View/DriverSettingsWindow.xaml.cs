using System.Windows;
using LINQPad.OpenAccess.UI.ViewModel;

namespace LINQPad.OpenAccess.UI.View
{
    /// <summary>
    /// The connection dialog. Internal, as a public WPF type would break the module scan where WPF
    /// is missing.
    /// </summary>
    internal partial class DriverSettingsWindow : Window
    {
        public DriverSettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes with OK only when all settings are valid; otherwise the messages stay shown.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is DriverSettingsViewModel viewModel && viewModel.Validate())
            {
                DialogResult = true;
            }
        }
    }
}
