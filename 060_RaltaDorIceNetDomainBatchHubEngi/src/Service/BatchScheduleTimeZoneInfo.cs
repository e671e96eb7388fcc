/*
 * Pairs a time zone identifier with its display name for schedule time zone lists.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public class BatchScheduleTimeZoneInfo
	{

		[ServiceRequired]
		public string TimeZoneId;

		[ServiceRequired]
		public string DisplayName;

	} // class BatchScheduleTimeZoneInfo

} // namespace
