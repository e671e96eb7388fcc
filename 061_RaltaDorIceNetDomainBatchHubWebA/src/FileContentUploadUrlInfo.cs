using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents the information that is needed to upload files, which are greater than 2 MiB.
    ///
    /// See the documentation to understand how to use this API to upload large files.
    /// </summary>
    public class FileContentUploadUrlInfo
    {
    
        /// <summary>
        /// The name of the vault
        /// </summary>
        public string vaultName { get; set; }

        /// <summary>
        /// A string that determines the interface type of the vault.
        /// </summary>
        public string vaultInterfaceType { get; set; }

        /// <summary>
        /// A unique, immutable identifier for a file content. The client which has uploaded the content
        /// should use it to identify a content with this UUID when uploading from internal app resources.
        ///
        /// For more information, see the property BatchJobQueryResultInfo.contentUploadUrls.
        /// </summary>
        public string contentUuid { get; set; }

        /// <summary>
        /// Ordered list of upload URLs provided by the geneator task.
        ///
        /// This is an ordered list which is nemerically sorted, which means that strings with
        /// a lower index can be processed before the ones with higher order.
        /// </summary>
        public string[] uploadUrls { get; set; }

        /// <summary>
        /// The recommended minimum number of bytes (blocks) for each upload URL or the lower limit given
        /// by the vault system.
        /// </summary>
        public long partSizeMin { get; set; }

        /// <summary>
        /// The recommended maxmimum number of bytes (blocks) for each upload URL or the upper limit given
        /// by the vault system.
        /// </summary>
        public long partSizeMax { get; set; }
    }
}
