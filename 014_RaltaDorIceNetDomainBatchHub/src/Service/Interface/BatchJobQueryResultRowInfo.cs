namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold a batch job query result row.
	/// </summary>
	public class BatchJobQueryResultRowInfo
	{
		/// <summary>
		/// An array of values corresponding to the fields requested within the query.
		/// </summary>
		public string[] Values
		{
			// One string per requested field, in the same order as the query fields; non-string
			// values arrive as text.
			get;
			set;
		}
	} // class BatchJobQueryResultRowInfo
} // namespace ....
