/*
 * Builds a map from vault name to protocol factory and protocol parameters, first from the
 * database repository and then from an XML "vaults" section that may add, replace or patch
 * entries. Load fills Vaults from the repository, then passes the XML section together with that
 * map to Parse, whose results overwrite entries of the same name. The database pass comes first
 * because update="true" elements are resolved against the entries it produced. Each parameter is
 * held either as a ready string or as a file path, possibly encrypted, that ParamDictionary reads
 * on first access under a per-value lock and then caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Sdk
{
    /// <summary>
    /// Configuration class for <see cref="IVault"/>s.
    /// </summary>
    [ConfigComponent(Section = "vaults", IsValidWithDefault = true)]
    public class VaultsConfig : RepositoryConfigBase<VaultsConfig>
    {
        private IDictionary<string, VaultConfig> _Vaults;

        /// <summary>
        /// Initializes a new instance of the <see cref="VaultsConfig"/> class.
        /// </summary>
        public VaultsConfig()
        {
            // Starts empty. The setter is private, so Load adds to this same instance in both its
            // database pass and its XML pass.
            Vaults = new Dictionary<string, VaultConfig>();
        }

        #region Public members

        /// <summary>
        /// Dictionary of <see cref="IVault"/>s and their configuration. 
        /// </summary>
        /// <remarks>
        /// The dictionary Key is the vaul name. The dictionary Value is an instance of an internal class containing
        /// the protocol factory name and the protocol parameters for that vault.
        /// </remarks>
        public IDictionary<string, VaultConfig> Vaults
        {
            get => _Vaults;
            private set => _Vaults = value;
        }

        #endregion

        #region DB/XML loading

        /// <summary>
        /// If the repository is not an IDatabaseRepository, the database pass is skipped and only
        /// XML-defined vaults are produced. If the XML section is also absent, Vaults stays empty.
        /// </summary>
        protected override void Load(IRepository pRepository)
        {
            if (pRepository is IDatabaseRepository repository)
            {
                foreach (IVault vault in repository.GetVaults())
                {
                    // Vaults of type None are left out entirely, so an XML update="true" element
                    // naming one fails later because no base entry exists.
                    if (vault.VaultType != VaultType.None)
                    {
                        string vaultName = vault.Name;
                        string basePath = string.Empty;
                        string protocolFactory = string.Empty;
                        var parameters = new Dictionary<string, ParamDictionary.ParamValue>();
                        // Every parameter is copied into the map, including BasePath and
                        // ProtocolFactory. If two parameters share a name, the later one wins.
                        foreach (VaultParameter par in vault.GetParameters())
                        {
                            if (par.Name == "BasePath")
                            {
                                basePath = par.Value;
                            }
                            if (par.Name == "ProtocolFactory")
                            {
                                protocolFactory = par.Value;
                            }

                            parameters[par.Name] = new ParamDictionary.ParamValue(par.Value);
                        }

                        // A database vault with only BasePath gets the simple file protocol
                        // factory. If neither BasePath nor ProtocolFactory is set, the factory
                        // stays an empty string.
                        if (string.IsNullOrEmpty(protocolFactory) && !string.IsNullOrEmpty(basePath))
                        {
                            protocolFactory = "RaltaDor.IceNet.Sdk.Implementation.Vault.SimpleFileProtocolFactory,RaltaDor.IceNet.Sdk";
                        }

                        VaultConfig vaultConfig = new VaultConfig(vaultName, protocolFactory, parameters);

                        // The map is keyed by name, so a later repository vault with the same name
                        // replaces an earlier one.
                        Vaults[vault.Name] = vaultConfig;
                    }
                }
            }

            if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(SectionName,
                    out IceNetConfig.ComponentConfigXml componentConfigXml))
            {
                // Vaults is passed as the base so update elements can find database entries. Parse
                // builds a separate dictionary, which keeps the base from changing while elements
                // are read.
                IDictionary<string, VaultConfig> dictVaultConfigs =
                    Parse(componentConfigXml.ConfigXml, Vaults, componentConfigXml.ContextDirectory);
                foreach (string vaultName in dictVaultConfigs.Keys)
                {
                    Vaults[vaultName] = dictVaultConfigs[vaultName];
                }
            }
        }

        /// <summary>
        /// Returns one entry per distinct vault name among the direct "vault" children. Within one
        /// section, a later element with a repeated name replaces the earlier one. Each element
        /// must carry exactly one of basePath, protocolFactory or update="true".
        /// </summary>
        internal static IDictionary<string, VaultConfig> Parse(XmlElement xeConfigRoot,
            IDictionary<string, VaultConfig> dictBaseConfig, string contextDirectory)
        {
            var dictVaultConfigs = new Dictionary<string, VaultConfig>();
            XmlNodeList nlVaults = xeConfigRoot.SelectNodes("vault");
            for (int vaultNo = 0; vaultNo < nlVaults.Count; vaultNo++)
            {
                var xeVault = (XmlElement)nlVaults[vaultNo];
                string vaultName = XmlUtils.GetRequiredAttribute(xeVault, "name");
                string basePath = xeVault.GetAttribute("basePath");
                string protocolFactory = xeVault.GetAttribute("protocolFactory");
                // Uses bool.Parse, so "true" and "True" are accepted, an absent attribute means
                // false, and any other text fails to parse.
                var update = XmlUtils.GetOptionalAttribute<bool>(xeVault, "update",
                    value => bool.Parse(value), false);

                // Taken together, these three checks allow only three forms: basePath alone,
                // protocolFactory alone, or update="true" alone.
                if (string.IsNullOrEmpty(basePath) && string.IsNullOrEmpty(protocolFactory) && !update)
                {
                    ExceptionUtils.ThrowConfigurationError(null, $"<vault> element must contain either 'basePath', 'protocolFactory' or 'update=\"true\"' attribute.");
                }

                if (update)
                {
                    if (!string.IsNullOrEmpty(basePath) || !string.IsNullOrEmpty(protocolFactory))
                    {
                        ExceptionUtils.ThrowConfigurationError(null, $"If <vault> element contains 'update=\"true\"' attribute it cannot contain 'basePath' or 'protocolFactory' attributes.");
                    }
                }

                if (!string.IsNullOrEmpty(basePath) && !string.IsNullOrEmpty(protocolFactory))
                {
                    ExceptionUtils.ThrowConfigurationError(null, $"<vault> element cannot contain both 'basePath' and 'protocolFactory' attribute.");
                }

                if (!string.IsNullOrEmpty(basePath))
                {
                    // Special folders are expanded first, then environment variables, and the
                    // result is combined with contextDirectory. Path.Combine returns its second
                    // argument unchanged when that argument is rooted, so with contextDirectory
                    // "C:\cfg" the value "data" becomes "C:\cfg\data" while "D:\v" stays "D:\v".
                    basePath = PathUtils.ExpandSpecialFolders(basePath);
                    basePath = Environment.ExpandEnvironmentVariables(basePath);
                    basePath = Path.Combine(contextDirectory, basePath);
                }

                var parameters = new Dictionary<string, ParamDictionary.ParamValue>();

                if (!string.IsNullOrEmpty(basePath))
                {
                    // The basePath form always uses the simple file factory with a single BasePath
                    // parameter. Any nested parameter elements are ignored in this form.
                    protocolFactory = "RaltaDor.IceNet.Sdk.Implementation.Vault.SimpleFileProtocolFactory,RaltaDor.IceNet.Sdk";

                    if (!Path.IsPathRooted(basePath))
                    {
                        basePath = Path.Combine(contextDirectory, basePath);
                    }

                    parameters["BasePath"] = new ParamDictionary.ParamValue(basePath);
                }
                else
                {
                    // Parameter elements are read only in the protocolFactory and update forms.
                    foreach (XmlElement xeParameter in xeVault.SelectNodes("parameter"))
                    {
                        string parameterName = XmlUtils.GetRequiredAttribute(xeParameter, "name");
                        string value = xeParameter.GetAttribute("value");
                        string file = xeParameter.GetAttribute("file");
                        // Both flags are on only for a case-insensitive "true"; any other text or
                        // a missing attribute means off.
                        bool encrypted = string.Equals(xeParameter.GetAttribute("encrypted"), "true", StringComparison.OrdinalIgnoreCase);
                        bool expandEnv = string.Equals(xeParameter.GetAttribute("expandEnvironment"), "true", StringComparison.OrdinalIgnoreCase);

                        // Together with the next check, this requires exactly one of value or
                        // file.
                        if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty(file))
                        {
                            ExceptionUtils.ThrowConfigurationError(null, $"<parameter> element must contain either 'value' or 'file' attribute.");
                        }

                        if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(file))
                        {
                            ExceptionUtils.ThrowConfigurationError(null, $"<parameter> element cannot contain both 'value' and 'file' attribute.");
                        }

                        ParamDictionary.ParamValue st2;

                        try
                        {
                            // A file parameter is read now if the file exists, decrypting its
                            // bytes when encrypted is set. If the file is missing, value becomes
                            // null and the file is read lazily on first access instead.
                            if (!string.IsNullOrEmpty(file))
                            {
                                if (expandEnv)
                                {
                                    file = Environment.ExpandEnvironmentVariables(file);
                                }
                                file = Path.Combine(contextDirectory, file);
                                if (File.Exists(file))
                                {
                                    if (encrypted)
                                    {
                                        value = IceNetConfig.Decrypt(File.ReadAllBytes(file));
                                    }
                                    else
                                    {
                                        value = File.ReadAllText(file);
                                    }
                                }
                                else
                                {
                                    value = null;
                                }
                            }
                            else
                            {
                                // Decryption runs before environment expansion, so variables are
                                // expanded in the plaintext.
                                if (encrypted)
                                {
                                    value = IceNetConfig.Decrypt(value);
                                }
                                if (expandEnv)
                                {
                                    value = Environment.ExpandEnvironmentVariables(value);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any read, decryption or expansion failure is reported with the
                            // parameter name attached.
                            ExceptionUtils.ThrowConfigurationError(ex, string.Format("Error decoding vault protocol parameter '{0}': {1}", parameterName, ex.Message));
                        }

                        // value is null only for a file that did not exist at parse time. That
                        // case produces a deferred ParamValue that keeps the path and the
                        // encryption flag.
                        st2 = (value != null) ?
                            new ParamDictionary.ParamValue(value) :
                            new ParamDictionary.ParamValue(file, encrypted);

                        // A repeated parameter name overwrites the earlier one.
                        parameters[parameterName] = st2;
                    }
                }

                if (update)
                {
                    // dictBaseConfig holds the database-derived vaults, so update targets must
                    // already exist in the database.
                    if (!dictBaseConfig.TryGetValue(vaultName, out VaultConfig baseConfig))
                    {
                        ExceptionUtils.ThrowConfigurationError(null, $"Configuration for Vault [Name={vaultName}] not found in database but required because <vault> element contains 'update=\"true\"' attribute.");
                    }
                    // Simple file vaults, identified by their factory name, cannot be patched with
                    // update="true".
                    if (baseConfig.ProtocolFactory == "RaltaDor.IceNet.Sdk.Implementation.Vault.SimpleFileProtocolFactory,RaltaDor.IceNet.Sdk")
                    {
                        ExceptionUtils.ThrowConfigurationError(null, $"Vault [Name={vaultName}] is configured as 'Simple File Vault' in database and cannot be modified by a <vault> element containing 'update=\"true\"' attribute.");
                    }
                    // Keeps the base name and factory and lays the new parameters over the base
                    // parameters.
                    VaultConfig vaultConfig = new VaultConfig(baseConfig, parameters);

                    dictVaultConfigs[vaultName] = vaultConfig;
                }
                else
                {
                    // Defines a new vault, or fully replaces a database vault of the same name,
                    // using the factory from the attribute or the simple file factory.
                    VaultConfig vaultConfig = new VaultConfig(vaultName, protocolFactory, parameters);

                    dictVaultConfigs[vaultName] = vaultConfig;
                }
            }

            return dictVaultConfigs;
        }

        /// <summary>
        /// Read-only string view over ParamValue entries that turns deferred file parameters into
        /// their contents when they are looked up or enumerated.
        /// </summary>
        internal class ParamDictionary : IDictionaryWrapper<string, string>
        {
            private Dictionary<string, ParamValue> _parameters;

            internal ParamDictionary(Dictionary<string, ParamValue> parameters)
            {
                // The map is copied, but the ParamValue objects are shared. A value resolved
                // through one dictionary is therefore resolved for every dictionary that shares
                // that object.
                _parameters = new Dictionary<string, ParamValue>(parameters);                
            }

            internal ParamDictionary(ParamDictionary baseConfig, Dictionary<string, ParamValue> parameters)
            {
                // Base entries are copied first and then overridden. For example, base {A, B} plus
                // update {B', C} gives {A, B', C}.
                _parameters = new Dictionary<string, ParamValue>(baseConfig._parameters);
                foreach (KeyValuePair<string, ParamValue> pair in parameters)
                {
                    _parameters[pair.Key] = pair.Value;
                }
            }

            public override int Count => _parameters.Count;

            public override bool ContainsKey(string key)
            {
                return _parameters.ContainsKey(key);
            }

            /// <summary>
            /// A missing key yields false and null. A deferred value is resolved first, so a
            /// successful lookup can still throw if the file cannot be read.
            /// </summary>
            public override bool TryGetValue(string key, out string value)
            {
                if (!_parameters.TryGetValue(key, out ParamValue st2))
                {
                    value = null;
                    return false;
                }

                if (st2.Value == null)
                {
                    GetValue(key, st2);
                }
                value = st2.Value;

                return true;
            }

            /// <summary>
            /// Enumeration resolves each deferred value in turn, so it can throw partway through if
            /// a file is unreadable.
            /// </summary>
            public override IEnumerator<KeyValuePair<string, string>> GetEnumerator()
            {
                foreach (KeyValuePair<string, ParamValue> pair in _parameters)
                {
                    if (pair.Value.Value == null)
                    {
                        GetValue(pair.Key, pair.Value);
                    }

                    yield return new KeyValuePair<string, string>(pair.Key, pair.Value.Value);
                }
            }

            /// <summary>
            /// Uses double-checked locking. The outer check skips the lock once a value is
            /// resolved, and the inner check lets only one thread read the file. SyncRoot is
            /// created only by the file-path constructor.
            /// </summary>
            private void GetValue(string key, ParamValue st2)
            {
                if (st2.Value == null)
                {
                    lock (st2.SyncRoot)
                    {
                        if (st2.Value == null)
                        {
                            string value;

                            try
                            {
                                if (st2.Encrypted)
                                {
                                    value = IceNetConfig.Decrypt(File.ReadAllBytes(st2.FilePath));
                                }
                                else
                                {
                                    value = File.ReadAllText(st2.FilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // On failure Value remains null, so the next access tries the read
                                // again.
                                throw ExceptionUtils.ThrowSystemException(ex, string.Format("Error decoding vault protocol parameter '{0}': {1}", key, ex.Message));
                            }

                            // The full fence makes the read value complete before other threads
                            // can see a non-null Value without taking the lock.
                            Thread.MemoryBarrier();
                            st2.Value = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Holds either a resolved Value, or FilePath, Encrypted and SyncRoot for a value that
            /// is filled in later by GetValue.
            /// </summary>
            internal class ParamValue
            {
                internal string Value;
                internal string FilePath;
                internal bool Encrypted;
                internal object SyncRoot;

                internal ParamValue(string value)
                {
                    Value = value;
                }

                internal ParamValue(string filePath, bool encrypted)
                {
                    FilePath = filePath;
                    Encrypted = encrypted;
                    SyncRoot = new object();
                }
            }
        }

        /// <summary>
        /// Configuration for a specific <see cref="IVault"/>.
        /// </summary>
        public class VaultConfig
        {
            internal string _Name;
            internal string _ProtocolFactory;
            internal ParamDictionary _ProtocolParameters;

            internal VaultConfig(string name, string protocolFactory, Dictionary<string, ParamDictionary.ParamValue> parameters)
            {
                _Name = name;
                _ProtocolFactory = protocolFactory;
                _ProtocolParameters = new ParamDictionary(parameters);
            }

            /// <summary>
            /// Used for update="true" elements. The result shares the base entry's name and factory
            /// and its ParamValue objects for keys that are not overridden.
            /// </summary>
            internal VaultConfig(VaultConfig baseConfig, Dictionary<string, ParamDictionary.ParamValue> parameters)
            {
                _Name = baseConfig.Name;
                _ProtocolFactory = baseConfig.ProtocolFactory;
                _ProtocolParameters = new ParamDictionary(baseConfig._ProtocolParameters, parameters);
            }

            /// <summary>
            /// Gets the vault name.
            /// </summary>
            public string Name
            {
                get { return _Name; }
            }

            /// <summary>
            /// Gets the assembly qualified name of the <see cref="IVaultProtocolFactory">vault protocol factory</see>.
            /// </summary>
            public string ProtocolFactory
            {
                get { return _ProtocolFactory; }
            }

            /// <summary>
            /// Gets the vault protocol parameters.
            /// </summary>
            public IDictionary<string, string> ProtocolParameters
            {
                // Reading this dictionary can trigger file reads and decryption for deferred
                // parameters.
                get { return _ProtocolParameters; }
            }
        }

        #endregion

    }
}
