using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// The ice.NET Studio connection store (the /s:&lt;connection&gt; names of the tools):
    /// Settings/Service/Connection elements of settings.xml under
    /// %LOCALAPPDATA%\RaltaDor\ice.NET\Studio\Configuration\V&lt;major&gt;.&lt;minor&gt;\.
    /// </summary>
    public static class ConnectionSettings
    {
        /// <summary>
        /// Direct and DatabaseService share Database's value, so ToString may write any of the
        /// three names. Read accepts each of them.
        /// </summary>
        public enum ConnectionType { Database, WebService, AppServerService, Direct = Database, DatabaseService = Database }

        public class Connection
        {
            public string Name;
            public ConnectionType ConnectionType;
            public string DatabaseService;
            public string DatabaseConnectionString;
            public string User;
            public string WebServiceUrl;
            public string ProxyUrl;
            public bool ProxyLikeDefaultBrowser;
            public string VaultsXmlSettings;
        }

        private static string SettingsPath
        {
            get
            {
                // The path carries the assembly's major.minor version, so each such version keeps
                // its own file.
                Version v = typeof(ConnectionSettings).Assembly.GetName().Version;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                    "RaltaDor", "ice.NET", "Studio", "Configuration", "V" + v.Major + "." + v.Minor, "settings.xml");
            }
        }

        public static IEnumerable<Connection> Connections
        {
            // Rereads the file on every access and returns a snapshot list.
            get { return Load().SelectNodes("Settings/Service/Connection").Cast<XmlElement>().Select(Read).ToList(); }
        }

        /// <summary>
        /// The connection of that name; an unknown name is an error.
        /// </summary>
        public static Connection GetConnection(string name)
        {
            // Names are compared ordinally and case-sensitively; if a name appears twice, the
            // first one wins.
            Connection c = Connections.FirstOrDefault(p => p.Name == name);
            if (c == null)
            {
                throw new ApplicationException("Connection [" + name + "] not found in the ice.NET Studio connection settings (" + SettingsPath + ").");
            }
            return c;
        }

        /// <summary>
        /// Adds the connection or replaces the one of the same name.
        /// </summary>
        public static void UpdateConnection(Connection c)
        {
            XmlDocument doc = Load();
            XmlElement service = (XmlElement)doc.SelectSingleNode("Settings/Service") ?? (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("Service"));
            XmlElement old = Find(doc, c.Name);
            XmlElement e = doc.CreateElement("Connection");
            // Null values are left out rather than written empty, so Read returns them as null. A
            // false ProxyLikeDefaultBrowser is omitted and reads back as false.
            Action<string, string> set = (n, v) => { if (v != null) e.SetAttribute(n, v); };
            set("name", c.Name);
            set("type", c.ConnectionType.ToString());
            set("databaseService", c.DatabaseService);
            set("databaseConnectionString", c.DatabaseConnectionString);
            set("user", c.User);
            set("webServiceUrl", c.WebServiceUrl);
            set("proxyUrl", c.ProxyUrl);
            set("proxyLikeDefaultBrowser", c.ProxyLikeDefaultBrowser ? "true" : null);
            if (c.VaultsXmlSettings != null)
            {
                e.AppendChild(doc.CreateElement("VaultsXmlSettings")).InnerText = c.VaultsXmlSettings;
            }
            // Replacing keeps the connection in its old position in the file.
            if (old != null) service.ReplaceChild(e, old); else service.AppendChild(e);
            Save(doc);
        }

        /// <summary>
        /// False when there is no connection of that name.
        /// </summary>
        public static bool RemoveConnection(string name)
        {
            XmlDocument doc = Load();
            XmlElement e = Find(doc, name);
            if (e == null) return false;
            e.ParentNode.RemoveChild(e);
            Save(doc);
            return true;
        }

        private static XmlElement Find(XmlDocument doc, string name)
        {
            return doc.SelectNodes("Settings/Service/Connection").Cast<XmlElement>().FirstOrDefault(e => e.GetAttribute("name") == name);
        }

        private static Connection Read(XmlElement e)
        {
            // A missing attribute gives null and an empty one gives "".
            Func<string, string> get = n => e.HasAttribute(n) ? e.GetAttribute(n) : null;
            return new Connection
            {
                Name = get("name"),
                ConnectionType = (ConnectionType)Enum.Parse(typeof(ConnectionType), get("type") ?? "Database", true),
                DatabaseService = get("databaseService"),
                DatabaseConnectionString = get("databaseConnectionString"),
                User = get("user"),
                WebServiceUrl = get("webServiceUrl"),
                ProxyUrl = get("proxyUrl"),
                ProxyLikeDefaultBrowser = get("proxyLikeDefaultBrowser") == "true",
                VaultsXmlSettings = e.SelectSingleNode("VaultsXmlSettings")?.InnerText,
            };
        }

        private static XmlDocument Load()
        {
            var doc = new XmlDocument();
            if (File.Exists(SettingsPath)) doc.Load(SettingsPath);
            // A missing or empty file gives a bare Settings root; Save creates the file later.
            if (doc.DocumentElement == null) doc.AppendChild(doc.CreateElement("Settings"));
            return doc;
        }

        private static void Save(XmlDocument doc)
        {
            // On the first save the configuration folder may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            doc.Save(SettingsPath);
        }
    }
}
