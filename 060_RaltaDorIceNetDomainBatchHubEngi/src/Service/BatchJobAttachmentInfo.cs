using System.ComponentModel;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// Represents a batch job attachment.
    /// </summary>
    [Description("Represents a batch job attachment.")]
    public struct BatchJobAttachmentInfo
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
        /// The attachment content size.
        /// </summary>
        [Description("The attachment content size.")]
        [ServiceRequired]
        public long ContentSize;

        /// <summary>
        /// The vault name.
        /// </summary>
        [Description("The vault name.")]
        [ServiceRequired]
        public string VaultName;
    }
}
