using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Determines how the job has been processed and if its whole execution has been completed, i.e.,
    /// status BatchJobStatus.Completed and completion status BatchJobCompletionStatus.Success.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatchJobStatus
    {
        /// <summary>
        /// The job is in status "Inactive", i.e., it is intentionally not allowed to get processed by
        /// any kind or jobs or job systems, i.e., making the job invisible to the job lane.
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// The job is in status "Waiting", i.e., it could be processed but no job worker has taken
        /// it over until now.
        /// </summary>
        Waiting = 1,

        /// <summary>
        /// The job is in status "Processing", i.e., it is processed by a job worker process at the moment.
        /// After progressing the job have been successfully processed, it switches back to status "Waiting".
        /// If some errors occurred, it switches to status "Completed".
        /// </summary>
        Processing = 2,

        /// <summary>
        /// The job is in status "Completed", i.e., it is no longer processible by any job worker
        /// and was executed successfully or with an error.
        /// </summary>
        Completed = 3
    }
}
