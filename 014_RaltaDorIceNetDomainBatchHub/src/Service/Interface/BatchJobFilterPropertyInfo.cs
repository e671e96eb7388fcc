namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold data for a batch job query filter property.
	/// </summary>
	public class BatchJobFilterPropertyInfo
	{
		/// <summary>
		/// The name of the property to filter.
		/// </summary>
		public string PropertyName { get; set; }

		/// <summary>
		/// How the property will be used to filter the records.
		/// </summary>
		public BatchJobFilterConstraintType ConstraintType { get; set; }

		/// <summary>
		/// The property value.
		/// </summary>
		public string PropertyValue { get; set; }

		/// <summary>
		/// The upper property value.
		/// </summary>
		public string PropertyValueUpper { get; set; }
	} // class BatchJobFilterPropertyInfo
} // namespace ....
