using System.ComponentModel;

using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents row of batch job table properties.
	/// </summary>
	[Description("Represents row of batch job table properties.")]
	public class BatchJobTablePropertyRowInfo
	{
		/// <summary>
		/// The individual property values (cells) of the row.
		/// </summary>
		[ServiceRequired, Description("The individual property values (cells) of the row.")]
		public BatchJobPropertyInfo[] Values;

	} // class BatchJobTablePropertyRowInfo

} // namespace
