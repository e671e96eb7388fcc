using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Attachment structure for the batch job create process
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobAttachmentCreateInfo
	{
		/// <summary>
		/// 	Name
		/// </summary>
		public string Name;
		/// <summary>
		///		FileName
		/// </summary>
		public string FileName;
		/// <summary>
		/// 	ContentUuid
		/// </summary>
		public string ContentUuid;
		/// <summary>
		/// 	Content
		/// </summary>
		public System.Byte[] Content;
		}
	
	/// <summary>
	/// Attachment structure for job queries
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobAttachmentInfo
	{
		/// <summary>
		/// 	Name
		/// </summary>
		public string Name;
		/// <summary>
		/// 	FileName
		/// </summary>
		public string FileName;
		/// <summary>
		/// 	ContentSize
		/// </summary>
		public long ContentSize;
		/// <summary>
		/// 	VaultName
		/// </summary>
		public string VaultName;
		}
}
