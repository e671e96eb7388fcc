/*
 * Holds the user-only fields of a party. UpdateUser copies all of them except LastLogonAttempt and
 * FailedLogonAttempts onto the stored user. UserManagementPartyInfo fills it only when PartyType
 * is User.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("Provides the specific properties of a user.")]
	public class UserManagementUserDataInfo
	{
		[Description("The first name.")]
		public string FirstName { get; set; }

		[Description("The last name.")]
		public string LastName { get; set; }

		[Description("The email address.")]
		public string EmailAddress { get; set; }

		[Description("The phone number.")]
		public string PhoneNumber { get; set; }

		[Description("The mobile phone number.")]
		public string MobilePhoneNumber { get; set; }

		[Description("The department name.")]
		public string Department { get; set; }

		[Description("The company name.")]
		public string Company { get; set; }

		[Description("An optional point of time when the user should be deactivated. The [IsActiveUntilAssigned] property indicates whether the DateTime value is assigned.")]
		public DateTime ActiveUntil { get; set; }

		/// <summary>
		/// ActiveUntil is a non-nullable DateTime, so this flag is the only way to tell that no
		/// date is set.
		/// </summary>
		[Description("Indicates whether the [ActiveUntil] attribute is assigned.")]
		public bool IsActiveUntilAssigned { get; set; }

		[Description("The last failed logon attempt.")]
		public DateTime LastLogonAttempt { get; set; }

		[Description("The number of subsequent failed logon attempts.")]
		public long FailedLogonAttempts { get; set; }

		/// <summary>
		/// Holds the same kind of ID as UserManagementTimezoneInfo.Id.
		/// </summary>
		[Description("The user timezone (Timezone ID).")]
		public string Timezone { get; set; }

		[Description("The preferred language in two-letter ISO 639-1 format (e.g. 'en', 'de', 'pl').")]
		public string Language { get; set; }
	}
}
