using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Determines how the job's execution, including post processing, has been completed, i.e., successfully, with
    /// warnings or with an error.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatchJobCompletionStatus
    {
        /// <summary>
        /// Written to JSON as names. NotCompleted is 0, which makes it the default for any unset
        /// value.
        /// </summary>
        NotCompleted      = 0,
        Success           = 1,
        Warning           = 2,
        Error             = 3
    }
}
