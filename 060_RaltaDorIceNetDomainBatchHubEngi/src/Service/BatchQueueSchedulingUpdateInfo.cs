using System.ComponentModel;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Scheduling information of a batch queue.
	/// </summary>
	[Description("Scheduling information of a batch queue.")]
	public class BatchQueueSchedulingUpdateInfo
	{

		/// <summary>
		/// Scheduling Timeslot Timezone. Possible values can be found by calling BatchQueueListAvailableTimeZones.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("Scheduling Timeslot Timezone. Possible values can be found by calling BatchQueueListAvailableTimeZones.")]
		public string TimeZoneId;

		/// <summary>
		/// A collection of scheduling slots.
		/// </summary>
		[ServiceRequired, Description("A collection of scheduling slots.")]
		public BatchQueueSchedulingTimeSlotInfo[] TimeSlots = new BatchQueueSchedulingTimeSlotInfo[0];

	} // class BatchQueueSchedulingUpdateInfo

} // namespace
