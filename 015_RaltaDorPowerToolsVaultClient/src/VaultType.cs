/*
 * Defines three vault kinds; with no explicit values, their ordinals are 0, 1 and 2.
 */
namespace RaltaDor.PowerTools.VaultClient
{
    public enum VaultType
    {
        IceVault,
        AmazonS3Vault,
        AzureBlobVault
    }
}
