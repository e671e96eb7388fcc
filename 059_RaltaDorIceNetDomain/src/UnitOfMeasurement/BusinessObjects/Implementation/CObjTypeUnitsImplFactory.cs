/*
 * Creates the IObjTypeUnits business object on request; the ObjectImpl attribute links this
 * factory to that interface and its type name.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
    [ObjectImpl(Interface = typeof(IObjTypeUnits), ObjTypeName = "IceNet.UnitOfMeasurement.ObjTypeUnits")]
    public class CObjTypeUnitsImplFactory: IObjectImplFactory
    {
        #region IObjectImplFactory Members

        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Repository and base implementation pass unchanged into the new CObjTypeUnitsImpl.
            return new CObjTypeUnitsImpl(pRepository, pBaseImpl);
        }

        #endregion
    }
}
