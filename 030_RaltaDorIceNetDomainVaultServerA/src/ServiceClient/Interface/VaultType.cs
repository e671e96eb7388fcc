/*
 * Storage kind passed to VaultCreate: DatabaseVault 0, FileVault 1, CryptoVault 2.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface
{
    public enum VaultType 
    { 
        DatabaseVault = 0, 
        FileVault, 
        CryptoVault
    }
}
