namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// Paired with SortPriority to order the query columns.
		/// </summary>
		Ascending,

		Descending
	}
}
