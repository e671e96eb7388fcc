using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Represents a batch worker used in the worker administration.
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchWorkerInfo
	{
		/// <summary>
		/// 	Name
		/// </summary>
		public string Name;
		/// <summary>
		/// 	Description
		/// </summary>
		public string Description;
		/// <summary>
		/// 	NotificationInterval
		/// </summary>
		public string NotificationInterval;
		/// <summary>
		/// 	LastActive
		/// </summary>
		public DateTime LastActive;
		}
}
