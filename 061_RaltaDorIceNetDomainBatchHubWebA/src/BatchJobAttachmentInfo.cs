using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents job attachments to be consumed by the REST application.
    /// </summary>
    public class BatchJobAttachmentInfo
    {
        /// <summary>
        /// Specifies the name of the attachment inside the job. This is not the name of the BLOB (file).
        /// Instead, use `fileName`.
        /// </summary>
        [Required]
        public string name { get; set; }

        /// <summary>
        /// Specifies the desired name of the file. This name has been defined when using
        /// `CreateAttachment()` and not normalized in any way.
        /// </summary>
        [Required]
        public string fileName { get; set; }

        /// <summary>
        /// The size of the attachment's content in bytes. In contrast to `BatchJobAttachment.ContentLength`, this value
        /// should be negative instead of null if the value is unknown.
        /// </summary>
        [Required]
        public long contentSize { get; set; }

        /// <summary>
        /// Specifies the vault where that attachment file can be looked up.
        /// </summary>
        [Required]
        public string vaultName { get; set; }
    }
}
