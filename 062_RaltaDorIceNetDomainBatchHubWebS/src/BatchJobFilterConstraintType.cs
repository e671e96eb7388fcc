namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum BatchJobFilterConstraintType
	{
		Equal,
		NotEqual,
		Like,
		/// <summary>
		/// Between takes its second bound from the matching Upper field of the filter.
		/// </summary>
		Between,
		Less,
		LessEqual,
		Greater,
		GreaterEqual
	}
}
