using System.ComponentModel;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// The information to be provided to create a batch job attachment.
    /// </summary>
    [Description("The information to be provided to create a batch job attachment.")]
    public struct BatchJobAttachmentCreateInfo
    {
        /// <summary>
        /// The attachment name. The name is unique within the scope of a batch job.
        /// </summary>
        [Description("The attachment name. The name is unique within the scope of a batch job.")]
        [ServiceRequired]
        public string Name;

        /// <summary>
        /// The attachment file name.
        /// </summary>
        [Description("The attachment file name.")]
        [ServiceRequired]
        public string FileName;

        /// <summary>
        /// The UUID of the previously uploaded content. Use this as an alternative to directly providing binary content.
        /// </summary>
        [Description("The UUID of the previously uploaded content. Use this as an alternative to directly providing binary content.")]
        public string ContentUuid;

        /// <summary>
        /// The binary content. Use this for very small attachments (&lt; 100 KB) only.
        /// </summary>
        [Description("The binary content. Use this for very small attachments (< 100 KB) only.")]
        public byte[] Content;
    }
}
