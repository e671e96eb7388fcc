/*
 * Holds one subscriber record as public fields: identity, notification and mail preferences, name
 * and address, and logon and password history. Apart from Id, Name and Description, each value
 * sits beside an Is…Assigned bool that marks whether it was set.
 */
using System;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
	public class SubscriberAttributeSet
	{
		public string Id;
		public string Name;
		public string Description;
		public bool NotifyOwnChanges;
		public bool IsNotifyOwnChangesAssigned;
		public string SendEmailFrequency;
		public bool IsSendEmailFrequencyAssigned;
		public string EmailSignature;
		public bool IsEmailSignatureAssigned;
		public string Language;
		public bool IsLanguageAssigned;
		public string FirstName;
		public bool IsFirstNameAssigned;
		public string LastName;
		public bool IsLastNameAssigned;
		public string EmailAddress;
		public bool IsEmailAddressAssigned;
		public long FailedLogonAttempts;
		public bool IsFailedLogonAttemptsAssigned;
		public DateTime LastLogonAttempt;
		public bool IsLastLogonAttemptAssigned;
		public DateTime LastPasswordUpdate;
		public bool IsLastPasswordUpdateAssigned;
		public string PasswordHistory;
		public bool IsPasswordHistoryAssigned;
	}
}
