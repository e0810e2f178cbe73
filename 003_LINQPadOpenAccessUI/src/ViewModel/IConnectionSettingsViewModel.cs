using System.ComponentModel;
using System.Windows.Input;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// One way to give the connection, as offered by the connection settings host.
    /// </summary>
    public interface IConnectionSettingsViewModel : IPersistableSettingsViewModel<DriverSettings>, INotifyPropertyChanged
    {
        string Name { get; }

        string Description { get; }

        string? ProviderName { get; }

        DriverSettingsViewModel? Owner { get; set; }

        string[] ValidationErrors { get; }

        ICommand RefreshCommand { get; }

        bool IsProviderSupported(string? providerName);

        void Refresh();

        bool Validate();
    }
}
