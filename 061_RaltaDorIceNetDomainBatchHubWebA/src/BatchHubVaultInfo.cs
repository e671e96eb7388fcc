using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents information about BatchHub vaults to be consumed by the REST application.
    /// </summary>
    public class BatchHubVaultInfo
    {
        /// <summary>
        /// Specifies the name of the vault.
        /// </summary>
        /// <remarks>
        /// Normally this is one of the names defined in the RaltaDor.IceNet.Domain.BatchHub.BatchHubVaultName class,
        /// but this rule cannot be granted by the type because it is a string field.
        /// </remarks>
        [Required]
        public string name { get; set; }

        /// <summary>
        /// The name of the vault to be shown on the application interface.
        /// </summary>
        [Required]
        public string displayName { get; set; }

        /// <summary>
        /// Describes the vault. This might be a descriptive text or empty if no description
        /// is available.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string description { get; set; }

        /// <summary>
        /// Specifies the type of the vault.
        /// </summary>
        [Required]
        public VaultType vaultType { get; set; }

        /// <summary>
        /// Indicates whether a vault of the specified name can be looked up.
        /// </summary>
        [Required]
        public bool isAvailable { get; set; }

        /// <summary>
        /// Indicates whether this vault is supported via HTTP interface.
        /// If true, then the vault instance is an IBatchHubVaultHttpInterface and
        /// is operable over HTTP. Else, it has to be operated by internal clients.
        /// </summary>
        [Required]
        public bool isHttpSupported { get; set; }

        /// <summary>
        /// The maximum allowed size of binary large objects (BLOBs) in this vault. By default
        /// this is set to IBatchHubVaultHttpInterface.maxRequestSizeDefault. The size is measured
        /// in Bytes.
        ///
        /// This is a hard limit implemented by the application configuration. In particular, this value
        /// refers to the requests sizes that the underlying web server, i.e., Microsoft IIS, can process.
        /// 
        /// For request sizes up to 2 MiB, external applications must use the standard approach for
        /// file upload. Since this standard has limitations at the web server level, i.e., for
        /// request sizes greater than 2 MiB, external applications can also use another way
        /// supplied by the IceNet SDK for sending big files.
        /// <seealso cref="BatchJobAttachmentCreateInfo"/>.
        ///
        /// See the documentation for more details about transferring large set of files.
        /// See `contentUploadUrls` and `BatchJobAttachmentCreateInfo` members for consumption details.
        /// </summary>
        [Required]
        public long maxRequestSize { get; set; }
    }
}
