/*
 * Holds the data-warehouse settings as static properties that Load fills from one XML file and
 * other code reads as shared global state. Load reads the required Database element for the
 * server, credentials, file sizes and access logins. It then reads the optional Options sections,
 * the Include/Exclude, Remap and Index lists, and last hands each Plugin element to a
 * PluginLoader. The list and dictionary properties are rebuilt on every Load, while scalar options
 * whose section is absent keep whatever value they already held. GetConnectionString and the
 * ConnectionString property build SQL Server connection strings from the loaded server and
 * credential values, so Load has to run before them.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Database.Sql.Setup;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.ExtensionMethods;
using RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Plugins;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
    public class Config
    {
        // DB-Parameter

        public static string DatabaseServer { get; set; }

        public static string DatabaseName { get; set; }

        public static string Password { get; set; }

        public static string User { get; set; }

        /// <summary>
        /// Text "yes" or "no" rather than a bool. Load sets "yes" exactly when User is empty, and
        /// GetConnectionString compares against the literal "yes".
        /// </summary>
        public static string TrustedConnection { get; set; }

        /// <summary>
        /// Recomputed on each read from the current static values, so it follows any later change
        /// to DatabaseName or the credentials.
        /// </summary>
        public static string ConnectionString 
        {
            get
            {
                return GetConnectionString(DatabaseName);
            }
        }

        // Logging

        public static int VerboseLevel { get; set; }

        // Init-Parameter

        public static List<string> Packages { get; set; }        
      
        /// <summary>
        /// Keyed by the Package element's Name, with the ObjType names from that package's Include
        /// element as the value. A package with no non-empty include entries gets no key at all.
        /// </summary>
        public static Dictionary<string, List<string>> PackageIncludeObjTypes { get; set; }

        public static Dictionary<string, List<string>> PackageIncludeRelTypes { get; set; }
        
        public static List<string> ExcludeObjTypes { get; set; }
       
        /// <summary>
        /// Each entry is the object type name joined directly to the attribute name with no
        /// separator; type "Doc" and attribute "Title" give "DocTitle". ExcludeRelAttrDefs and the
        /// Remap attribute dictionaries use the same joined form.
        /// </summary>
        public static List<string> ExcludeObjAttrDefs { get; set; }
        
        public static List<string> ExcludeRelTypes { get; set; }
        
        public static List<string> ExcludeRelAttrDefs { get; set; }
        
        /// <summary>
        /// Maps a package name to the TablePrefix given for it under Remap.
        /// </summary>
        public static Dictionary<string, string> RemapPackageName { get; set; }
        
        public static Dictionary<string, string> RemapObjTypes { get; set; }
        
        public static Dictionary<string, string> RemapObjAttrDefs { get; set; }
        
        public static Dictionary<string, string> RemapRelTypes { get; set; }
        
        public static Dictionary<string, string> RemapRelAttrDefs { get; set; }
        
        /// <summary>
        /// Entries use a "." separator, e.g. "Doc.Title", unlike the joined keys of the Exclude and
        /// Remap attribute collections.
        /// </summary>
        public static List<string> IndexObjAttrDefs { get; set; }
        
        public static List<string> IndexRelAttrDefs { get; set; }
        
        public static string DatabaseDirectory { get; set; }

        public static int InitialDatabaseSize { get; set; }

        public static int DatabaseGrowthSize { get; set; }

        public static string LogFileDirectory { get; set; }

        public static int InitialLogSize { get; set; }

        public static int LogGrowthSize { get; set; }

        public static bool IsAbstractExcluded { get; set; }

        public static bool IsRelMatrixEnabled { get; set; }

        public static bool IsPackageNamespaceEnabled { get; set; }

        public static bool IsFieldPrefixEnabled { get; set; }

        public static string ObjTablePrefix { get; set; }

        public static string RelTablePrefix { get; set; }

        /// <summary>
        /// After Load this is never 0, because a 0 falls back to 50000. ChunkSizeAttributes follows
        /// the same rule.
        /// </summary>
        public static int ChunkSizeFind { get; set; }

        public static int ChunkSizeAttributes { get; set; }

        public static bool SpecialTableFolder { get; set; }

        public static bool SpecialTableFolderNestedSet { get; set; }

        public static bool SpecialTableFile { get; set; }

        /// <summary>
        /// One entry per Access element under Database, rebuilt on each Load.
        /// </summary>
        public static List<SqlDatabaseLogin> DatabaseLogins { get; set; }

        public static void Load(string filename)
        {
            XmlDocument configDoc = new XmlDocument();
            // XmlDocument.Load throws if the file cannot be read or is not well-formed XML, before
            // any property is touched.
            configDoc.Load(filename);

            // The Database element is required. Without it the cast yields null and the next
            // GetAttribute call throws.
            var databaseNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Database");

            DatabaseServer = databaseNode.GetAttribute("Server");
            DatabaseName = databaseNode.GetAttribute("Database");
            User = databaseNode.GetAttribute("User");
            Password = databaseNode.GetAttribute("Password");
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so leaving
            // out User switches the connection to trusted mode.
            TrustedConnection = string.IsNullOrEmpty(User) ? "yes" : "no";

            var dataFileNode = (XmlElement)databaseNode.SelectSingleNode("Files/DataFile");
            DatabaseDirectory = dataFileNode.GetAttribute("Directory");
            // Size and GrowthSize must be present and integer. An absent attribute gives "" and
            // int.Parse throws a FormatException. The same holds for the LogFile element below.
            InitialDatabaseSize = int.Parse(dataFileNode.GetAttribute("Size"));
            DatabaseGrowthSize = int.Parse(dataFileNode.GetAttribute("GrowthSize"));

            var logFileNode = (XmlElement)databaseNode.SelectSingleNode("Files/LogFile");
            LogFileDirectory = logFileNode.GetAttribute("Directory");
            InitialLogSize = int.Parse(logFileNode.GetAttribute("Size"));
            LogGrowthSize = int.Parse(logFileNode.GetAttribute("GrowthSize"));

            DatabaseLogins = new List<SqlDatabaseLogin>();
            foreach (XmlElement accessNode in databaseNode.SelectNodes("Access"))
            {
                string login = accessNode.GetAttribute("Login");
                string databaseUser = accessNode.GetAttribute("DatabaseUser");
                string password = accessNode.GetAttribute("Password");

                // An Access element with an empty or missing Password becomes a Basic login, and
                // one with a password becomes a Sql login. Login and DatabaseUser are passed as
                // read, even when empty.
                if (string.IsNullOrEmpty(password))
                {
                    DatabaseLogins.Add(new SqlDatabaseLogin(SqlDatabaseLoginKind.Basic, login, password, databaseUser));
                }
                else
                {
                    DatabaseLogins.Add(new SqlDatabaseLogin(SqlDatabaseLoginKind.Sql, login, password, databaseUser));
                }
            }

            var optionsNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Options/QlikView");
            // When the QlikView element is absent, IsRelMatrixEnabled is not reset and keeps its
            // earlier value. The Prefix and SpecialTables sections behave the same way.
            if (optionsNode != null)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on other
                // text. The last argument is the default handed to GetOptionalAttribute.
                IsRelMatrixEnabled = XmlUtils.GetOptionalAttribute(optionsNode, "RelMatrixEnabled", s => { return bool.Parse(s); }, false);
            }

            var prefixNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Options/Prefix");
            if (prefixNode != null)
            {
                // A Prefix element without these attributes sets the prefixes to empty strings.
                // When the element is absent, the prefixes stay unchanged.
                ObjTablePrefix = prefixNode.GetAttribute("ObjTablePrefix");
                RelTablePrefix = prefixNode.GetAttribute("RelTablePrefix");
                IsPackageNamespaceEnabled = XmlUtils.GetOptionalAttribute(prefixNode, "PackageNamespaceEnabled", s => { return bool.Parse(s); }, false);
                IsFieldPrefixEnabled = XmlUtils.GetOptionalAttribute(prefixNode, "FieldPrefixEnabled", s => { return bool.Parse(s); }, false);
            }

            var optimizationNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Options/Optimization");
            if (optimizationNode != null)
            {
                ChunkSizeFind = XmlUtils.GetOptionalAttribute(optimizationNode, "ChunkSizeFind", s => { return int.Parse(s); }, 50000);
                ChunkSizeAttributes = XmlUtils.GetOptionalAttribute(optimizationNode, "ChunkSizeAttributes", s => { return int.Parse(s); }, 50000);
            }
            // Both an explicit "0" and, on a first Load, a missing Optimization element (the int
            // default is 0) end at 50000. A negative value is kept as is.
            if (ChunkSizeFind == 0)
                ChunkSizeFind = 50000;
            if (ChunkSizeAttributes == 0)
                ChunkSizeAttributes = 50000;

            var specialTablesNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Options/SpecialTables");
            if (specialTablesNode != null)
            {
                SpecialTableFolder = XmlUtils.GetOptionalAttribute(specialTablesNode, "Folder", s => { return bool.Parse(s); }, false);
                SpecialTableFolderNestedSet = XmlUtils.GetOptionalAttribute(specialTablesNode, "FolderNestedSet", s => { return bool.Parse(s); }, false);
                SpecialTableFile = XmlUtils.GetOptionalAttribute(specialTablesNode, "File", s => { return bool.Parse(s); }, false);
            }

            // Include
            Packages = new List<string>();
            // New collections on every call, so loading a second file replaces the include and
            // exclude data instead of adding to it.
            PackageIncludeObjTypes = new Dictionary<string, List<string>>();
            PackageIncludeRelTypes = new Dictionary<string, List<string>>();
            ExcludeObjTypes = new List<string>();
            ExcludeObjAttrDefs = new List<string>();
            ExcludeRelTypes = new List<string>();
            ExcludeRelAttrDefs = new List<string>();

            var includeNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Include");
            if (includeNode != null)
            {
                // Set only when the Include element exists; otherwise IsAbstractExcluded keeps its
                // previous value.
                IsAbstractExcluded = XmlUtils.GetOptionalAttribute(includeNode, "AbstractTypesExcluded", s => { return bool.Parse(s); }, false);

                foreach (XmlElement packageNode in includeNode.SelectNodes("Package"))
                {
                    // Packages
                    string packageName = packageNode.GetAttribute("Name");
                    // An unnamed Package is left out of Packages, but its include entries below
                    // are still filed under the empty-string key.
                    if (!string.IsNullOrEmpty(packageName))
                    {
                        Packages.Add(packageName);
                    }

                    // Include/ObjTypes
                    foreach (XmlElement objTypeNode in packageNode.SelectNodes("Include/ObjType"))
                    {
                        var objTypeName = objTypeNode.GetAttribute("Name");
                        if (!string.IsNullOrEmpty(objTypeName))
                        {
                            // The list for a package is created on its first non-empty entry, so
                            // every key present has at least one name.
                            if (!PackageIncludeObjTypes.ContainsKey(packageName))
                                PackageIncludeObjTypes.Add(packageName, new List<string>());

                            PackageIncludeObjTypes[packageName].Add(objTypeName);
                        }
                    }

                    // Include/RelTypes
                    foreach (XmlElement relTypeNode in packageNode.SelectNodes("Include/RelType"))
                    {
                        var relTypeName = relTypeNode.GetAttribute("Name");
                        if (!string.IsNullOrEmpty(relTypeName))
                        {
                            if (!PackageIncludeRelTypes.ContainsKey(packageName))
                                PackageIncludeRelTypes.Add(packageName, new List<string>());

                            PackageIncludeRelTypes[packageName].Add(relTypeName);
                        }
                    }

                    // Exclude/ObjType
                    foreach (XmlElement objTypeElementNode in packageNode.SelectNodes("Exclude/ObjType"))
                    {
                        string objTypeName = objTypeElementNode.GetAttribute("Name");
                        if (!string.IsNullOrEmpty(objTypeName))
                        {
                            // An ObjType with no child nodes excludes the whole type. One with
                            // children excludes only its named AttrDef children, and the type
                            // itself is not added to ExcludeObjTypes. Any child node, such as an
                            // XML comment, counts as a child here.
                            if (!objTypeElementNode.HasChildNodes)
                            {
                                ExcludeObjTypes.Add(objTypeName);
                            }
                            else
                            {
                                // Exclude/ObjType/AttrDef
                                foreach (XmlElement attrDefNode in objTypeElementNode.SelectNodes("AttrDef"))
                                {
                                    string attrDefName = attrDefNode.GetAttribute("Name");
                                    if (!string.IsNullOrEmpty(attrDefName))
                                    {
                                        // Joined without a separator, matching the key form of
                                        // RemapObjAttrDefs.
                                        ExcludeObjAttrDefs.Add(objTypeName + attrDefName);
                                    }
                                }
                            }
                        }
                    }

                    // Exclude/RelType
                    foreach (XmlElement relTypeNode in packageNode.SelectNodes("Exclude/RelType"))
                    {
                        string relTypeName = relTypeNode.GetAttribute("Name");
                        if (!string.IsNullOrEmpty(relTypeName))
                        {
                            // Same rule as for object types: an empty RelType excludes the whole
                            // relation type, and one with children excludes only its AttrDef
                            // entries.
                            if (!relTypeNode.HasChildNodes)
                            {
                                ExcludeRelTypes.Add(relTypeName);
                            }
                            else
                            {
                                // Exclude/RelType/AttrDef
                                foreach (XmlElement attrDefNode in relTypeNode.SelectNodes("AttrDef"))
                                {
                                    string attrDefName = attrDefNode.GetAttribute("Name");
                                    if (!string.IsNullOrEmpty(attrDefName))
                                    {
                                        ExcludeRelAttrDefs.Add(relTypeName + attrDefName);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Remap
            RemapPackageName = new Dictionary<string, string>();
            RemapObjTypes = new Dictionary<string, string>();
            RemapObjAttrDefs = new Dictionary<string, string>();
            RemapRelTypes = new Dictionary<string, string>();
            RemapRelAttrDefs = new Dictionary<string, string>();

            var remapNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Remap");
            if (remapNode != null)
            {
                foreach (XmlElement packageNode in remapNode.SelectNodes("Package"))
                {
                    string packageName = packageNode.GetAttribute("Name");
                    string tablePrefix = packageNode.GetAttribute("TablePrefix");
                    // Both Name and TablePrefix must be non-empty, or the element is skipped
                    // without error.
                    if (!string.IsNullOrEmpty(packageName) && !string.IsNullOrEmpty(tablePrefix))
                    {
                        RemapPackageName.Add(packageName, tablePrefix);
                    }
                }

                foreach (XmlElement objTypeNode in remapNode.SelectNodes("ObjType"))
                {
                    string objectTypeName = objTypeNode.GetAttribute("Name");
                    string objectTable = objTypeNode.GetAttribute("Table");
                    if (!string.IsNullOrEmpty(objectTypeName) && !string.IsNullOrEmpty(objectTable))
                    {
                        RemapObjTypes.Add(objectTypeName, objectTable);
                    }

                    // Attribute remaps are read even when the ObjType lacks a Table and so was not
                    // added to RemapObjTypes. The key then starts with whatever objectTypeName
                    // holds, possibly "".
                    foreach (XmlElement attrDefNode in objTypeNode.SelectNodes("AttrDef"))
                    {
                        string attrDefName = attrDefNode.GetAttribute("Name");
                        string attrField = attrDefNode.GetAttribute("Field");
                        if (!string.IsNullOrEmpty(attrDefName) && !string.IsNullOrEmpty(attrField))
                        {
                            RemapObjAttrDefs.Add(objectTypeName + attrDefName, attrField);
                        }
                    }
                }

                foreach (XmlElement relTypeNode in remapNode.SelectNodes("RelType"))
                {
                    string relationTypeName = relTypeNode.GetAttribute("Name");
                    string relationTable = relTypeNode.GetAttribute("Table");
                    if (!string.IsNullOrEmpty(relationTypeName) && !string.IsNullOrEmpty(relationTable))
                    {
                        RemapRelTypes.Add(relationTypeName, relationTable);
                    }

                    foreach (XmlElement attrDefNode in relTypeNode.SelectNodes("AttrDef"))
                    {
                        string attrDefName = attrDefNode.GetAttribute("Name");
                        string attrField = attrDefNode.GetAttribute("Field");
                        if (!string.IsNullOrEmpty(attrDefName) && !string.IsNullOrEmpty(attrField))
                        {
                            // Relation attribute remaps are stored in RemapRelAttrDefs, keyed by
                            // relation type name plus attribute name.
                            RemapRelAttrDefs.Add(relationTypeName + attrDefName, attrField);
                        }
                    }
                }
            }

            // Cleared on each Load, like the other collections.
            IndexObjAttrDefs = new List<string>();
            IndexRelAttrDefs = new List<string>();

            var indexNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Index");
            if (indexNode != null)
            {
                foreach (XmlElement objTypeNode in indexNode.SelectNodes("ObjType"))
                {
                    // Index names are not checked for empty values, so a missing Name yields
                    // entries such as ".Title" or "Doc.".
                    string objectTypeName = objTypeNode.GetAttribute("Name");

                    foreach (XmlElement attrDefNode in objTypeNode.SelectNodes("AttrDef"))
                    {
                        string attrDefName = attrDefNode.GetAttribute("Name");
                        IndexObjAttrDefs.Add(objectTypeName + "." + attrDefName);
                    }
                }

                foreach (XmlElement relTypeNode in indexNode.SelectNodes("RelType"))
                {
                    string relationTypeName = relTypeNode.GetAttribute("Name");
                    foreach (XmlElement attrDefNode in relTypeNode.SelectNodes("AttrDef"))
                    {
                        string attrDefName = attrDefNode.GetAttribute("Name");
                        IndexRelAttrDefs.Add(relationTypeName + "." + attrDefName);
                    }
                }
            }

            // The loader is always created, but Load on it runs only when a Plugins element
            // exists. The nodes are first copied into a List because Load takes a
            // List<XmlElement>. AttributesEvaluator reads its plugins from the static
            // PluginLoader.ValuePlugins.
            var pluginLoader = new PluginLoader();
            var pluginsNode = (XmlElement)configDoc.SelectSingleNode("/DataWarehouse/Plugins");
            if (pluginsNode != null)
            {
                var pluginConfigNodes = new List<XmlElement>();
                foreach (XmlElement pluginNode in pluginsNode.SelectNodes("Plugin"))
                {
                    pluginConfigNodes.Add(pluginNode);
                }

                pluginLoader.Load(pluginConfigNodes);
            }
        }

        /// <summary>
        /// Leaves out the Database part, which gives a connection to the server alone, e.g.
        /// "Server=srv;Trusted_Connection=yes".
        /// </summary>
        public static string GetServerConnectionString()
        {
            return GetConnectionString(null);
        }

        /// <summary>
        /// For server "srv", database "dw", User "u" and Password "p", this gives
        /// "Server=srv;Database=dw;Trusted_Connection=no;User ID=u;Password=p". A null or empty
        /// databaseName drops the Database part, and all values are inserted verbatim.
        /// </summary>
        public static string GetConnectionString(string databaseName)
        {
            string connectionString = string.Format("Server={0}", DatabaseServer);
            if (!string.IsNullOrEmpty(databaseName))
            {
                connectionString += string.Format(";Database={0}", databaseName);
            }

            // In trusted mode no user or password is appended. Any value other than "yes",
            // including null before Load has run, takes the credential branch.
            if (TrustedConnection == "yes")
            {
                connectionString += string.Format(@";Trusted_Connection={0}", TrustedConnection);
            }
            else
            {
                connectionString += string.Format(@";Trusted_Connection={0};User ID={1};Password={2}", TrustedConnection, User, Password);
            }

            return connectionString;
        }

    }
}
