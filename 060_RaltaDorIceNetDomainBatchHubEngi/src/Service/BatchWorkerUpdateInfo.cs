using System.ComponentModel;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// New properties for an updated batch worker.
	/// </summary>
	[Description("New properties for an updated batch worker.")]
	public class BatchWorkerUpdateInfo
	{
		/// <summary>
		/// New name for the batch worker.
		/// </summary>
		[ServiceRequired, Description("New name for the batch worker.")]
		public string Name;

		/// <summary>
		/// New description for the batch worker.
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("New description for the batch worker.")]
		public string Description;

		/// <summary>
		/// New notification interval for the batch worker. Format: [hh:mm:ss].
		/// </summary>
		[ServiceRequired(AllowEmptyStrings = true), Description("New notification interval for the batch worker. Format: [hh:mm:ss].")]
		public string NotificationInterval;

	} // class BatchWorkerUpdateInfo

} // namespace
