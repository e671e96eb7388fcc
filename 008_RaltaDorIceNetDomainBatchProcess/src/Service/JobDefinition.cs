using System;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.Service
{
    /// <summary>
    /// Defines a job that should be carried out by the batch processing service.
    /// </summary>
    public class JobDefinition
    {
        /// <summary>
        /// The ID of this job. Will be provided by the service.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The scheduling priority used to process this job.
        /// </summary>
        public JobPriority Priority { get; set; }
        /// <summary>
        /// Any additional reference that was created by the submitting client application 
        /// to be able to link this job to further details in the application itself or to retrieve the job.
        /// </summary>
        public string ApplicationReference { get; set; }
        /// <summary>
        /// The user identification under which the job was submitted.
        /// </summary>
        public string CreatedBy { get; set; }
        /// <summary>
        /// The time the job was submitted.
        /// </summary>
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// A textual description of the job itself, may be provided by the clients.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// A jobs actual payload in serialized form (supposedly as XML or JSON)
        /// to be conveyed to a second participant handling this job.
        /// </summary>
        public string SerializedData { get; set; }
    }
}
