/*
 * Defines one weekly scheduling slot of a batch queue as a day plus start and end time strings.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
	public class BatchQueueSchedulingTimeSlotInfo
	{

		[ServiceRequired]
		public string StartTime;

		[ServiceRequired]
		public string EndTime;

		[ServiceRequired]
		public DayOfWeek DayOfWeek;

	} // class BatchQueueSchedulingTimeSlotInfo

} // namespace
