using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  Job Log - A log (JSON) file for a batch job.
	/// </summary>
	public interface IJobLogBase : IObject {
		/// <summary>
		/// Sets or retrieves the attribute: <seealso cref="AttrTypeDef.FileExtension.Extension"/>
		/// </summary>
		string Extension{
			// Extension uses the shared file extension attribute definition rather than a BatchHub
			// constant.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the attribute: <seealso cref="AttrTypeDef.FileExtension.Extension"/>
		/// </summary>
		bool TryGetExtension(out string value);
		/// <summary>
		/// Determines if the attribute: <seealso cref="AttrTypeDef.FileExtension.Extension"/> is assigned a value.
		/// </summary>
		bool IsExtensionAssigned{
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(JobLogAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		JobLogAttributeSet GetAttributes();

		/// <summary>
		/// Gets or sets the JobLog reverse relation.
		/// </summary>
		IJob JobLogReverse{
			// Navigates back from the log to the job that owns it through the job log relation.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the JobLog reverse relation.
		/// </summary>
		bool TryGetJobLogReverse(out IJob pItem);
	}
}
