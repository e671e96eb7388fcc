/*
 * Holds the subscription configuration as public fields: the messages vault, the mail server
 * connection, the sender and title, the send switch, the interval, the redirect page and the style
 * sheet. Apart from Id, Name and Description, each value has an Is…Assigned flag beside it.
 */
namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
	public class SubscriptionConfigAttributeSet
	{
		public string Id;
		public string Name;
		public string Description;
		public string MessagesVault;
		public bool IsMessagesVaultAssigned;
		public string EmailTitle;
		public bool IsEmailTitleAssigned;
		public string ServerName;
		public bool IsServerNameAssigned;
		/// <summary>
		/// PortNumber and MailInterval are long here, and SubscriptionConfig.Load casts the
		/// matching ISubscriptionConfig values to int.
		/// </summary>
		public long PortNumber;
		public bool IsPortNumberAssigned;
		public string ServerUser;
		public bool IsServerUserAssigned;
		public string ServerPassword;
		public bool IsServerPasswordAssigned;
		public bool SendMailAllowed;
		public bool IsSendMailAllowedAssigned;
		public bool ServerEnableSsl;
		public bool IsServerEnableSslAssigned;
		public string DefaultFrom;
		public bool IsDefaultFromAssigned;
		public bool OverwriteUserAddress;
		public bool IsOverwriteUserAddressAssigned;
		public long MailInterval;
		public bool IsMailIntervalAssigned;
		public string RedirectPage;
		public bool IsRedirectPageAssigned;
		public string StyleXsl;
		public bool IsStyleXslAssigned;
	}
}
