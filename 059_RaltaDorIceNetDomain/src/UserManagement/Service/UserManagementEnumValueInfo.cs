/*
 * Pairs an enum choice's stored value with the text shown for it; arrays of it fill the EnumValues
 * of a user attribute value info.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("An enum value.")]
	public class UserManagementEnumValueInfo
	{
		[Description("The value.")]
		public string Value { get; set; }

		[Description("The value to be displayed.")]
		public string DisplayValue { get; set; }
	}
}
