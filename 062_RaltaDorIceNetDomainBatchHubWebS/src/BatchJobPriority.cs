namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum BatchJobPriority
	{
		/// <summary>
		/// Names go over the wire, so keep them stable for clients.
		/// </summary>
		VeryLow,
		Low,
		Normal,
		High,
		VeryHigh
	}
}
