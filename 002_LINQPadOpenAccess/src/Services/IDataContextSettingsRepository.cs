/*
 * Loads, defaults and saves per-connection driver settings; the connection dialog loads existing
 * settings, falls back to defaults when none are found, and saves after confirmation.
 */
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    public interface IDataContextSettingsRepository
    {
        DriverSettings GetDefaultSettings(IConnectionInfo connectionInfo);

        DriverSettings GetSettings(IConnectionInfo connectionInfo);

        void SaveSettings(IConnectionInfo connectionInfo, DriverSettings settings);
    }
}
