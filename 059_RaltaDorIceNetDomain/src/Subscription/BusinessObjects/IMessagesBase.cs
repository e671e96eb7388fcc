/*
 * Declares generated accessors of a messages object. Each attribute comes as a property, a TryGet
 * method whose bool reports whether a value is present, and an Is…Assigned flag; SetAttributes and
 * GetAttributes move them all at once.
 */
using System;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    using RaltaDor.IceNet.Core.Model;

public interface IMessagesBase : IObject
{
   DateTime LastWriteDate { get ; set; }
   bool TryGetLastWriteDate(out DateTime value);
   bool IsLastWriteDateAssigned { get ; set; }

   DateTime LastReadDate { get ; set; }
   bool TryGetLastReadDate(out DateTime value);
   bool IsLastReadDateAssigned { get ; set; }

   DateTime LastSendDate { get ; set; }
   bool TryGetLastSendDate(out DateTime value);
   bool IsLastSendDateAssigned { get ; set; }

   bool SendImmediately { get ; set; }
   bool TryGetSendImmediately(out bool value);
   bool IsSendImmediatelyAssigned { get ; set; }

   string Extension { get ; set; }
   bool TryGetExtension(out string value);
   bool IsExtensionAssigned { get ; set; }

   void SetAttributes(MessagesAttributeSet pAttributes);
   MessagesAttributeSet GetAttributes();

   /// <summary>
   /// Reverse side of ISubscriberBase.AllMessages, typed as ISubscriber.
   /// </summary>
   ISubscriber AllMessagesReverse { get ; set; }
}
}
