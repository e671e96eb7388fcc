using System;
using System.Linq;
using RaltaDor.IceNet.Domain.Subscription.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Subscription
{
    /// <summary>
    /// Notification whose title and content are kept as resource keys plus arguments, so the text
    /// can be localized later for each reader.
    /// </summary>
    public class LocalizableNotification
    {
        public LocalizableMessage Title;
        public LocalizableMessage Content;

        public DateTime CreatedOn;
        public string CreatedBy;

        public string SubscribedObjId;
        public Notification.NotifyItem RelatedItem;

        public LocalizableNotification(
            DateTime createdOn, 
            string createdBy, 
            string subscribedObjId, 
            Notification.NotifyItem relatedItem, 
            LocalizableMessage title, 
            LocalizableMessage content)
        {
            this.CreatedOn = createdOn;
            this.CreatedBy = createdBy;
            this.SubscribedObjId = subscribedObjId;
            this.RelatedItem = relatedItem;

            this.Title = title;
            this.Content = content;
        }

        /// <summary>
        /// A wrapper class for message arguments which should be used in localization. Argument can be treated as key (e. g. "obj_loc_obj_added") or
        /// as message (e. g. "cruiser"). 
        /// </summary>
        public struct LocalizableArgument
        {
            public string Argument;
            public bool IsResourceKey;
            /// <summary>
            /// IsResourceKey true means Argument is looked up as a resource key; false means it is
            /// used as literal text.
            /// </summary>
            public LocalizableArgument(string argument, bool isResourceKey)
            {
                this.Argument = argument;
                this.IsResourceKey = isResourceKey;
            }
            /// <summary>
            /// The one-argument form treats the argument as a resource key.
            /// </summary>
            public static LocalizableArgument Create(string argument)
            {
                return new LocalizableArgument(argument, true);
            }
            public static LocalizableArgument Create(string argument, bool isResourceKey)
            {
                return new LocalizableArgument(argument, isResourceKey);
            }
        }
        /// <summary>
        /// A class for a storing combination of resource key and message arguments. In addition, the message may be extended on the basis of the type of user.
        /// </summary>
        public struct LocalizableMessage
        {
            public string ResourceKey;
            public LocalizableArgument[] Arguments;
           
            /// <summary>
            /// An empty argument array, not null, so consumers can enumerate Arguments without a
            /// null check.
            /// </summary>
            public LocalizableMessage(string resourceKey)
            {
                this.ResourceKey = resourceKey;
                this.Arguments = new LocalizableArgument[]{};
            }
            /// <summary>
            /// Plain string arguments are always wrapped as literal text, never as resource keys.
            /// </summary>
            public LocalizableMessage(string resourceKey, params string[] arguments)
            {
                this.ResourceKey = resourceKey;
                this.Arguments = arguments.Select(s => LocalizableArgument.Create(s, false)).ToArray();
            }
            /// <summary>
            /// The array is stored as given, so a null passed here leaves Arguments null.
            /// </summary>
            public LocalizableMessage(string resourceKey, params LocalizableArgument[] arguments)
            {
                this.ResourceKey = resourceKey;
                this.Arguments = arguments;
            }
        }
    }
}
