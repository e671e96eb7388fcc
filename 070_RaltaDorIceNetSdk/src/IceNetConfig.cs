/*
 * Loads an XML configuration once per process into a lazily created singleton and exposes the
 * parsed values as properties. Settings builds the instance under a lock. The constructor reads
 * the main file and fills the instance fields section by section. It then follows the root
 * element's overwrite attribute through a chain of further files, each applied on top of the state
 * the previous one left. LoadOverwriteConfigIfRequired and LoadOverwriteConfig call each other
 * until a file has no overwrite attribute or the round limit is reached. The database and license
 * getters report a configuration error when their section never appeared.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// ice.NET XML configuration singleton
    /// </summary>
    public class IceNetConfig
    {
        /// <summary>
        /// Published only after full construction, so a non-null value here is always a completely
        /// loaded configuration.
        /// </summary>
        internal static IceNetConfig _instance = null;
        /// <summary>
        /// Shared by all threads so that only one of them runs the constructor, which reads files
        /// from disk.
        /// </summary>
        internal static object _lock = new Object();

        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger _log = LoggingUtils.GetLogger("ic.cf");
        
        /// <summary>
        /// Gets configuration singleton
        /// </summary>
        public static IceNetConfig Settings
        {
            get
            {
                // The first check runs without the lock so that every call after initialisation
                // returns without locking; the second check inside the lock stops two racing
                // threads from both loading the file.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            IceNetConfig instance = GetInstance();
                            // Makes the writes done by the constructor visible before the
                            // reference is stored, so a thread passing the unlocked check above
                            // never sees a half-built object.
                            System.Threading.Thread.MemoryBarrier();
                            _instance = instance;
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Builds a fresh configuration and hands any exception from the constructor to
        /// ExceptionUtils.ThrowConfigException, with the original message after a "Configuration
        /// error: " prefix. It returns the new instance, or null if construction failed and the
        /// helper returned normally.
        /// </summary>
        internal static IceNetConfig GetInstance()
        {
            IceNetConfig cfg = null;
            try
            {
                cfg = new IceNetConfig();
            }
            catch (Exception ex)
            {
                ExceptionUtils.ThrowConfigException(ex, "Configuration error: " + ex.Message);
            }
            return cfg;
        }

        #region instance members
        /// <summary>
        /// Set when a database element was read in any processed file; the database getters check
        /// it through RequireConfigured.
        /// </summary>
        internal bool _dbConfigDefined = false;

        internal string _databaseService;
        internal string _databaseConnectionString;

        /// <summary>
        /// Stays false unless a model element sets editCore to "true", compared case-insensitively.
        /// </summary>
        internal bool _isCoreEditable = false;
        /// <summary>
        /// Flag if checking domain object dependencies is required for dictionary components/objects, schemata etc.
        /// </summary>
        internal bool _dependenciesEnforced = true;

        /// <summary>
        /// Set when a license element was read; LicensePath checks it through RequireConfigured.
        /// </summary>
        internal bool _licenseDefined = false;
        internal string _licensePath;

        /// <summary>
        /// Ordered list in which overwrite files prepend their entries. With a main file M and an
        /// overwrite chain M to A to B, the final order is B's texts, then A's, then M's.
        /// </summary>
        internal List<TextConfig> _texts = new List<TextConfig>();       
        internal List<string> _boAssemblies = new List<string>();
        /// <summary>
        /// Maps a service class name to a type reference. A repeated serviceClass keeps the last
        /// type read, because the indexer overwrites the earlier value.
        /// </summary>
        internal Dictionary<string, string> _serviceImplClassMapping = new Dictionary<string, string>();

        internal List<string> _eAssemblies = new List<string>();

        internal AuthenticationConfig _authentication = new AuthenticationConfig();

        /// <summary>
        /// Keyed by the parsed score attribute. Two levels with the same score keep only the later
        /// name.
        /// </summary>
        internal Dictionary<int, string> _additionalAuthorizationLevels = new Dictionary<int, string>();

        /// <summary>
        /// Holds the top-level vaults element under the key "vaults" and every child of components
        /// under its element name. Each entry carries the directory of the file it came from.
        /// </summary>
        internal Dictionary<string, ComponentConfigXml> _componentConfigsXml = new Dictionary<string, ComponentConfigXml>();

        internal SqlBridgeConfiguration _sqlBridgeConfiguration;

        /// <summary>
        /// Counts overwrite files entered, across the whole recursive chain; it is never reset.
        /// </summary>
        internal int _overwriteRoundCount;
        /// <summary>
        /// The directory of the file currently being processed. Relative license paths and new
        /// component entries are resolved against it, and each overwrite file replaces it.
        /// </summary>
        internal string _contextDirectory;

        /// <summary>
        /// Filled as each overwrite level finishes, so deeper files appear first. For the chain M
        /// to A to B, the list is B then A.
        /// </summary>
        internal List<string> _overwriteFilePaths = new List<string>();

        #endregion

        /// <summary>
        /// Reads the main file located by ConfigUtils and fills every field from its
        /// configuration/ice.net element. It finishes by applying any overwrite chain, so the
        /// values held when construction ends are the merged result.
        /// </summary>
        internal IceNetConfig()
        {
            string path = ConfigUtils.GetConfigSourceFilePath();
            if (string.IsNullOrEmpty(path))
                ExceptionUtils.ThrowConfigException(null, "Configuration file path not detected.");
            
            if (!System.IO.File.Exists(path))
            {
                // The full path goes only to the log; the exception message points to the log
                // instead.
                _log.ErrorFormat("ice.NET configuration error: Main config file [{0}] not found.", path);
                ExceptionUtils.ThrowConfigException(null, "Configuration file not found. See log for file path.");
            }

            // GetFullPath first, so a relative config path still yields an absolute directory for
            // resolving license paths and component configs.
            _contextDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));

            XmlDocument doc = new XmlDocument();
            doc.Load(path);

            // The main file must wrap the root element in configuration; an overwrite file may
            // also use ice.net as its document root.
            XmlElement iceNetConfig = (XmlElement)doc.SelectSingleNode(@"configuration/ice.net");
            if (iceNetConfig == null)
                ExceptionUtils.ThrowConfigException(null, "<ice.net> element is missing.");

            XmlElement dbElem = (XmlElement)iceNetConfig.SelectSingleNode("database");
            if (dbElem != null)
            {
                _dbConfigDefined = true;
                _databaseService = XmlUtils.GetRequiredAttribute(dbElem, "service");
                _databaseConnectionString = XmlUtils.GetRequiredAttribute(dbElem, "connectionString");
                // The encrypted attribute is required even for plain strings. Only a
                // case-insensitive "true" triggers decryption.
                if (String.Equals(XmlUtils.GetRequiredAttribute(dbElem, "encrypted"), "true", StringComparison.OrdinalIgnoreCase))
                {
                    // Decryption runs before the environment expansion below, so environment
                    // variable references inside the decrypted string are expanded too.
                    _databaseConnectionString = Decrypt(_databaseConnectionString);
                }
                // Parsed with bool.Parse, so a value other than "true" or "false" in any letter
                // case throws a FormatException instead of counting as false.
                if (XmlUtils.GetOptionalAttribute<bool>(dbElem, "expandEnvironment", (str) => bool.Parse(str), false))
                {
                    _databaseService = System.Environment.ExpandEnvironmentVariables(_databaseService);
                    _databaseConnectionString = System.Environment.ExpandEnvironmentVariables(_databaseConnectionString);
                }
            }


            XmlElement modelElem = (XmlElement)iceNetConfig.SelectSingleNode("model");

            if (iceNetConfig.SelectSingleNode("model") != null)
            {
                // GetAttribute returns an empty string for a missing attribute, so an absent
                // editCore means false.
                _isCoreEditable = String.Equals(modelElem.GetAttribute("editCore"), "true", StringComparison.OrdinalIgnoreCase);
                // A missing enforceDependencies defaults to "true". Any value other than a
                // case-insensitive "true" turns enforcement off.
                _dependenciesEnforced = String.Equals(XmlUtils.GetOptionalAttribute(modelElem, "enforceDependencies", "true"), "true", StringComparison.OrdinalIgnoreCase);
            }

            XmlElement licElem = (XmlElement)iceNetConfig.SelectSingleNode("license");
            if (licElem != null)
            {
                _licenseDefined = true;
                _licensePath = XmlUtils.GetRequiredAttribute(licElem, "path");
                if (XmlUtils.GetOptionalAttribute<bool>(licElem, "expandEnvironment", (str) => bool.Parse(str), false))
                {
                    _licensePath = System.Environment.ExpandEnvironmentVariables(_licensePath);
                }
                // Paths starting with either prefix are kept as they are. Everything else is
                // joined to the config directory: a config in /app with path "lic/x.xml" gives
                // /app/lic/x.xml. Path.Combine returns an absolute second argument unchanged.
                if (!_licensePath.StartsWith("builtinlicense://") &&
                    !_licensePath.StartsWith("data:text/xml;base64,"))
                {
                    _licensePath = System.IO.Path.Combine(_contextDirectory, _licensePath);
                }
            }

            XmlNodeList boNodes = iceNetConfig.SelectNodes("businessObjects/implementationAssembly");
            for (int i = 0; i < boNodes.Count; i++)
            {
                // Stored exactly as written, without loading or validating the assembly.
                _boAssemblies.Add(XmlUtils.GetRequiredAttribute((XmlElement)boNodes[i], "assemblyName"));
            }

            XmlNodeList bsNodes = iceNetConfig.SelectNodes("businessService/implementationClass");
            for (int i = 0; i < bsNodes.Count; i++)
            {
                string serviceClass = XmlUtils.GetRequiredAttribute((XmlElement)bsNodes[i], "serviceClass");
                string typeRef = XmlUtils.GetRequiredAttribute((XmlElement)bsNodes[i], "type");
                _log.DebugFormat("Service class implementation: [{0}] -> [{1}]", serviceClass, typeRef);
                _serviceImplClassMapping[serviceClass] = typeRef;
            }

            XmlNodeList eNodes = iceNetConfig.SelectNodes("extensibility/implementationAssembly");
            for (int i = 0; i < eNodes.Count; i++)
            {
                _eAssemblies.Add(XmlUtils.GetRequiredAttribute((XmlElement)eNodes[i], "assemblyName"));
            }

            XmlElement vaultsElem = (XmlElement)iceNetConfig.SelectSingleNode("vaults");
            if (vaultsElem != null)
            {
                // Stored under the fixed key "vaults" before components are read. A
                // components/vaults child in the same main file is therefore rejected as a
                // duplicate.
                _componentConfigsXml["vaults"] = new ComponentConfigXml(vaultsElem, _contextDirectory);
            }

            XmlElement authElem = (XmlElement)iceNetConfig.SelectSingleNode("authentication");
            if (authElem != null)
            {
                // Unlike expandEnvironment, these flags compare against "true" case-insensitively,
                // so any other text counts as false rather than failing. A missing enabled
                // attribute keeps authentication on, and a missing adminOnly keeps it off.
                _authentication.IsEnabled = XmlUtils.GetOptionalAttribute<bool>(authElem, "enabled", (str) => string.Equals(str, "true", StringComparison.OrdinalIgnoreCase), true);
                _authentication.IsAdminOnly = XmlUtils.GetOptionalAttribute<bool>(authElem, "adminOnly", (str) => string.Equals(str, "true", StringComparison.OrdinalIgnoreCase), false);
                _authentication.AutoLogin = XmlUtils.GetOptionalAttribute(authElem, "autoLogin", (string)null);
            }

            XmlNodeList levelsNodes = iceNetConfig.SelectNodes("authorization/levels/level");
            foreach (XmlElement levelElem in levelsNodes)
            {
                // int.Parse throws on a non-numeric score, which ends construction.
                _additionalAuthorizationLevels[int.Parse(XmlUtils.GetRequiredAttribute(levelElem, "score"))] = XmlUtils.GetRequiredAttribute(levelElem, "name");
            }
            XmlElement sqlBridgeElem = (XmlElement)iceNetConfig.SelectSingleNode("sqlBridge");
            if (sqlBridgeElem != null)
            {
                // Left null when the sqlBridge element is absent.
                _sqlBridgeConfiguration = SqlBridgeConfigLoader.LoadFromConfigXml(sqlBridgeElem);
            }
            XmlElement textsElem = (XmlElement)iceNetConfig.SelectSingleNode("texts");
            if (textsElem != null)
            {
                foreach (XmlElement textElem in textsElem.SelectNodes("text"))
                {
                    string component = XmlUtils.GetRequiredAttribute(textElem, "component");
                    string resourceBaseName = XmlUtils.GetOptionalAttribute(textElem, "resourceBaseName", "");
                    string resourceAssembly = XmlUtils.GetOptionalAttribute(textElem, "resourceAssembly", "");
                    string textProviderClass = XmlUtils.GetOptionalAttribute(textElem, "customProviderClass", "");

                    // A text entry must name a resource base name or a custom provider class. A
                    // resource assembly alone is not enough.
                    if (string.IsNullOrEmpty(resourceBaseName) && string.IsNullOrEmpty(textProviderClass))
                    {
                        ExceptionUtils.ThrowConfigException(null, "<text> element requires [resourceBaseName] or [customProviderClass] attribute.");
                    }


                    _texts.Add(new TextConfig(component, new ResourceConfig(resourceBaseName, resourceAssembly), textProviderClass));
                }
            }

            XmlNodeList molKeyComponents = iceNetConfig.SelectNodes("components/*");
            for (int i = 0; i < molKeyComponents.Count; i++)
            {
                // The element's qualified name becomes the dictionary key, so a prefixed element
                // keeps its prefix in the key.
                string molKey = molKeyComponents[i].Name;
                _log.InfoFormat("Registering component config section [{0}].", molKey);
                // Checks against entries already stored, including "vaults", so each key may
                // appear only once across the main file.
                if (_componentConfigsXml.ContainsKey(molKey))
                    ExceptionUtils.ThrowConfigException(null, "Duplicate component configuration element <" + molKey + ">.");
                _componentConfigsXml[molKey] = new ComponentConfigXml((XmlElement)molKeyComponents[i], _contextDirectory);
            }

            // Runs last so that every value read from the main file can be replaced by the
            // overwrite chain.
            LoadOverwriteConfigIfRequired(iceNetConfig, path);
        }

        /// <summary>
        /// Starts one overwrite round when the given root element carries a non-empty overwrite
        /// attribute. It is called for the main file and again by LoadOverwriteConfig for each
        /// overwrite file, which makes the chain recursive.
        /// </summary>
        private void LoadOverwriteConfigIfRequired(XmlElement iceNetConfig, string rootConfigPath)
        {
            string overwritePath = iceNetConfig.GetAttribute("overwrite");
            if (!string.IsNullOrEmpty(overwritePath))
            {
                // Incremented before the check, so rounds one to ten pass and an eleventh file in
                // the chain is rejected. This also ends a chain in which files point back at each
                // other.
                _overwriteRoundCount++;
                if (_overwriteRoundCount > 10)
                    ExceptionUtils.ThrowConfigException(null, "Maximum number of config overwriting rounds exceeded.");

                string fullPath;
                // Passes along the path of the file that declared the attribute, so a relative
                // overwrite path is resolved from that file's location. When this returns false,
                // only a warning is logged and loading carries on with the values read so far.
                if (CoreImpl.Internal.FileUtils.ResolveFilePath(rootConfigPath, overwritePath, out fullPath))
                {
                    _log.InfoFormat("Reading ice.NET overwrite config file [{0}]...", fullPath);
                    XmlDocument doc = new XmlDocument();
                    doc.Load(fullPath);
                    // Accepts the root element either inside configuration or as the document
                    // root.
                    XmlElement newIceNetElement = (XmlElement)doc.SelectSingleNode("configuration/ice.net");
                    if (newIceNetElement == null)
                    {
                        newIceNetElement = (XmlElement)doc.SelectSingleNode("ice.net");
                    }

                    if (newIceNetElement == null)
                        ExceptionUtils.ThrowConfigException(null, "<ice.net> element is missing in overwrite config file.");

                    LoadOverwriteConfig(newIceNetElement, fullPath);
                    // Added only after LoadOverwriteConfig returns, which has already processed
                    // deeper files, so the list ends in reverse chain order.
                    _overwriteFilePaths.Add(fullPath);
                }
                else
                {
                    _log.WarnFormat("ice.NET configuration warning: Overwrite config file [{0}] not found.", overwritePath);
                }
            }
        }
        /// <summary>
        /// Applies one overwrite file on top of the current state, section by section, with rules
        /// that differ by section. Database, license, vaults, authentication and sqlBridge are
        /// replaced whole when present. Model attributes change only when given. Presence of
        /// businessObjects, businessService, extensibility or authorization/levels clears the old
        /// list or map first. Texts are prepended, and components replace entries by key.
        /// </summary>
        private void LoadOverwriteConfig(XmlElement iceNetConfig, string fullPath)
        {
            // Switches the base directory before any path is resolved, so this file's license and
            // component entries are relative to its own location. The field keeps the directory of
            // the last file processed.
            _contextDirectory = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fullPath));
            XmlElement dbElem = (XmlElement)iceNetConfig.SelectSingleNode("database");
            if (dbElem != null)
            {
                _dbConfigDefined = true;
                // All three database attributes are required again, so an overwrite database
                // element must be complete; nothing is merged from the earlier one.
                _databaseService = XmlUtils.GetRequiredAttribute(dbElem, "service");
                _databaseConnectionString = XmlUtils.GetRequiredAttribute(dbElem, "connectionString");
                if (String.Equals(XmlUtils.GetRequiredAttribute(dbElem, "encrypted"), "true", StringComparison.OrdinalIgnoreCase))
                {
                    _databaseConnectionString = Decrypt(_databaseConnectionString);
                }
                if (XmlUtils.GetOptionalAttribute<bool>(dbElem, "expandEnvironment", (str) => bool.Parse(str), false))
                {
                    _databaseService = System.Environment.ExpandEnvironmentVariables(_databaseService);
                    _databaseConnectionString = System.Environment.ExpandEnvironmentVariables(_databaseConnectionString);
                }
            }

            XmlElement modelElem = (XmlElement)iceNetConfig.SelectSingleNode("model");
            if (modelElem != null)
            {
                string test = modelElem.GetAttribute("editCore");
                // An empty or missing editCore keeps the value from earlier files. Unlike the main
                // file, absence does not reset it to false.
                if (!string.IsNullOrEmpty(test))
                {
                    _isCoreEditable = String.Equals(test, "true", StringComparison.OrdinalIgnoreCase);
                }
                string test2 = modelElem.GetAttribute("enforceDependencies");
                if (!string.IsNullOrEmpty(test2))
                {
                    _dependenciesEnforced = String.Equals(test2, "true", StringComparison.OrdinalIgnoreCase);
                }
            }

            XmlElement licElem = (XmlElement)iceNetConfig.SelectSingleNode("license");
            if (licElem != null)
            {
                _licenseDefined = true;
                _licensePath = XmlUtils.GetRequiredAttribute(licElem, "path");
                if (XmlUtils.GetOptionalAttribute<bool>(licElem, "expandEnvironment", (str) => bool.Parse(str), false))
                {
                    _licensePath = System.Environment.ExpandEnvironmentVariables(_licensePath);
                }
                if (!_licensePath.StartsWith("builtinlicense://") &&
                    !_licensePath.StartsWith("data:text/xml;base64,"))
                {
                    _licensePath = System.IO.Path.Combine(_contextDirectory, _licensePath);
                }
            }

            // Presence of the element alone clears the list, so an empty businessObjects element
            // removes every assembly named earlier.
            if (iceNetConfig.SelectSingleNode("businessObjects") != null)
            {
                _boAssemblies.Clear();
                XmlNodeList boNodes = iceNetConfig.SelectNodes("businessObjects/implementationAssembly");
                for (int i = 0; i < boNodes.Count; i++)
                {
                    _boAssemblies.Add(XmlUtils.GetRequiredAttribute((XmlElement)boNodes[i], "assemblyName"));
                }
            }


            if (iceNetConfig.SelectSingleNode("businessService") != null)
            {
                _serviceImplClassMapping.Clear();
                XmlNodeList bsNodes = iceNetConfig.SelectNodes("businessService/implementationClass");
                for (int i = 0; i < bsNodes.Count; i++)
                {
                    string serviceClass = XmlUtils.GetRequiredAttribute((XmlElement)bsNodes[i], "serviceClass");
                    string typeRef = XmlUtils.GetRequiredAttribute((XmlElement)bsNodes[i], "type");
                    _log.DebugFormat("Service class implementation: [{0}] -> [{1}]", serviceClass, typeRef);
                    _serviceImplClassMapping[serviceClass] = typeRef;
                }
            }

            if (iceNetConfig.SelectSingleNode("extensibility") != null)
            {
                _eAssemblies.Clear();
                XmlNodeList eNodes = iceNetConfig.SelectNodes("extensibility/implementationAssembly");
                for (int i = 0; i < eNodes.Count; i++)
                {
                    _eAssemblies.Add(XmlUtils.GetRequiredAttribute((XmlElement)eNodes[i], "assemblyName"));
                }
            }

            XmlElement vaultsElem = (XmlElement)iceNetConfig.SelectSingleNode("vaults");
            if (vaultsElem != null)
            {
                // Replaces any earlier vaults entry and records this file's directory. A
                // components/vaults child read later in the same file replaces it again.
                _componentConfigsXml["vaults"] = new ComponentConfigXml(vaultsElem, _contextDirectory);
            }

            XmlElement authElem = (XmlElement)iceNetConfig.SelectSingleNode("authentication");
            if (authElem != null)
            {
                // Each attribute not given falls back to its built-in default, not to the value
                // from earlier files.
                _authentication.IsEnabled = XmlUtils.GetOptionalAttribute<bool>(authElem, "enabled", (str) => string.Equals(str, "true", StringComparison.OrdinalIgnoreCase), true);
                _authentication.IsAdminOnly = XmlUtils.GetOptionalAttribute<bool>(authElem, "adminOnly", (str) => string.Equals(str, "true", StringComparison.OrdinalIgnoreCase), false);
                _authentication.AutoLogin = XmlUtils.GetOptionalAttribute(authElem, "autoLogin", (string)null);
            }


            // Only an authorization/levels element clears the earlier levels. An authorization
            // element without levels leaves them unchanged.
            if (iceNetConfig.SelectSingleNode("authorization/levels") != null)
            {
                _additionalAuthorizationLevels.Clear();
                XmlNodeList levelsNodes = iceNetConfig.SelectNodes("authorization/levels/level");
                foreach (XmlElement levelElem in levelsNodes)
                {
                    _additionalAuthorizationLevels[int.Parse(XmlUtils.GetRequiredAttribute(levelElem, "score"))] = XmlUtils.GetRequiredAttribute(levelElem, "name");
                }
            }

            XmlElement sqlBridgeElem = (XmlElement)iceNetConfig.SelectSingleNode("sqlBridge");
            if (sqlBridgeElem != null)
            {
                _sqlBridgeConfiguration = SqlBridgeConfigLoader.LoadFromConfigXml(sqlBridgeElem);
            }
            XmlElement textsElem = (XmlElement)iceNetConfig.SelectSingleNode("texts");
            if (textsElem != null)
            {
                List<TextConfig> textsList = new List<TextConfig>();
                foreach (XmlElement textElem in textsElem.SelectNodes("text"))
                {
                    string component = XmlUtils.GetRequiredAttribute(textElem, "component");
                    string resourceBaseName = XmlUtils.GetOptionalAttribute(textElem, "resourceBaseName", "");
                    string resourceAssembly = XmlUtils.GetOptionalAttribute(textElem, "resourceAssembly", "");
                    string textProviderClass = XmlUtils.GetOptionalAttribute(textElem, "customProviderClass", "");
                    
                    if (string.IsNullOrEmpty(resourceBaseName) && string.IsNullOrEmpty(textProviderClass))
                    {
                        ExceptionUtils.ThrowConfigException(null, "<text> element requires [resourceBaseName] or [customProviderClass] attribute.");
                    }

                    textsList.Add(new TextConfig(component, new ResourceConfig(resourceBaseName, resourceAssembly), textProviderClass));
                }
                // Inserted at the front as a block, keeping this file's order, so the latest
                // overwrite file's texts come before all earlier ones.
                _texts.InsertRange(0, textsList);
            }

            XmlNodeList molKeyComponents = iceNetConfig.SelectNodes("components/*");
            // Duplicates are checked only within this file. Keys already set by earlier files are
            // replaced rather than rejected.
            Dictionary<string, XmlElement> newComponentConfigs = new Dictionary<string, XmlElement>(); // make sure not to have duplicates.
            for (int i = 0; i < molKeyComponents.Count; i++)
            {
                string molKey = molKeyComponents[i].Name;
                _log.InfoFormat("Registering overwrite component config section [{0}].", molKey);
                if (newComponentConfigs.ContainsKey(molKey))
                    ExceptionUtils.ThrowConfigException(null, "Duplicate component configuration element <" + molKey + ">.");
                newComponentConfigs[molKey] = (XmlElement)molKeyComponents[i];
            }

            foreach (KeyValuePair<string, XmlElement> pair in newComponentConfigs)
            {
                // Each replaced or new entry records this file's directory as its context.
                _componentConfigsXml[pair.Key] = new ComponentConfigXml(pair.Value, _contextDirectory);
            }
            // Recursing here processes the next file in the chain before the caller records this
            // file's path.
            LoadOverwriteConfigIfRequired(iceNetConfig, fullPath);
        }

        /// <summary>
        /// Configured database service name (configuration/ice.net/database@service)
        /// </summary>
        public string DatabaseService
        {
            get
            {
                // Raises a configuration error if no processed file had a database element,
                // instead of returning null.
                RequireConfigured(_dbConfigDefined, "database");
                return _databaseService;
            }
        }
        /// <summary>
        /// Configured connection string (configuration/ice.net/database@connectionString)
        /// </summary>
        public string DatabaseConnectionString
        {
            get
            {
                RequireConfigured(_dbConfigDefined, "database");
                return _databaseConnectionString;
            }
        }
        /// <summary>
        /// Specified if "core" namespace components and tools are editable in the current setup. 
        /// </summary>        
        public bool IsCoreEditable
        {
            get
            {
                return _isCoreEditable;
            }
        }
        /// <summary>
        /// Specifies whether dependencies of dictionary components and objects need to be enforced.
        /// Default is enforced for legacy reasons, which prevents critical changes that could be breaking.
        /// </summary>        
        public bool EnforceDependencies
        {
            get
            {
                return _dependenciesEnforced;
            }
        }
        /// <summary>
        /// License path (configuration/ice.net/license@path)
        /// </summary>
        public string LicensePath
        {
            get
            {
                // Same guard as the database getters, for the license element. The path returned
                // is already expanded and resolved.
                RequireConfigured(_licenseDefined, "license");
                return _licensePath;
            }
        }

        /// <summary>
        /// Assembly names as listed in XML.
        /// </summary>
        /// <example>
        /// <![CDATA[
        /// <businessObjects>
        ///     <implementationAssembly assemblyName="MyExampleAssembly, Version=1.0.0.0" />
        ///     <implementationAssembly assemblyName="Core.BusinessObjects, Version=8.1.1.0" />
        /// </businessObjects>
        /// ]]>
        /// </example>
        public List<string> BOAssemblies
        {
            get
            {
                // Returns the stored list itself, so changes made by a caller are seen by every
                // other user of the singleton.
                return _boAssemblies;
            }
        }

        /// <summary>
        /// Implementation class name mapping as defined in XML. (Key: Service class name ; Value: Assembly qualified type reference)
        /// </summary>
        public IDictionary<string, string> ServiceImplClassMapping
        {
            get
            {
                return _serviceImplClassMapping;
            }
        }

        /// <summary>
        /// Assembly names as listed in XML (e.g. "RaltaDor.IceNet.Core.CoreExtensibility, Version=1.0.0.0")
        /// </summary>
        public List<string> ExtensibilityAssemblies
        {
            get
            {
                return _eAssemblies;
            }
        }

        /// <summary>
        /// Authentication information as configured in xml
        /// </summary>
        public AuthenticationConfig Authentication
        {
            get
            {
                return _authentication;
            }
        }

        /// <summary>
        /// Additional authorization levels configured in XML.
        /// </summary>
        /// <remarks>
        /// Note that the keys are defined in the XML. Negative values are overwriting the core authorization levels.
        /// Positive values will be added as additional authorization levels, allowing custom authentication and authorization logic
        /// implementation.
        /// </remarks>
        public Dictionary<int, string> AdditionalAuthorizationLevels
        {
            get
            {
                return _additionalAuthorizationLevels;
            }
        }
        /// <summary>
        /// The SqlBridgeConfiguration optionally configured in ice.NET XML configuration within path ice.net/sqlBridge.
        /// </summary>
        public SqlBridgeConfiguration SqlBridgeConfiguration
        {
            get
            {
                // Null when no processed file contained a sqlBridge element.
                return _sqlBridgeConfiguration;
            }
        }

        /// <summary>
        /// Component configs
        /// </summary>
        public IDictionary<string, ComponentConfigXml> ComponentConfigsXml
        {
            get
            {
                // Returns the live dictionary. Each value's ContextDirectory is the directory of
                // the file that last defined that key.
                return _componentConfigsXml;
            }
        }

        internal IList<TextConfig> TextConfigsList
        {
            get
            {
                // The order follows the prepending rule, so entries from the newest overwrite file
                // come first.
                return _texts;
            }
        }

        #region Decrypt methods

        internal static string Decrypt(string encryptedValue)
        {
            // Uses the machine key store through SecurityUtils. The same call serves the main file
            // and every overwrite file.
            return SecurityUtils.DpDecrypt(encryptedValue, SecurityUtils.DpKeyStore.Machine);
        }
        internal static string Decrypt(byte[] encryptedData)
        {
            byte[] utfBytes = SecurityUtils.DpDecrypt(encryptedData, SecurityUtils.DpKeyStore.Machine);
            return System.Text.Encoding.ASCII.GetString(utfBytes);
        }
        #endregion

        /// <summary>
        /// Shared guard for getters whose section is optional in XML. The message names the missing
        /// child element.
        /// </summary>
        void RequireConfigured(bool configured, string xmlElementName)
        {
            // When the flag is false, the getter's field was never assigned by any processed file.
            if (!configured)
                ExceptionUtils.ThrowConfigException(null, "<ice.net> requires child element <" + xmlElementName + ">.");
        }

        /// <summary>
        /// Gets list of overwrite config paths found
        /// </summary>
        public List<string> OverwriteFilePaths { get { return _overwriteFilePaths; } }        
        
        /// <summary>
        /// Configuration data in context of authentication
        /// </summary>
        public class AuthenticationConfig
        {
            /// <summary>
            /// Specifies whether the "core" authentication is enabled or skipped.
            /// </summary>
            public bool IsEnabled = true;
            /// <summary>
            /// Specifies whether only the "core" admin can login successfully.
            /// </summary>
            public bool IsAdminOnly;
            /// <summary>
            /// Specifies whether auto login is actived and which credentials to use.
            /// </summary>
            public string AutoLogin;
        }

        /// <summary>
        /// A configuration data object holding resource information.
        /// </summary>
        public class ResourceConfig
        {            
            /// <summary>
            /// Resource base name (e.g. "IceNet.Core.Text.Administration.AuthenticationText")
            /// </summary>
            public string BaseName;
            /// <summary>
            /// Assembly reference for resource assembly (e.g. "IceNet.Core.Text")
            /// </summary>
            public string Assembly;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="baseName">Base name of resource</param>
            /// <param name="assembly">Assembly name of resource assembly</param>
            public ResourceConfig(string baseName, string assembly)
            {
                BaseName = baseName;
                Assembly = assembly;
            }
        }

        /// <summary>
        /// A configuration data object holding text, string, or label information.
        /// </summary>
        public class TextConfig
        {
            /// <summary>
            /// Key identifying text component (e.g. "textrow")
            /// </summary>
            public string Component;

            /// <summary>
            /// Resource information
            /// </summary>
            public ResourceConfig Resource;

            /// <summary>
            /// Custom implementation class
            /// </summary>
            public string CustomProviderClass;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="component">Text component key</param>
            /// <param name="pResource">Resource information</param>
            /// <param name="customProviderClass">Custom implementation class name</param>
            public TextConfig(string component, ResourceConfig pResource, string customProviderClass)
            {
                Component = component;
                Resource = pResource;
                CustomProviderClass = customProviderClass;
            }
        }

        /// <summary>
        /// A configuration data object holding component Config XML information.
        /// </summary>
        public class ComponentConfigXml
        {
            /// <summary>
            /// xml element holding the molecule data of this particular molecule (e.g. for molecule "Demo"): &lt;Demo>ConfigData&lt;/Demo>
            /// </summary>
            public XmlElement ConfigXml;
            /// <summary>
            /// Directory path of context (ice.NET configuration XML)
            /// </summary>
            public string ContextDirectory;

            /// <summary>
            /// Consturctor
            /// </summary>
            /// <param name="configXml">component system configuration XML data</param>
            /// <param name="contextDirectory">Context directory path</param>
            public ComponentConfigXml(XmlElement configXml, string contextDirectory)
            {
                // The element is kept unparsed, so each component reads its own settings from the
                // XML later.
                ConfigXml = configXml;
                // Lets a component resolve relative paths in its section against the file that
                // declared the section, not against the main config file.
                ContextDirectory = contextDirectory;
            }
        }
    }
}
