using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// A structure to hold data for a batch job property.
	/// </summary>
	public class BatchJobPropertyInfo
	{
		/// <summary>
		/// The unique property name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The friendly property name.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// The property value type.
		/// </summary>
		public AttrValueType ValueType { get; set; }

		/// <summary>
		/// The property value.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// True if a value is provided.
		/// </summary>
		public bool IsValueAssigned { get; set; }
	} // class BatchJobPropertyInfo
} // namespace ....
