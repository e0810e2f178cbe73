using System.Runtime.Serialization;

namespace LINQPad.OpenAccess.Settings
{
    /// <summary>
    /// Serialized under the contract name "PredefinedConnection" with an empty namespace.
    /// </summary>
    [DataContract(Name = "PredefinedConnection", Namespace = "")]
    public class PredefinedConnectionSettings : ConnectionSettings
    {
        #region Properties

        /// <summary>
        /// The name of the connection in the connection strings section.
        /// </summary>
        [DataMember]
        public string ConnectionName
        {
            get;
            set;
        }

        #endregion
    }
}
