using LINQPad.Extensibility.DataContext;

namespace LINQPad.OpenAccess.UI.ViewModel
{
    /// <summary>
    /// A view model that loads its state from settings and the connection, and writes it back.
    /// </summary>
    public interface IPersistableSettingsViewModel<TSettings>
    {
        bool TryLoadSettingsFrom(IConnectionInfo connectionInfo, TSettings source);

        void WriteSettingsTo(IConnectionInfo connectionInfo, TSettings target);
    }
}
