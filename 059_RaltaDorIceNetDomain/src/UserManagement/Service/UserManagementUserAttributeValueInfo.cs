/*
 * Carries one user attribute value in both directions. On reading, the descriptive fields such as
 * DisplayName, ValueType and EnumValues come filled. On writing, Subject and Name select the
 * target, and IsValueAssigned plus the typed field that matches ValueType give the new value. Only
 * one typed field counts for a given attribute.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("A user attribute value.")]
	public class UserManagementUserAttributeValueInfo
	{
		[Description("The attribute subject.")]
		public string Subject { get; set; }

		[Description("The attribute name.")]
		public string Name { get; set; }

		[Description("The attribute display subject.")]
		public string DisplaySubject { get; set; }

		[Description("The attribute display name.")]
		public string DisplayName { get; set; }

		[Description("The attribute description.")]
		public string Description { get; set; }

		[Description("The value type.")]
		public AttrValueType ValueType { get; set; }

		[Description("The possible enum values.")]
		public UserManagementEnumValueInfo[] EnumValues { get; set; }

		[Description("Indicates if the attribute can hold a bulk string.")]
		public bool IsBulk { get; set; }

		/// <summary>
		/// False clears the stored value on write, and the typed fields are then ignored.
		/// </summary>
		[Description("Indicates if a value is assigned. If set to false, the attribute has no value assigned.")]
		public bool IsValueAssigned { get; set; }

		[Description("The serialized value.")]
		public string Value { get; set; }

		/// <summary>
		/// Read for both String and Enum attribute types.
		/// </summary>
		[Description("The string/enum value.")]
		public string StringValue { get; set; }

		[Description("The boolean value.")]
		public bool BoolValue { get; set; }

		[Description("The integer value.")]
		public long IntegerValue { get; set; }

		[Description("The real value.")]
		public double RealValue { get; set; }

		[Description("The date/time value.")]
		public DateTime DateTimeValue { get; set; }
	}
}
