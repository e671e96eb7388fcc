using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;


namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects{
	/// <summary>
	///  Attachment - An attachment (binary files) of moderate size linked to a job.
	/// </summary>
	public interface IJobAttachmentBase : IObject {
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
			// Check this before reading the extension when an unassigned value must be told apart
			// from an assigned one.
			get;
			set;
		}


		/// <summary>
		/// Sets the object's attribute values. Only assigned attributes are processed for updating.
		/// </summary>
		void SetAttributes(JobAttachmentAttributeSet pAttributes);

		/// <summary>
		/// Gets the object's attribute values.
		/// </summary>
		JobAttachmentAttributeSet GetAttributes();

		/// <summary>
		/// Gets or sets the JobAttachments reverse relation.
		/// </summary>
		IJob JobAttachmentsReverse{
			// Navigates back from the attachment to the job that lists it under the job
			// attachments relation.
			get;
			set;
		}
		/// <summary>
		/// Tries to get the JobAttachments reverse relation.
		/// </summary>
		bool TryGetJobAttachmentsReverse(out IJob pItem);
	}
}
