namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold the upload URL results for a BatchHub job file attachment.
	/// </summary>
	public class FileContentUploadUrlInfo
	{
		/// <summary>
		/// The name of the vault.
		/// </summary>
		public string VaultName { get; set; }

		/// <summary>
		/// The vault interface type.
		/// </summary>
		public string VaultInterfaceType { get; set; }

		/// <summary>
		/// The UUID of the file contents within the vault.
		/// </summary>
		public string ContentUuid { get; set; }

		/// <summary>
		/// The file part upload URL(s).
		/// </summary>
		public string[] UploadUrls { get; set; }

		/// <summary>
		/// The minimum part size in bytes that must be uploaded (except for the last part, which may be smaller).
		/// </summary>
		public long PartSizeMin { get; set; }

		/// <summary>
		/// The maximum part size in bytes that can be uploaded.
		/// </summary>
		public long PartSizeMax { get; set; }
	} // class FileContentUploadUrlInfo
} // namespace ....
