/*
 * Concrete modeling package class that adds no members of its own and pairs
 * CModelingPackageImplBase with the IModelingPackage interface.
 */
#region Using directives

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

#endregion

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    /// <summary>
    /// Container CModelingPackageImpl
    /// </summary>
    public class CModelingPackageImpl : CModelingPackageImplBase, IModelingPackage
    {
        #region Constructors
        /// <summary>
        /// Forwards the repository and underlying object unchanged to the base constructor.
        /// </summary>
        public CModelingPackageImpl(
            IRepository pRepository, 
            IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        #endregion
    }
}
