/*
 * Holds the fields shared by the create and describe forms of a party, since
 * UserManagementPartyCreateInfo and UserManagementPartyInfo both extend it. UpdateUser copies
 * Name, Description, ExternalId and IsInactive from it onto the stored user as sent.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("Provides the basic properties of a party (user, group or role).")]
	public class UserManagementPartyBaseInfo
	{
		[Description("The name of the party.")]
		public string Name { get; set; }

		[Description("The description of the party.")]
		public string Description { get; set; }

		[Description("The type of the party.")]
		public UserManagementPartyType PartyType { get; set; }

		[Description("The external ID of this party.")]
		public string ExternalId { get; set; }

		[Description("Marks the user as inactive.")]
		public bool IsInactive { get; set; }
	}
}
