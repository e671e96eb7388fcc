namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold a batch job table property row.
	/// </summary>
	public class BatchJobTablePropertyRowInfo
	{
		/// <summary>
		/// The batch job property values.
		/// </summary>
		public BatchJobPropertyInfo[] Values { get; set; }
	} // class BatchJobTablePropertyRowInfo
} // namespace ....
