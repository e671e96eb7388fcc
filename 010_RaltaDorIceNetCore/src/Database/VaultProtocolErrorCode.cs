/*
 * Vault protocol error codes numbered from 6000.
 */
namespace RaltaDor.IceNet.Core.Database;

public enum VaultProtocolErrorCode
{
    // common vault protocol errors
    VaultProtocolOthers                             = 6000,
    /// <summary>
    /// Values stay consecutive after 6000, so a new code should take 6003.
    /// </summary>
    VaultProtocolUuidNotFound                       = 6001,
    VaultProtocolUuidAlreadyExists                  = 6002
}
