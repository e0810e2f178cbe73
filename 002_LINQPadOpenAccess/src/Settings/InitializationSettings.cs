using System.Runtime.Serialization;

namespace LINQPad.OpenAccess.Settings
{
    /// <summary>
    /// How the context is constructed.
    /// </summary>
    [DataContract(Name = "Initialization", Namespace = "")]
    public class InitializationSettings
    {
        [DataMember]
        public bool UseDefaultConstructor { get; set; }
    }
}
