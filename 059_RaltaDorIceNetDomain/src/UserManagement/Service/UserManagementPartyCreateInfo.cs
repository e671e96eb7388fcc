/*
 * Extends the base party fields with what creating a party needs beyond them. These are an initial
 * password setting, the user attributes and a list of initial membership IDs, and none of them are
 * checked here.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("Information required to create a party.")]
	public class UserManagementPartyCreateInfo : UserManagementPartyBaseInfo
	{
		[Description("The password update information.")]
		public UserManagementPasswordUpdateInfo PasswordInfo { get; set; }

		[Description("The user data.")]
		public UserManagementUserDataInfo UserData { get; set; }

		[Description("The initial membership IDs.")]
		public List<string> MembershipIds { get; set; }
	}
}
