using RaltaDor.IceNet.Core.Model;
using System;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	/// <summary>
	/// Read/update form of a party. UpdateUser looks the user up by Id and overwrites its fields
	/// from this object.
	/// </summary>
	[Description("Describes a party (user, group or role).")]
	public class UserManagementPartyInfo : UserManagementPartyBaseInfo
	{
		[Description("The party ID.")]
		public string Id { get; set; }

		[Description("The party display text. This information is provided by the service and cannot be updated.")]
		public string DisplayText { get; set; }

		[Description("Specifies whether the party is built-in and cannot be renamed or deleted.")]
		public bool IsBuiltIn { get; set; }

		[Description("Determines if a password is stored in the system (for users only).")]
		public bool HasPassword { get; set; }

		[Description("The user last active date.")]
		public DateTime LastActiveOn { get; set; }

		[Description("The party creator.")]
		public string CreatedBy { get; set; }

		[Description("The party creation date.")]
		public DateTime CreatedOn { get; set; }

		[Description("The person updating the party.")]
		public string ChangedBy { get; set; }

		[Description("The party update date.")]
		public DateTime ChangedOn { get; set; }

		/// <summary>
		/// UpdateUser dereferences this without a null check, so it must be set when updating a
		/// user.
		/// </summary>
		[Description("The user attributes. This information is only relevant/provided if PartyType = User.")]
		public UserManagementUserDataInfo UserData { get; set; }

		/// <summary>
		/// Read only on update: Password or PasswordHash sets the password of a user, any other
		/// type leaves it unchanged. A party info the service reads starts with NoChange, so it can be
		/// sent back as an update.
		/// </summary>
		[Description("The password update information. This information is only relevant if PartyType = User.")]
		public UserManagementPasswordUpdateInfo PasswordInfo { get; set; } = new UserManagementPasswordUpdateInfo();
	}
}
