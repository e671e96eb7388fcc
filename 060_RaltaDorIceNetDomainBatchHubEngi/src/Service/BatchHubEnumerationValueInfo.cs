/*
 * Pairs an enumeration's stored value with the text shown for it, both marked ServiceRequired.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubEnumerationValueInfo
    {
        [ServiceRequired]
        public string Value;

        [ServiceRequired]
        public string DisplayValue;
    }
}
