/*
 * Describes a password change: PasswordType picks the case, and the other fields carry either a
 * plain password or a hash with its salt. UserManagementPartyInfo starts with a fresh instance of
 * it.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("Information required to update passwords.")]
	public class UserManagementPasswordUpdateInfo
	{
		[Description("The password type.")]
		public UserManagementPasswordUpdateType PasswordType { get; set; }

		[Description("The user password.")]
		public string Password { get; set; }

		[Description("The password hash.")]
		public string PasswordHash { get; set; }

		[Description("The password salt.")]
		public string PasswordSalt { get; set; }
	}
}
