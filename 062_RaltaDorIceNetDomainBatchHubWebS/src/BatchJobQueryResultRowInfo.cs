namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	/// Intermediary structure to return query results to the client.
	/// Since it is very difficult to exchange structures containing array structures 
	/// we need this class for the returning the batch job query tables. A table row
	/// containing the values is represented by this class.
	/// Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobQueryResultRowInfo
	{
		/// <summary>
		/// 	Values
		/// </summary>
		public string[] Values;
		}
}
