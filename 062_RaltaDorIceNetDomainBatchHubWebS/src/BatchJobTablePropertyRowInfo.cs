namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Intermediary structure to return query results to the client.
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobTablePropertyRowInfo
	{
		/// <summary>
		/// 	Values
		/// </summary>
		public BatchJobPropertyInfo[] Values;
		}
}
