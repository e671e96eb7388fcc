namespace RaltaDor.IceNet.Domain.BatchHub.Service.RestServiceClient
{
    /// <summary>
    /// TimeZoneId is an IANA id, not a Windows time zone id.
    /// </summary>
    public class BatchScheduleTimeZoneInfo
    {
        /// <summary>
        /// The IANA identifier of the time zone.
        /// </summary>
        public string TimeZoneId { get; set; }

        /// <summary>
        /// The display name of the TimeZone.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
