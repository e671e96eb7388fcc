using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Determines the priority of batch jobs within the same lane. A job with a higher priority than
    /// another one is processed before the other one if both are scheduled at the same time on the
    /// same queue and same lane.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BatchJobPriority
    {
        /// <summary>
        /// Jobs associated with this priority will nearly always run last of all jobs at the same lane.
        /// They are useful to execute pending jobs or perform some unimportant background work.
        /// </summary>
        VeryLow = 0,

        /// <summary>
        /// Jobs associated with this priority will run after normal jobs.
        /// </summary>
        Low = 1,

        /// <summary>
        /// This is the default priority for batch jobs.
        /// </summary>
        Normal = 2,

        /// <summary>
        /// Jobs associated with this priority will run before VeryLow, Low and Normal priority jobs.
        /// </summary>
        High = 3,

        /// <summary>
        /// Tasks associated with this priority will nearly always run first of all jobs at the specified lane.
        /// They are useful to execute pending jobs, perform background work or compile/generate information
        /// at older jobs or on which scheduled jobs depend on.
        /// </summary>
        VeryHigh = 4
    }
}
