namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Describes one storage vault. Name is the key that other calls use, while DisplayName is only
    /// for display. MaxRequestSize is a signed long because -1 means no explicit limit. Any size
    /// check must treat -1 as unlimited before comparing, otherwise every upload fails. For
    /// example, with the default ASP.NET limit of 4 MB, 4194304 bytes is the most one request may
    /// carry. When IsHttpSupported is false, the HTTP methods cannot be used for this vault.
    /// </summary>
    public class BatchHubVaultInfo
    {
        /// <summary>
        /// The unique name of the BatchHub Vault, this name is used in other WebAPI methods as reference to the BatchHub Vault.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A short and descriptive name for the BatchHub Vault to be used within the user interfaces.
        /// If a custom display name is not available the display name will be equal to the internal name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// A short description that summarizes the purpose of the BatchHub Vault.
        /// If the vault does not have a custom description the description is an empty string.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The type of the BatchHub Vault which determines principally which capabilities the VaultInterface
        /// offers. In current BatchHub versions the two VaultTypes Simple and Persistent are available.
        /// </summary>
        public VaultType VaultType { get; set; }

        /// <summary>
        /// Indicates whether the BatchHub Vault is currently available for use. A vault may temporarily be unavailable
        /// if the vault store cannot be reached from the application server due to a temporary connection error.
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Indicates whether the Vault Service is exposed via HTTP. If false the HTTP related methods of the WebAPI
        /// are not available for this vault.
        /// </summary>
        public bool IsHttpSupported { get; set; }

        /// <summary>
        /// The file content size in bytes that can be uploaded for this vault via one HTTP request on the application server.
        /// If no proxying of the request is used between the client and the application server the size is determined by the
        /// configuration of the application server (ASP.NET allows 4MB by default).
        /// 
        /// If a proxy which does not limit the HTTP request size is used between the client and the application servers
        /// then the runtime determines the HTTP request size limit from the capabilities of the Vault Service
        /// and its underlying Data Store. This limit is reflected with this parameter and its client application needs to respect it.
        /// 
        /// A value of -1 indicates that there is no explicit size limitation.
        /// </summary>
        public long MaxRequestSize { get; set; }
    }
}
