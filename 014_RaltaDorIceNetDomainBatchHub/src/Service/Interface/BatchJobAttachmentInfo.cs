namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Holds informational properties for a BatchHub job file.
	/// </summary>
	public class BatchJobAttachmentInfo
	{
		/// <summary>
		/// The name of the attachment.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The original file name of the attachment.
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// The size of the file in bytes.
		/// </summary>
		public long ContentSize { get; set; }

		/// <summary>
		/// The name of the BatchHub vault where the content was stored.
		/// </summary>
		public string VaultName { get; set; }

	} // class BatchJobAttachmentInfo
} // namespace ....
