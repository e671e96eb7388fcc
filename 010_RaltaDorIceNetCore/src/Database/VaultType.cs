/*
 * Vault kinds; an unset value is DatabaseVault (0), not None (-1).
 */
namespace RaltaDor.IceNet.Core.Database;

public enum VaultType
{
    DatabaseVault = 0,
    FileVault = 1,
    CryptoVault = 2,
    None = -1,
}
