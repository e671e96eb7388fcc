/*
 * Same as UnitAttrValue, but for a relationship attribute definition.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement {
    public struct UnitRelAttrValue {
        public IRelAttrDef AttrDef;
        public object Value;
        public bool IsValueAssigned;
        public string ApplicationUnit;
    }
}
