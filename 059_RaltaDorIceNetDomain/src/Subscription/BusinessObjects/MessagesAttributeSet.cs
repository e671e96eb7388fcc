/*
 * Holds one message-settings record as public fields; the three dates, SendImmediately and
 * Extension each sit beside an Is…Assigned bool that marks whether that value was set.
 */
using System;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
	public class MessagesAttributeSet
	{
		public string Id;
		public string Name;
		public string Description;
		public DateTime LastWriteDate;
		public bool IsLastWriteDateAssigned;
		public DateTime LastReadDate;
		public bool IsLastReadDateAssigned;
		public DateTime LastSendDate;
		public bool IsLastSendDateAssigned;
		public bool SendImmediately;
		public bool IsSendImmediatelyAssigned;
		public string Extension;
		public bool IsExtensionAssigned;
	}
}
