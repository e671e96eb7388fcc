using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// A batch job query result row.
	/// </summary>
	[Description("A batch job query result row.")]
	public class BatchJobQueryResultRowInfo
	{

		/// <summary>
		/// The column values of the query result row.
		/// </summary>
		[ServiceRequired, Description("The column values of the query result row.")]
		public string[] Values;

	} // class BatchJobQueryResultRowInfo

} // namespace
