/*
 * Pairs a timezone ID, the kind of value stored in a user's Timezone, with the name shown for it.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("Describes a timezone.")]
	public class UserManagementTimezoneInfo
	{
		[Description("The timezone ID.")]
		public string Id { get; set; }

		[Description("The timezone display name.")]
		public string DisplayName { get; set; }
	}
}
