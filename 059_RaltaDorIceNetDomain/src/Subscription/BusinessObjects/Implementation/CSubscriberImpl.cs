using System;
using System.Globalization;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	/// <summary>
	/// Subscriber (a user object): notifications go to its messages object
	/// ("IceNet.Subscription.AllMessages"), which the mailer sends on from there.
	/// </summary>
	public class CSubscriberImpl : CSubscriberImplBase, ISubscriber
	{
		public CSubscriberImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}

		/// <summary>
		/// The messages of the subscriber go with it.
		/// </summary>
		public override void BeforeDestroy()
		{
			IMessages pMessages = AllMessages;
			if (pMessages != null && pMessages.IsValid)
			{
				pMessages.Destroy();
			}
		}

		/// <summary>
		/// Changes made by the subscriber himself are kept only with NotifyOwnChanges. The messages
		/// object is made on the first notification, in the subscriber's folder.
		/// </summary>
		public void Notify(Notification pNotification)
		{
			if (!NotifyOwnChanges && string.Equals(pNotification.CreatedBy, Name, StringComparison.OrdinalIgnoreCase))
				return;

			IMessages pMessages = AllMessages;
			if (pMessages == null)
			{
				pMessages = Repository.GetObjTypeByName("IceNet.Subscription.Messages").Create<IMessages>(Folder, Name, "");
				AllMessages = pMessages;
			}
			pMessages.AddNotificationMessage(pNotification);
		}

		/// <summary>
		/// Title and content are put into the subscriber's language (resource set "Subscription")
		/// and then stored like a plain notification.
		/// </summary>
		public void Notify(LocalizableNotification pNotification)
		{
			CultureInfo culture = UserManagementUtils.GetUserCulture((IDatabaseRepository)Repository, Name);
			Notification pLocalized = new Notification()
			{
				CreatedOn = pNotification.CreatedOn,
				CreatedBy = pNotification.CreatedBy,
				SubscribedObjId = pNotification.SubscribedObjId,
				RelatedItem = pNotification.RelatedItem,
				Title = Localize(pNotification.Title, culture),
				Content = Localize(pNotification.Content, culture),
			};
			Notify(pLocalized);
		}

		private static string Localize(LocalizableNotification.LocalizableMessage message, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(message.ResourceKey))
				return "";
			string resourceText = TextUtils.GetResourceText("Subscription", message.ResourceKey, culture);
			if (message.Arguments == null || message.Arguments.Length == 0)
				return resourceText;
			// Arguments that are resource keys are put into the language too; the others are text.
			object[] arguments = message.Arguments
				.Select(argument => (object)(argument.IsResourceKey ? TextUtils.GetResourceText("Subscription", argument.Argument, culture) : (argument.Argument ?? "")))
				.ToArray();
			return string.Format(culture, resourceText, arguments);
		}
	}
}
