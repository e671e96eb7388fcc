namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;

    
    /// <summary>
    /// Factory, capable of constructing object implementation of type
    /// <see cref="CUnitImpl"/>, for object type "IceNet.UnitOfMeasure.Unit".
    /// </summary>
    [ObjectImplAttribute(ObjTypeName="IceNet.UnitOfMeasure.Unit", Interface=typeof(IUnit))]
    public class CUnitImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Constructs Object Implementation for a unit.
        /// </summary>
        /// <param name="pRepository">
        /// Repository (session), to create Object Implementation in context of.
        /// </param>
        /// <param name="pBaseImpl">
        /// IObjectImpl instance to Object Implementation with.
        /// </param>
        /// <returns>
        /// Constructed instance of CUnitImpl.
        /// </returns>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {            
            // A new CUnitImpl is built on every call, bound to the given repository and base
            // implementation; nothing is cached or shared between sessions.
            return new CUnitImpl(pRepository, pBaseImpl);
        }
    }
}
