/*
 * Supplies one factory per unit-of-measurement object type. Each class carries an ObjectImpl
 * attribute that pairs a type name string with an interface. Its CreateObject wraps the given
 * repository and base implementation in the matching concrete object.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
    [ObjectImpl(ObjTypeName = "IceNet.UnitOfMeasurement.Unit", Interface = typeof(IUnit))]
    public class CUnitImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Passes both arguments straight to the CUnitImpl constructor, so every call returns a
        /// fresh instance.
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CUnitImpl(pRepository, pBaseImpl);
        }
    }

    /// <summary>
    /// Follows the same pattern as the unit factory, keyed to the relation type name instead.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.UnitOfMeasurement.RelTypeUnits", Interface = typeof(IRelTypeUnits))]
    public class CRelTypeUnitsImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CRelTypeUnitsImpl(pRepository, pBaseImpl);
        }
    }

    [ObjectImpl(ObjTypeName = "IceNet.UnitOfMeasurement.RelAttrUnit", Interface = typeof(IRelAttrUnit))]
    public class CRelAttrUnitImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CRelAttrUnitImpl(pRepository, pBaseImpl);
        }
    }
}
