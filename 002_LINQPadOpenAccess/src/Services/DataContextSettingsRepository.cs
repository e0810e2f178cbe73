/*
 * Stores DriverSettings as the connection's driver data XML and reads it back, both through one
 * shared DataContractSerializer.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using LINQPad.Extensibility.DataContext;
using LINQPad.OpenAccess.Helpers;
using LINQPad.OpenAccess.Settings;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Keeps the driver settings, serialized with the DataContractSerializer, as the connection's driver data.
    /// </summary>
    public class DataContextSettingsRepository : IDataContextSettingsRepository
    {
        private static readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(DriverSettings));

        /// <summary>
        /// Always returns a fresh instance; the connection info is not consulted.
        /// </summary>
        public DriverSettings GetDefaultSettings(IConnectionInfo connectionInfo)
        {
            return new DriverSettings();
        }

        /// <summary>
        /// Null when the connection holds no saved settings.
        /// </summary>
        public DriverSettings GetSettings(IConnectionInfo connectionInfo)
        {
            Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
            XElement driverData = connectionInfo.DriverData;
            // An element with no child elements is treated like absent data and gives null rather
            // than being deserialized.
            if (driverData == null || !driverData.HasElements)
                return null;
            using (XmlReader reader = driverData.CreateReader())
                return (DriverSettings)_serializer.ReadObject(reader);
        }

        public void SaveSettings(IConnectionInfo connectionInfo, DriverSettings settings)
        {
            Guard.ArgumentNotNull(connectionInfo, "connectionInfo");
            Guard.ArgumentNotNull(settings, "settings");
            var document = new XDocument();
            // Root is read only after the writer is disposed, so the serialized element is
            // complete when it is taken.
            using (XmlWriter writer = document.CreateWriter())
                _serializer.WriteObject(writer, settings);
            // The root element of the serialized settings replaces any earlier driver data, and
            // GetSettings reads that same element back.
            connectionInfo.DriverData = document.Root;
        }
    }
}
