// Stand-in for the host program's connection objects (IConnectionInfo, IDatabaseInfo, ICustomTypeInfo)
// with a plain implementation that the host keeps in an XML file.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace LINQPad.Extensibility.DataContext
{
    public interface IConnectionInfo
    {
        IDatabaseInfo DatabaseInfo { get; }

        ICustomTypeInfo CustomTypeInfo { get; }

        string AppConfigPath { get; set; }

        /// <summary>The driver's own data, stored with the connection.</summary>
        XElement DriverData { get; set; }

        string Encrypt(string data);

        string Decrypt(string data);
    }

    public interface IDatabaseInfo
    {
        string Provider { get; set; }

        string CustomCxString { get; set; }

        bool EncryptCustomCxString { get; set; }
    }

    public interface ICustomTypeInfo
    {
        string CustomAssemblyPath { get; set; }

        string CustomTypeName { get; set; }

        string GetCustomTypeDescription();
    }

    public class DatabaseInfo : IDatabaseInfo
    {
        public string Provider { get; set; }

        public string CustomCxString { get; set; }

        public bool EncryptCustomCxString { get; set; }
    }

    public class CustomTypeInfo : ICustomTypeInfo
    {
        public string CustomAssemblyPath { get; set; }

        public string CustomTypeName { get; set; }

        /// <summary>"TypeName in AssemblyFile", or null when no type is chosen.</summary>
        public string GetCustomTypeDescription()
        {
            if (string.IsNullOrEmpty(CustomTypeName))
                return null;
            var typeName = CustomTypeName.Substring(CustomTypeName.LastIndexOf('.') + 1);
            return string.IsNullOrEmpty(CustomAssemblyPath) ? typeName : typeName + " in " + Path.GetFileName(CustomAssemblyPath);
        }
    }

    public class ConnectionInfo : IConnectionInfo
    {
        public ConnectionInfo()
        {
            DatabaseInfo = new DatabaseInfo();
            CustomTypeInfo = new CustomTypeInfo();
            DriverData = new XElement("DriverData");
        }

        public IDatabaseInfo DatabaseInfo { get; private set; }

        public ICustomTypeInfo CustomTypeInfo { get; private set; }

        public string AppConfigPath { get; set; }

        public XElement DriverData { get; set; }

        public string Encrypt(string data)
        {
            if (string.IsNullOrEmpty(data))
                return data;
            using (var aes = CreateCipher())
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(data);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public string Decrypt(string data)
        {
            if (string.IsNullOrEmpty(data))
                return data;
            using (var aes = CreateCipher())
            using (var decryptor = aes.CreateDecryptor())
            {
                var cipher = Convert.FromBase64String(data);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        /// <summary>A key bound to the user and machine, so encrypted strings only open where they were made.</summary>
        private static Aes CreateCipher()
        {
            var salt = Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.UserName);
            using (var derive = new Rfc2898DeriveBytes(Environment.UserName + "@" + Environment.MachineName, salt.Length < 8 ? new byte[8] : salt, 1000))
            {
                var aes = Aes.Create();
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
                return aes;
            }
        }

        /// <summary>Reads a saved connection; relative paths are taken from the file's folder.</summary>
        public static ConnectionInfo Load(string path)
        {
            var root = XElement.Load(path);
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            var cx = new ConnectionInfo();
            cx.DatabaseInfo.Provider = (string)root.Element("Provider");
            cx.DatabaseInfo.CustomCxString = (string)root.Element("CustomCxString");
            cx.DatabaseInfo.EncryptCustomCxString = (bool?)root.Element("EncryptCustomCxString") ?? false;
            cx.CustomTypeInfo.CustomAssemblyPath = FullPath(folder, (string)root.Element("CustomAssemblyPath"));
            cx.CustomTypeInfo.CustomTypeName = (string)root.Element("CustomTypeName");
            cx.AppConfigPath = FullPath(folder, (string)root.Element("AppConfigPath"));
            cx.DriverData = root.Element("DriverData") ?? new XElement("DriverData");
            return cx;
        }

        private static string FullPath(string folder, string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFullPath(Path.Combine(folder, path));
        }
    }
}
