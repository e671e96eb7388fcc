using System;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  Worker Status - Contains the status of a batch worker.
	/// </summary>
	public interface IWorkerStatusBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerStatus.LastActive"/>
		/// </summary>
		DateTime LastActive{
			// LastActive is the last notification or update timestamp of the worker, so an old
			// value points to an inactive worker.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerStatus.LastActive"/>
		/// </summary>
		bool TryGetLastActive(out DateTime value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="BatchHubConstants.ObjAttrDef.WorkerStatus.LastActive"/> is assigned a value.
		/// </summary>
		bool IsLastActiveAssigned{
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(WorkerStatusAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		WorkerStatusAttributeSet GetAttributes();

		/// <summary>
		/// Gets or sets the WorkerStatus reverse relation.
		/// </summary>
		IWorkerConfig WorkerStatusReverse{
			// Navigates back from the status object to its worker configuration through the worker
			// status relation.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the WorkerStatus reverse relation.
		/// </summary>
		bool TryGetWorkerStatusReverse(out IWorkerConfig pItem);
	}
}
