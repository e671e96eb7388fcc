/*
 * Vault kind, DatabaseVault 0, FileVault 1, CryptoVault 2, as in the Interface enum.
 */
namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.RestServiceClient
{
    public enum VaultType 
    { 
        DatabaseVault = 0, 
        FileVault, 
        CryptoVault
    }
}
