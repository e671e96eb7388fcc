using RaltaDor.IceNet.Core.Database;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Sdk.Implementation.Vault
{
    /// <summary>A factory that creates implementations of <see cref="IVaultProtocol"/>.</summary>
    public interface IVaultProtocolFactory
    {
        /// <summary>Creates an implementation of <see cref="IVaultProtocol"/>.</summary>
        /// <param name="pRepository">The database repository.</param>
        /// <param name="vaultName">The name of the vault.</param>
        /// <param name="dcParameters">Additional protocol configuration parameters.</param>
        IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters);
    }
}
