/*
 * A plain holder for an id, name and description, each null until assigned.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects
{
    public class SubscribableAttributeSet
    {
        public string Id = null;
        public string Name = null;
        public string Description = null;
    }
}
