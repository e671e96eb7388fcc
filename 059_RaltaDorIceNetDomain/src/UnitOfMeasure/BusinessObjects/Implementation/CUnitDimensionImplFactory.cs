/*
 * Creates the implementation object for the object type named in its attribute, and the ObjectImpl
 * attribute ties this factory to that type name and to the IUnitDimension interface.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.CoreImpl.Model;
    using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Queries;
    using RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects;

    [ObjectImpl(ObjTypeName="IceNet.UnitOfMeasure.UnitDimension", Interface = typeof(IUnitDimension))]
    public class CUnitDimensionImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // The repository and the base implementation are handed straight to the new
            // CUnitDimensionImpl.
            return new CUnitDimensionImpl(pRepository, pBaseImpl);
        }
    }
}
