using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;
using System.IO;

namespace RaltaDor.IceNet.Sdk.Implementation.Vault
{
    /// <summary>
    ///  Simple protocol factory constructing a simple file protocol.
    /// </summary>
    public class SimpleFileProtocolFactory : IVaultProtocolFactory
    {
        /// <summary>
        ///  Constructs a new instance of a vault protocol.
        /// </summary>
        /// <param name="pRepository">Current repository context.</param>
        /// <param name="vaultName">Name of the vault, the name of the vault being configured.</param>
        /// <param name="dcParameters">Vault configuration parameters.</param>
        /// <returns>New vault protocol instance.</returns>
        public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
        {
            // BasePath is required. FlatStructure is optional and counts as on only for the text
            // "true" in any letter case, so a missing value or any other text means the nested
            // layout.
            string sBasePath = VaultUtils.GetConfigParameter( vaultName, dcParameters, @"BasePath", true, null);
            bool bFlatStructure = string.Equals(VaultUtils.GetConfigParameter(vaultName, dcParameters, @"FlatStructure", false, ""), 
                "true", System.StringComparison.OrdinalIgnoreCase);

            // A relative base path would resolve against the process working directory, so only
            // rooted paths are accepted.
            if (!Path.IsPathRooted(sBasePath))
            {
                ExceptionUtils.ThrowConfigurationError(null, $@"Vault [Name={vaultName}] configuration error: Vault protocol parameter [Name=BasePath] must be an absolute path if defined in database configuration.");
            }

            return new SimpleFileProtocol(vaultName, sBasePath, bFlatStructure);
        }
    }
}
