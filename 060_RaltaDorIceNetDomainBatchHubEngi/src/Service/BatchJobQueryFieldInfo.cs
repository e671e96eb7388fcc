using System.ComponentModel;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// A batch job query field.
	/// </summary>
	[Description("A batch job query field.")]
	public class BatchJobQueryFieldInfo
	{

		/// <summary>
		/// The field type.
		/// </summary>
		[ServiceRequired, Description("The field type.")]
		public BatchJobQueryFieldType FieldType;

		/// <summary>
		/// The property name. To be specified if FieldType = Property.
		/// </summary>
		[Description("The property name. To be specified if FieldType = Property.")]
		public string PropertyName;

		/// <summary>
		/// The sort priority for this field. Lower value means higher priority. Negative value or zero: do not sort.
		/// </summary>
		[Description("The sort priority for this field. Lower value means higher priority. Negative value or zero: do not sort.")]
		public int SortPriority;

		/// <summary>
		/// The sort direction. Only relvant if SortPriority is greater zero.
		/// </summary>
		[Description("The sort direction. Only relvant if SortPriority is greater zero.")]
		public SortOrder SortOrder;

	} // class

} // namespace
