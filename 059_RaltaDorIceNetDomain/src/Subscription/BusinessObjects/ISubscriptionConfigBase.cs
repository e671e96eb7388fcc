/*
 * Declares generated accessors of the subscription configuration: where messages are kept, mail
 * server connection and credentials, sender defaults, mailing interval, and page and stylesheet
 * settings. Each attribute has a property, a bool TryGet method and an Is…Assigned flag;
 * SetAttributes and GetAttributes move them all as a SubscriptionConfigAttributeSet.
 */
namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

public interface ISubscriptionConfigBase : IObject
{
   string MessagesVault { get ; set; }
   bool TryGetMessagesVault(out string value);
   bool IsMessagesVaultAssigned { get ; set; }

   string EmailTitle { get ; set; }
   bool TryGetEmailTitle(out string value);
   bool IsEmailTitleAssigned { get ; set; }

   string ServerName { get ; set; }
   bool TryGetServerName(out string value);
   bool IsServerNameAssigned { get ; set; }

   /// <summary>
   /// PortNumber and MailInterval are long; use the TryGet form to tell an unassigned value from a
   /// stored zero.
   /// </summary>
   long PortNumber { get ; set; }
   bool TryGetPortNumber(out long value);
   bool IsPortNumberAssigned { get ; set; }

   string ServerUser { get ; set; }
   bool TryGetServerUser(out string value);
   bool IsServerUserAssigned { get ; set; }

   string ServerPassword { get ; set; }
   bool TryGetServerPassword(out string value);
   bool IsServerPasswordAssigned { get ; set; }

   /// <summary>
   /// SendMailAllowed, ServerEnableSsl and OverwriteUserAddress are bool, and TryGet reports
   /// separately whether each was set, so an unset flag can be told from false.
   /// </summary>
   bool SendMailAllowed { get ; set; }
   bool TryGetSendMailAllowed(out bool value);
   bool IsSendMailAllowedAssigned { get ; set; }

   bool ServerEnableSsl { get ; set; }
   bool TryGetServerEnableSsl(out bool value);
   bool IsServerEnableSslAssigned { get ; set; }

   string DefaultFrom { get ; set; }
   bool TryGetDefaultFrom(out string value);
   bool IsDefaultFromAssigned { get ; set; }

   bool OverwriteUserAddress { get ; set; }
   bool TryGetOverwriteUserAddress(out bool value);
   bool IsOverwriteUserAddressAssigned { get ; set; }

   long MailInterval { get ; set; }
   bool TryGetMailInterval(out long value);
   bool IsMailIntervalAssigned { get ; set; }

   string RedirectPage { get ; set; }
   bool TryGetRedirectPage(out string value);
   bool IsRedirectPageAssigned { get ; set; }

   string StyleXsl { get ; set; }
   bool TryGetStyleXsl(out string value);
   bool IsStyleXslAssigned { get ; set; }

   void SetAttributes(SubscriptionConfigAttributeSet pAttributes);
   SubscriptionConfigAttributeSet GetAttributes();
}
}
