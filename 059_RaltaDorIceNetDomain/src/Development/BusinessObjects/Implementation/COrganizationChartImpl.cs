/*
 * Concrete organization chart class that declares no members of its own and joins
 * COrganizationChartImplBase with the IOrganizationChart interface.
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
    /// Container COrganizationChartImpl
    /// </summary>
    public class COrganizationChartImpl : COrganizationChartImplBase, IOrganizationChart
    {
        #region Constructors
        /// <summary>
        /// Passes the repository and underlying object straight to the base constructor.
        /// </summary>
        public COrganizationChartImpl(
            IRepository pRepository, 
            IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        #endregion
    }
}
