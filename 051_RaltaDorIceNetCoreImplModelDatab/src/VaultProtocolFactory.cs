/*
 * Delegate that produces a vault protocol from a repository and a vault name.
 */
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public delegate IVaultProtocol VaultProtocolFactory(IDatabaseRepository pRepository, string vaultName);

}
