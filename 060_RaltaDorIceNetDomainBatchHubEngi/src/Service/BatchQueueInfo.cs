using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents a batch queue.
	/// </summary>
	[Description("Represents a batch queue.")]
	public class BatchQueueInfo
	{
		/// <summary>
		/// The batch queue name.
		/// </summary>
		[ServiceRequired, Description("The batch queue name.")]
		public string Name;

		/// <summary>
		/// The batch queue display name.
		/// </summary>
		[ServiceRequired, Description("The batch queue display name.")]
		public string DisplayName;

		/// <summary>
		/// The batch queue description.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("The batch queue description.")]
		public string Description;

	} // class BatchQueueInfo

} // namespace
