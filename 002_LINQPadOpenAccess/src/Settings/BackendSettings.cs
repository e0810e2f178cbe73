using System.Runtime.Serialization;
using Telerik.OpenAccess;

namespace LINQPad.OpenAccess.Settings
{
    /// <summary>
    /// The chosen backend; while IsDefault is set, the context's default backend configuration is used.
    /// </summary>
    [DataContract(Name = "Backend", Namespace = "")]
    public class BackendSettings
    {
        public BackendSettings()
        {
            IsDefault = true;
        }

        [DataMember]
        public Backend? Backend { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }
    }
}
