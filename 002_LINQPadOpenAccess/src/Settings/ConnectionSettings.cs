using System.Runtime.Serialization;

namespace LINQPad.OpenAccess.Settings
{
    /// <summary>
    /// Settings of the connection itself; this base stands for the connection's custom connection string.
    /// </summary>
    [DataContract(Name = "Connection", Namespace = "")]
    public class ConnectionSettings
    {
    }
}
