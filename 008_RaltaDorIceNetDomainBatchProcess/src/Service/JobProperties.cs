using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// Represents the properties for a single batch job.
    /// </summary>
    public class JobProperties
    {
        /// <summary>
        /// The batch job ID.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The list of properties for the batch job.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
    }
}
