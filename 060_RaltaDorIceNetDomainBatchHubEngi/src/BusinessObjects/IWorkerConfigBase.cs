using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  worker configuration - Contains the configuration of a batch worker.
	/// </summary>
	public interface IWorkerConfigBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerConfig.NotificationInterval"/>
		/// </summary>
		string NotificationInterval{
			// Interval text in the form 'days hh:mm:ss' at which the worker receives
			// notifications.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerConfig.NotificationInterval"/>
		/// </summary>
		bool TryGetNotificationInterval(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerConfig.NotificationInterval"/> is assigned a value.
		/// </summary>
		bool IsNotificationIntervalAssigned{
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(WorkerConfigAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		WorkerConfigAttributeSet GetAttributes();

		/// <summary>
		/// Gets / sets the WorkerStatus relation.
		/// </summary>
		IWorkerStatus WorkerStatus{
			// Points to the single worker status object linked to this configuration.
			get;
			set;
		}


	}
}
