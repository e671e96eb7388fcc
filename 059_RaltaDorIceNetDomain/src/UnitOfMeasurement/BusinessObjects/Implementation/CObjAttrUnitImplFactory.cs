/*
 * Builds the IObjTypeUnits... no wait, this one: Creates the IObjAttrUnit business object on
 * request; the ObjectImpl attribute links this factory to that interface and its type name.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
    [ObjectImpl(Interface = typeof(IObjAttrUnit), ObjTypeName = "IceNet.UnitOfMeasurement.ObjAttrUnit")]
    public class CObjAttrUnitImplFactory: IObjectImplFactory
    {
        #region IObjectImplFactory Members

        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // Repository and base implementation pass unchanged into the new CObjAttrUnitImpl.
            return new CObjAttrUnitImpl(pRepository, pBaseImpl);
        }

        #endregion
    }
}
