using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents batch queues to be consumed by the REST application.
    /// </summary>
    public class BatchQueueInfo
    {
        /// <summary>
        /// Specifies the name of the queue.
        /// </summary>
        [Required]
        public string name { get; set; }

        /// <summary>
        /// Specifies the displayed name of the queue.
        /// </summary>
        [Required]
        public string displayName { get; set; }

        /// <summary>
        /// Describes the queue. This might be a descriptive text or empty if no description
        /// is available.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string description { get; set; }
    }
}
