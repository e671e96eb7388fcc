/*
 * Declares generated accessors of a subscriber: notification and e-mail preferences, name and
 * address, and logon and password bookkeeping. Each attribute has a property, a bool TryGet method
 * and an Is…Assigned flag, and SetAttributes and GetAttributes move them all as a
 * SubscriberAttributeSet.
 */
using System;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
     using RaltaDor.IceNet.Core.Model;

public interface ISubscriberBase : IObject
{
   bool NotifyOwnChanges { get ; set; }
   bool TryGetNotifyOwnChanges(out bool value);
   bool IsNotifyOwnChangesAssigned { get ; set; }

   /// <summary>
   /// The frequency is held as a string here, not as a MailProfile value.
   /// </summary>
   string SendEmailFrequency { get ; set; }
   bool TryGetSendEmailFrequency(out string value);
   bool IsSendEmailFrequencyAssigned { get ; set; }

   string EmailSignature { get ; set; }
   bool TryGetEmailSignature(out string value);
   bool IsEmailSignatureAssigned { get ; set; }

   string Language { get ; set; }
   bool TryGetLanguage(out string value);
   bool IsLanguageAssigned { get ; set; }

   string FirstName { get ; set; }
   bool TryGetFirstName(out string value);
   bool IsFirstNameAssigned { get ; set; }

   string LastName { get ; set; }
   bool TryGetLastName(out string value);
   bool IsLastNameAssigned { get ; set; }

   string EmailAddress { get ; set; }
   bool TryGetEmailAddress(out string value);
   bool IsEmailAddressAssigned { get ; set; }

   long FailedLogonAttempts { get ; set; }
   bool TryGetFailedLogonAttempts(out long value);
   bool IsFailedLogonAttemptsAssigned { get ; set; }

   DateTime LastLogonAttempt { get ; set; }
   bool TryGetLastLogonAttempt(out DateTime value);
   bool IsLastLogonAttemptAssigned { get ; set; }

   DateTime LastPasswordUpdate { get ; set; }
   bool TryGetLastPasswordUpdate(out DateTime value);
   bool IsLastPasswordUpdateAssigned { get ; set; }

   string PasswordHistory { get ; set; }
   bool TryGetPasswordHistory(out string value);
   bool IsPasswordHistoryAssigned { get ; set; }

   void SetAttributes(SubscriberAttributeSet pAttributes);
   SubscriberAttributeSet GetAttributes();

   /// <summary>
   /// Single IMessages object, whose AllMessagesReverse points back to an ISubscriber.
   /// </summary>
   IMessages AllMessages { get ; set; }

   /// <summary>
   /// Many-valued link to any IObject: Subscription returns the current targets as an array,
   /// AddSubscription returns the created IRelationship, RemoveSubscription returns an int, and
   /// ContainsSubscription tests one item.
   /// </summary>
   IObject[] Subscription { get ; }
   IRelationship AddSubscription(IObject pItem);
   int RemoveSubscription(IObject pItem);
   void ClearSubscription();
   bool ContainsSubscription(IObject pItem);
}
}
