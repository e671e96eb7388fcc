using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in ISubscriptionConfigBase.
    /// </summary>
    public interface ISubscriptionConfig : ISubscriptionConfigBase, IObject
    {
    }
}
