namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold data for a supported BatchHub schedule time zone.
	/// </summary>
	public class BatchScheduleTimeZoneInfo
	{
		/// <summary>
		/// The unique java time zone id.
		/// </summary>
		public string TimeZoneId  { get; set; }

		/// <summary>
		/// The friendly time zone name.
		/// </summary>
		public string DisplayName  { get; set; }
	} // class BatchScheduleTimeZoneInfo
} // namespace ....
