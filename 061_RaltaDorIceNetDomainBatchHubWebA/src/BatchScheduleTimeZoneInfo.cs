using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Stores a time zone that the BatchHub server supports for its schedulers. Each time zone has
    /// an ID which is used to select it at a specific schedule.
    /// </summary>
    public class BatchScheduleTimeZoneInfo
    {
        /// <summary>
        /// The unique time zone ID that is used by time schedules to select them a time zone. Normally,
        /// you should better use `displayName` to show a time zone in your application.
        /// </summary>
        [Required]
        public string timeZoneId { get; set; }

        /// <summary>
        /// The display name of the time zone that has been loaded by the BatchHub server to support
        /// its schedulers. You can use that name to show a selection with time zones provided by the
        /// server.
        /// </summary>
        [Required]
        public string displayName { get; set; }
    }
}
