/*
 * Reads the add entries under connectionStrings in an application config file into name, provider
 * and connection string records; the Try variant turns file and XML failures into a false result.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LINQPad.OpenAccess.Data;
using LINQPad.OpenAccess.Helpers;

namespace LINQPad.OpenAccess.Services
{
    /// <summary>
    /// Reads the named connection strings of an application config file.
    /// </summary>
    public class ApplicationConfigService : IApplicationConfigService
    {
        public PredefinedConnectionData[] GetPredefinedConnections(string appConfigFilePath)
        {
            Guard.ArgumentNotNullOrEmpty(appConfigFilePath, "appConfigFilePath");
            if (!File.Exists(appConfigFilePath))
                throw new FileNotFoundException(String.Format("No such application config file '{0}' !", appConfigFilePath), appConfigFilePath);

            // Only a connectionStrings element directly under the root is read, and a file without
            // one yields an empty array.
            var connectionStrings = XDocument.Load(appConfigFilePath).Root.Element("connectionStrings");
            if (connectionStrings == null)
                return new PredefinedConnectionData[0];
            // A missing attribute becomes null through the string cast, and elements other than
            // add, such as clear or remove, are skipped.
            return connectionStrings.Elements("add")
                .Select(e => new PredefinedConnectionData((string)e.Attribute("name"), (string)e.Attribute("providerName"), (string)e.Attribute("connectionString")))
                .ToArray();
        }

        public bool TryGetPredefinedConnections(string appConfigFilePath, out PredefinedConnectionData[] predefinedConnections)
        {
            // A missing file raises FileNotFoundException, which is an IOException, so it returns
            // false just as malformed XML does; exception types outside the filter still
            // propagate.
            try
            {
                predefinedConnections = GetPredefinedConnections(appConfigFilePath);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is System.Xml.XmlException || ex is UnauthorizedAccessException)
            {
                predefinedConnections = null;
                return false;
            }
        }
    }
}
