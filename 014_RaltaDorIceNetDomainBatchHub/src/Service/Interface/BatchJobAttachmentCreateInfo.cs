namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold data for a batch job input or output file.
	/// </summary>
	public class BatchJobAttachmentCreateInfo
	{
		/// <summary>
		/// A unique file name to identify the job file.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The actual file name of the attached content.
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// The UUID of the file contents within the vault.
		/// </summary>
		public string ContentUuid { get; set; }

		/// <summary>
		/// The file contents.
		/// </summary>
		public byte[] Content { get; set; }
	} // class BatchJobAttachmentCreateInfo
} // namespace ....
