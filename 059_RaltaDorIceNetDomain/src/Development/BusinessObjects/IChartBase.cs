using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface IChartBase : IObject
    {
        #region Accessors For Attribute "PackageName"
        /// <summary>
        /// Name of the package this chart belongs to.
        /// </summary>
        string PackageName { get; set; }

        /// <summary>
        /// Returns false when PackageName is not assigned.
        /// </summary>
        bool TryGetPackageName( out string value );
        bool IsPackageNameAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "Extension"
        /// <summary>
        /// Value of the attribute "Extension".
        /// </summary>
        string Extension { get; set; }

        /// <summary>
        /// Returns false when Extension is not assigned.
        /// </summary>
        bool TryGetExtension( out string value );
        bool IsExtensionAssigned { get; set; }
        #endregion

        /// <summary>
        /// Writes all attributes from one attribute set.
        /// </summary>
        void SetAttributes( ChartAttributeSet pAttributes );

        /// <summary>
        /// Reads all attributes as one attribute set.
        /// </summary>
        ChartAttributeSet GetAttributes();

        #region Accessors For Relationship "OverviewChartsReverse"
        /// <summary>
        /// Documentations that list this chart among their overview charts; this is the reverse
        /// side of IDocumentationBase.OverviewCharts.
        /// </summary>
        IDocumentation[] OverviewChartsReverse { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'OverviewChartsReverse'.
        /// </summary>
        IRelationship AddOverviewChartsReverse(IDocumentation pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'OverviewChartsReverse'.
        /// </summary>
        int RemoveOverviewChartsReverse(IDocumentation pItem);
        /// <summary>
        /// Removes all elements from the relationship 'OverviewChartsReverse'.
        /// </summary>
        void ClearOverviewChartsReverse();
        /// <summary>
        /// Tells whether the given documentation lists this chart among its overview charts.
        /// </summary>
        bool ContainsOverviewChartsReverse(IDocumentation pItem);
        #endregion

        #region Accessors For Relationship "PackageChartsReverse"
        /// <summary>
        /// Modeling packages that hold this chart; this is the reverse side of
        /// IModelingPackageBase.PackageCharts.
        /// </summary>
        IModelingPackage[] PackageChartsReverse { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'PackageChartsReverse'.
        /// </summary>
        IRelationship AddPackageChartsReverse(IModelingPackage pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'PackageChartsReverse'.
        /// </summary>
        int RemovePackageChartsReverse(IModelingPackage pItem);
        /// <summary>
        /// Removes all elements from the relationship 'PackageChartsReverse'.
        /// </summary>
        void ClearPackageChartsReverse();
        /// <summary>
        /// Tells whether the given package holds this chart.
        /// </summary>
        bool ContainsPackageChartsReverse(IModelingPackage pItem);
        #endregion
    }
}
