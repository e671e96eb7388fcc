namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchScheduleTimeZoneInfo
	{
		/// <summary>
		/// 	TimeZoneId
		/// </summary>
		public string TimeZoneId;
		/// <summary>
		/// 	DisplayName
		/// </summary>
		public string DisplayName;
		}
}
