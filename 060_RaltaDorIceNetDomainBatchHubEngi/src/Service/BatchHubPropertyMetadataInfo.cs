/*
 * Describes a property by name, display name and description, all ServiceRequired; only the
 * description is marked to allow empty strings.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchHubPropertyMetadataInfo
    {
        [ServiceRequired]
        public string PropertyName;

        [ServiceRequired]
        public string PropertyDisplayName;

        [ServiceRequired(AllowEmptyStrings = true)]
        public string PropertyDescription;
    }
}
