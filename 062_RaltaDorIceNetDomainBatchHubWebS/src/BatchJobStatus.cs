namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum BatchJobStatus
	{
		/// <summary>
		/// Member names are part of the SOAP contract, so keep them stable.
		/// </summary>
		Inactive,

		Waiting,

		Processing,

		Completed
	}
}
