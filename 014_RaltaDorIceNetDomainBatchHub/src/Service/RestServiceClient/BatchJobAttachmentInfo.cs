namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Read side of an attachment. ContentSize is in bytes and is a long, so files over 2 GB fit.
    /// VaultName says which vault holds the content for later download calls.
    /// </summary>
    public class BatchJobAttachmentInfo
    {
        /// <summary>
        /// The attachment name that uniquely identifies the attachment within the batch job.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The name of the attachment including file extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The size of the content of the attachment in bytes.
        /// </summary>
        public long ContentSize { get; set; }

        /// <summary>
        /// The identifier of the vault that contains the attachment.
        /// </summary>
        public string VaultName { get; set; }
    }
}
