using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Defines the fields that a job query result can provide.
    /// 
    /// This enum type exactly maps the enum type with the same name in RaltaDor.IceNet.Domain.BatchHub.Engine.Entities.BatchJobs
    /// namespace.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatchJobQueryFieldType
    {
        /// <summary>
        /// Adds the job identifier, i.e., uniqueBatchJobId, to the resulting query.
        /// </summary>
        Id = 0,

        /// <summary>
        /// Adds the description of the job to the resulting query.
        /// </summary>
        Description = 1,

        /// <summary>
        /// Adds the name of the queue the job was submitted at to the resulting query.
        /// </summary>
        QueueName = 2,

        /// <summary>
        /// Adds the lane ID to the resulting query.
        /// </summary>
        Lane = 3,

        /// <summary>
        /// Adds the execution priority of the job to the resulting query.
        /// </summary>
        Priority = 4,

        /// <summary>
        /// Adds the processing status of the job to the resulting query.
        /// </summary>
        Status = 5,

        /// <summary>
        /// Adds the completion status of the job to the resulting query.
        /// </summary>
        CompletionStatus = 6,

        /// <summary>
        /// Adds the information if the processing of the job timed out to the resulting query.
        /// </summary>
        ProcessingExpired = 7,

        /// <summary>
        /// Adds the name of the client which submitted the job to the resulting query.
        /// </summary>
        SubmittedBy = 8,

        /// <summary>
        /// Adds the UTC date time when the job was submitted to the resulting query.
        /// </summary>
        SubmittedOn = 9,

        /// <summary>
        /// Adds the UTC date time when the job was last scheduled for execution to the resulting query.
        /// </summary>
        ScheduledOn = 10,

        /// <summary>
        /// Adds the name of the worker who processed the job to the resulting query.
        /// </summary>
        ProcessedBy = 11,

        /// <summary>
        /// Adds the UTC date time when the job was completed to the resulting query.
        /// </summary>
        CompletedOn = 12,

        /// <summary>
        /// Adds the value of a user-defined property to the resulting query.
        /// </summary>
        Property = 13
    }
}
