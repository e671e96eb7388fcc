using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Scheduling information of a batch queue.
	/// </summary>
	[Description("Scheduling information of a batch queue.")]
	public class BatchQueueSchedulingInfo
	{

		/// <summary>
		/// Scheduling Timeslot Timezone (Windows timezone ID)
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Scheduling Timeslot Timezone (Windows timezone ID)")]
		public string TimeZoneId;

		/// <summary>
		/// A collection of scheduling slots.
		/// </summary>
		[Description("A collection of scheduling slots.")]
		public BatchQueueSchedulingTimeSlotInfo[] TimeSlots;

	} // class BatchQueueSchedulingInfo

} // namespace
