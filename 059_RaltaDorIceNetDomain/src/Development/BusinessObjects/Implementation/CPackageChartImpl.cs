/*
 * Concrete package chart class that declares nothing itself, combining CPackageChartImplBase with
 * the IPackageChart interface.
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
    /// Container CPackageChartImpl
    /// </summary>
    public class CPackageChartImpl : CPackageChartImplBase, IPackageChart
    {
        #region Constructors
        /// <summary>
        /// Hands the repository and underlying object unchanged to the base constructor.
        /// </summary>
        public CPackageChartImpl(
            IRepository pRepository, 
            IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }
        #endregion
    }
}
