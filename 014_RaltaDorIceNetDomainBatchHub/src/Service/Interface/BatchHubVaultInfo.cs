namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Data structure for basic information about a vault registered in the
	///  BatchHub platform on which a service has been called.
	/// </summary>
	public class BatchHubVaultInfo
	{
		/// <summary>
		/// Name of the vault.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Friendly name of the vault.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// User-friendly description of the vault.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The type of vault.
		/// </summary>
		public VaultType VaultType { get; set; }

		/// <summary>
		/// True if the vault is up and running and ready to accept content, otherwise false.
		/// </summary>
		public bool IsAvailable { get; set; }

		/// <summary>
		/// True if the vault supports the BatchHub.BatchHubService specific HTTP interface.
		/// </summary>
		public bool IsHttpSupported { get; set; }

		/// <summary>
		/// The maximum size of an individual service request for adding a batch job file attachment.
		/// </summary>
		public long MaxRequestSize
		{
			// Limit in bytes per request; an attachment whose content exceeds it must not be sent
			// as a single add request.
			get;
			set;
		} // MaxRequestSize
	} // class BatchHubVaultInfo
} // namespace ....
