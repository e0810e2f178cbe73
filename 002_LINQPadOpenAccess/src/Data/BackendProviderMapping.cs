/*
 * Pairs a backend with its configuration name and a provider name in a record whose properties are
 * set only by the constructor.
 */
using Telerik.OpenAccess;

namespace LINQPad.OpenAccess.Data
{
    /// <summary>
    /// One provider a backend can use, with the backend's configuration name.
    /// </summary>
    public class BackendProviderMapping
    {
        /// <summary>
        /// isDefault is false unless passed, so a backend's default provider must be flagged
        /// explicitly.
        /// </summary>
        public BackendProviderMapping(Backend backend, string backendConfigName, string providerName, bool isDefault = false)
        {
            Backend = backend;
            BackendConfigName = backendConfigName;
            ProviderName = providerName;
            IsDefault = isDefault;
        }

        public Backend Backend { get; private set; }

        public string BackendConfigName { get; private set; }

        public string ProviderName { get; private set; }

        public bool IsDefault { get; private set; }
    }
}
