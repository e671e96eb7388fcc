/*
 * Mutable struct pairing an object attribute definition with its value, assigned flag and
 * application unit.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement {
    public struct UnitAttrValue {
        public IAttrDef AttrDef;
        public object Value;
        public bool IsValueAssigned;
        public string ApplicationUnit;
    }
}
