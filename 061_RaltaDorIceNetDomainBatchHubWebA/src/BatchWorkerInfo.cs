using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Represents batch worker to be consumed by the REST application.
    /// </summary>
    public class BatchWorkerInfo
    {
        /// <summary>
        /// Specifies the name of the worker.
        /// </summary>
        [Required]
        public string name { get; set; }

        /// <summary>
        /// Describes the worker. This might be a descriptive text or empty if no description
        /// is available.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string description { get; set; }

        /// <summary>
        /// Specifies the notification interval of the worker. If the amount of time specified
        /// has been passed and the worker does not notify again that it is alive, then the worker
        /// is flagged as inactive.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string notificationInterval { get; set; }

        /// <summary>
        /// Identifies the local date & time in the BatchHub server when the worker signalled to be alive.
        /// If a worker is currently active (signals every notification interval to be alive), this value
        /// is negative.
        /// </summary>
        public DateTime lastActive { get; set; }
    }
}
