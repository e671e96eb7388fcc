/*
 * Builds the IVaultProtocol for one named vault from the repository and a string-to-string
 * parameter map.
 */
using RaltaDor.IceNet.Core.Database.Implementation;

using Parameters = System.Collections.Generic.IDictionary<string, string>;

namespace RaltaDor.IceNet.Core.Database;

public interface IVaultProtocolFactory
{
    IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, Parameters dcParameters);
}
