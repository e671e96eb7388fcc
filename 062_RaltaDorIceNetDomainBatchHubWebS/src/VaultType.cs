namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum VaultType
	{
		/// <summary>
		/// Member names are part of the SOAP contract, so renaming one breaks existing clients.
		/// </summary>
		DatabaseVault,

		FileVault,

		CryptoVault
	}
}
