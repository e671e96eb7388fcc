using System.Collections.Generic;
using System.Xml;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Vault protocols from the vault configuration (database vault parameters and the
    /// &lt;vaults&gt; section) through the configured protocol factory.
    /// </summary>
    public static class VaultUtils
    {
        public static IVaultProtocol RequestVaultProtocolFromConfig(IDatabaseRepository pRepository, string vaultName)
        {
            VaultsConfig.VaultConfig config;
            if (!VaultsConfig.GetSettings(pRepository).Vaults.TryGetValue(vaultName, out config))
            {
                ExceptionUtils.ThrowConfigurationError(null, $"Vault [Name={vaultName}] is not configured.");
            }
            return RequestVaultProtocolFromConfig(pRepository, config);
        }

        public static IVaultProtocol RequestVaultProtocolFromConfig(IDatabaseRepository pRepository, VaultsConfig.VaultConfig config)
        {
            IVaultProtocolFactory factory = ReflectionUtils.CreateInstance<IVaultProtocolFactory>(config.ProtocolFactory);
            return factory.CreateVaultProtocol(pRepository, config.Name, config.ProtocolParameters);
        }

        /// <summary>
        /// Vault configurations of the &lt;vault&gt; children of an XML element; relative paths are
        /// resolved against contextDirectory.
        /// </summary>
        public static IDictionary<string, VaultsConfig.VaultConfig> CreateVaultConfiguration(XmlElement xeConfigRoot, string contextDirectory)
        {
            return VaultsConfig.Parse(xeConfigRoot, new Dictionary<string, VaultsConfig.VaultConfig>(), contextDirectory);
        }

        /// <summary>
        /// A protocol parameter; a required one that is missing or empty is a configuration error.
        /// </summary>
        public static string GetConfigParameter(string vaultName, IDictionary<string, string> dcParameters, string parameterName, bool required, string defaultValue = null)
        {
            string value;
            if (dcParameters != null && dcParameters.TryGetValue(parameterName, out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (required)
            {
                ExceptionUtils.ThrowConfigurationError(null, $"Vault [Name={vaultName}] configuration error: Vault protocol parameter [Name={parameterName}] is missing.");
            }
            return defaultValue;
        }
    }
}
