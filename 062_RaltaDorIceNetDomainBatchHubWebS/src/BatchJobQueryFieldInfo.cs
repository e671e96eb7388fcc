namespace RaltaDor.IceNet.Domain.BatchHub.Web.Service
{
	/// <summary>
	///		Web service encoding : CLIENT, REFUSE
	/// </summary>
	public class BatchJobQueryFieldInfo
	{
		/// <summary>
		/// 	FieldType
		/// </summary>
		public BatchJobQueryFieldType FieldType;
		/// <summary>
		/// 	PropertyName
		/// </summary>
		public string PropertyName;
		/// <summary>
		/// 	SortPriority
		/// </summary>
		public int SortPriority;
		/// <summary>
		/// 	SortOrder
		/// </summary>
		public SortOrder SortOrder;
		}
}
