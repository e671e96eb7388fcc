namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// Data for creating an attachment on a job. Name must be unique within the job. The content
    /// comes either from an uploaded ContentUuid or inline as base64 in Content, which is optional.
    /// Base64 makes the text about a third larger than the file, so 3 bytes become 4 characters.
    /// </summary>
    public class BatchJobAttachmentCreateInfo
    {
        /// <summary>
        /// The attachment name which uniquely identifies the attachment within the batch job.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The name of the attachment including file extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The uuid of the file content of the attachment.
        /// </summary>
        public string ContentUuid { get; set; }

        /// <summary>
        /// [OPTIONAL] The content of the attachment encoded in base64.
        /// </summary>
        public string Content { get; set; }
    }
}
