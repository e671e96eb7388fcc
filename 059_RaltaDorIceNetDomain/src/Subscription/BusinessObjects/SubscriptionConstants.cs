/*
 * Holds the fixed type and package name strings of the subscription model. Each type name is the
 * package name, a dot and the type, e.g. "IceNet.Subscription" plus ".Subscribable".
 */
namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    public static partial class SubscriptionConstants
    {
        public static partial class ObjType
        {
            public const string Subscribable = "IceNet.Subscription.Subscribable";
        }

        public static partial class Package
        {
            public const string Core = "Core";
            public const string Subscription = "IceNet.Subscription";
            public const string UserManagement = "IceNet.UserManagement";
        }

        public static partial class RelType
        {
            public const string Subscription = "IceNet.Subscription.Subscription";
        }
    }
}
