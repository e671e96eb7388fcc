/*
 * Describes a vault for transfer planning. VaultProtocolVaultInfo holds the vault's id and name,
 * the protocol its endpoint speaks as a VaultProtocolInterfaceType, and the part size bounds for
 * uploads. It is the result type of IVaultProtocolService.VaultProtocolVaultGetInfo.
 */
using System.ComponentModel;


namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Determines the type of vault interface provided by the vault.
    /// </summary>
    public enum VaultProtocolInterfaceType
    {
        /// <summary>
        /// Has the value 0, so a default VaultProtocolVaultInfo struct reports AppServerVault.
        /// </summary>
        [Description("The vault does not provide a dedicated HTTP/S endpoint. This is the case for vault types like Database Vaults. It is recommended to use the direct transfer methods for this type of vault. However, presigned URLs can be provided if an auxiliary HTTP/S endpoint ('AppServer Vault') is provided. Use the VaultProtocolServiceOptionsInfo.AppServerVaultBaseUrl parameter to provide the base URL.")]
        AppServerVault = 0,

        [Description("The vault provides the RaltaDor IceVault HTTP/S protocol.")]
        IceVault = 1,

        [Description("The vault provides the Amazon AWS S3 protocol.")]
        AmazonS3Vault = 2,

        [Description("The vault provides the Microsoft Azure Blob Storage protocol.")]
        AzureBlobVault = 3,
    }

    /// <summary>
    /// Represents vault information.
    /// </summary>
    public partial struct VaultProtocolVaultInfo
    {
        [Description("The vault ID.")]
        public string Id;

        [Description("The vault name.")]
        public string Name;

        [Description("The vault protocol interface type.")]
        public VaultProtocolInterfaceType InterfaceType;

        /// <summary>
        /// A default struct leaves both bounds at 0, and both are long byte counts.
        /// </summary>
        [Description("The minimum part size in bytes to be used for a multipart upload.")]
        public long PartSizeMin;

        [Description("The maximum part size in bytes to be used for a single-chunk or a multipart upload.")]
        public long PartSizeMax;
    }
}
