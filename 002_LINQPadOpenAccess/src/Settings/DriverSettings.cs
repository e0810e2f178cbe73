/*
 * Holds the driver's connection, initialization, metadata source and backend settings, plus the
 * context type's assembly-qualified name, serialized by data contract as DriverData with an empty
 * namespace.
 */
using System;
using System.Runtime.Serialization;
namespace LINQPad.OpenAccess.Settings {
    [KnownType(typeof(PredefinedConnectionSettings))]
    [DataContract(Name = "DriverData", Namespace = "")]
    public class DriverSettings {
        /// <summary>
        /// Backend and Initialization start non-null here, but data contract deserialization skips
        /// constructors, so members absent from the data stay null.
        /// </summary>
        public DriverSettings() {
            Backend = new BackendSettings();
            Initialization = new InitializationSettings();
        }
        [DataMember]
        public ConnectionSettings Connection { get; set; }
        [DataMember]
        public InitializationSettings Initialization { get; set; }
        [DataMember]
        public MetadataSourceSettings MetadataSource { get; set; }
        [DataMember]
        public BackendSettings Backend { get; set; }
        [DataMember]
        public String AssemblyQualifiedContextTypeName { get; set; }
    }
}
