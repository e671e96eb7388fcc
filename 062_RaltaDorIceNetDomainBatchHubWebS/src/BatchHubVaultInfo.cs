namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchHubVaultInfo
	{
		/// <summary>
		///		Name
		/// </summary>
		public string Name;
		/// <summary>
		///		DisplayName
		/// </summary>
		public string DisplayName;
		/// <summary>
		///		Description
		/// </summary>
		public string Description;
		/// <summary>
		/// 	VaultType
		/// </summary>
		public VaultType VaultType;
		/// <summary>
		///		IsAvailable
		/// </summary>
		public bool IsAvailable;
		/// <summary>
		/// 	IsHttpSupported
		/// </summary>
		public bool IsHttpSupported;
		/// <summary>
		/// 	MaxRequestSize
		/// </summary>
		public long MaxRequestSize;
		}
}
