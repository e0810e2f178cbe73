namespace LINQPad.OpenAccess.Data
{
    /// <summary>
    /// A named connection string of an application config file.
    /// </summary>
    public class PredefinedConnectionData
    {
        public PredefinedConnectionData(string name, string providerName, string connectionString)
        {
            Name = name;
            ProviderName = providerName;
            ConnectionString = connectionString;
        }

        public string Name { get; private set; }

        public string ProviderName { get; private set; }

        public string ConnectionString { get; private set; }
    }
}
