using System.ComponentModel;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{

	/// <summary>
	/// Represents a batch job property.
	/// </summary>
	[Description("Represents a batch job property.")]
	public class BatchJobPropertyInfo
	{

		/// <summary>
		/// The property name.
		/// </summary>
		[ServiceRequired, Description("The property name.")]
		public string Name;

		/// <summary>
		/// The property display name. This information is provided for presentation purpose only and is not required for property updates.
		/// </summary>
		[ServiceRequired, Description("The property display name. This information is provided for presentation purpose only and is not required for property updates.")]
		public string DisplayName;

		/// <summary>
		/// The property value type.
		/// </summary>
		[ServiceRequired, Description("The property value type.")]
		public AttrValueType ValueType;

		/// <summary>
		/// The property value. Number and date values are serialized according to XML serialization standard.
		/// </summary>
		[Description("The property value. Number and date values are serialized according to XML serialization standard.")]
		public string Value;

		/// <summary>
		/// Indicates whether the property has an actual value assigned or the default value has been retrieved. On update set this parameter to false in order to remove the property value.
		/// </summary>
		[ServiceRequired, Description("Indicates whether the property has an actual value assigned or the default value has been retrieved. On update set this parameter to false in order to remove the property value.")]
		public bool IsValueAssigned;

	} // class BatchJobPropertyInfo

} // namespace
