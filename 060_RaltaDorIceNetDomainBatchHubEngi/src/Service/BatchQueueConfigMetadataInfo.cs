/*
 * Carries metadata for each editable setting of a batch queue configuration, one
 * BatchHubPropertyMetadataInfo per setting, all marked ServiceRequired.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public class BatchQueueConfigMetadataInfo
	{
		[ServiceRequired]
		public BatchHubPropertyMetadataInfo Name;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo DisplayName;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo Description;

		/// <summary>
		/// The three retention entries match the success, warning and error retention periods of a
		/// queue.
		/// </summary>
		[ServiceRequired]
		public BatchHubPropertyMetadataInfo RetentionPeriod;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo RetentionPeriodWarning;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo RetentionPeriodError;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo PollingInterval;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo ProcessingDuration;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo SchedulingLock;

		/// <summary>
		/// The scheduling settings are flattened here: TimeZone stands for the schedule's
		/// TimeZoneId, and the three slot entries below stand for a time slot's DayOfWeek,
		/// StartTime and EndTime.
		/// </summary>
		[ServiceRequired]
		public BatchHubPropertyMetadataInfo TimeZone;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo SchedulingSlotDay;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo SchedulingSlotStart;

		[ServiceRequired]
		public BatchHubPropertyMetadataInfo SchedulingSlotEnd;
	}
}
