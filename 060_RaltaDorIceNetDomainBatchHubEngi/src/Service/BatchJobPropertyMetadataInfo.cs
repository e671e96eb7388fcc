/*
 * Extends the base property metadata for batch job properties with a value type, a storage type,
 * an optional unit and a set of enumeration values. Unit is the only added field without
 * ServiceRequired.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    public class BatchJobPropertyMetadataInfo : BatchHubPropertyMetadataInfo
    {
        [ServiceRequired]
        [Description("The property value type.")]
        public AttrValueType ValueType;

        [ServiceRequired]
        [Description("The property storage type.")]
        public AttrStorageType StorageType;

        [Description("The unit of the property.")]
        public string Unit;

        [ServiceRequired]
        [Description("Enumeration values (if applicable).")]
        public BatchHubEnumerationValueInfo[] EnumerationValues;
    }
}
