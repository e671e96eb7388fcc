namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold data for a batch job query request field.
	/// </summary>
	public class BatchJobQueryFieldInfo
	{
		/// <summary>
		/// The type of job property field.
		/// </summary>
		public BatchJobQueryFieldType FieldType
		{
			// Together with PropertyName this picks which value fills the matching position in
			// each result row.
			get;
			set;
		}

		/// <summary>
		/// The property name.
		/// </summary>
		public string PropertyName
		{
			get;
			set;
		}

		/// <summary>
		/// The sort priority.
		/// </summary>
		public int SortPriority
		{
			// Fields with the same SortPriority leave their relative sort order to the service.
			get;
			set;
		}

		/// <summary>
		/// The sort order.
		/// </summary>
		public SortOrder SortOrder
		{
			get;
			set;
		}
	} // class BatchJobQueryFieldInfo
} // namespace ....
