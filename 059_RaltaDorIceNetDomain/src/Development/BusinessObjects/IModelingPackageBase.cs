using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface IModelingPackageBase : IObject
    {
        /// <summary>
        /// Writes all attributes from one attribute set.
        /// </summary>
        void SetAttributes( ModelingPackageAttributeSet pAttributes );

        /// <summary>
        /// Reads all attributes as one attribute set.
        /// </summary>
        ModelingPackageAttributeSet GetAttributes();

        #region Accessors For Relationship "PackageCharts"
        /// <summary>
        /// Charts of this package, in order; IChartBase.PackageChartsReverse leads back here.
        /// </summary>
        IChart[] PackageCharts { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'PackageCharts'.
        /// </summary>
        IRelationship AddPackageCharts(IChart pItem);
        /// <summary>
        /// Inserts the element at the specified position of the relationship 'PackageCharts'.
        /// </summary>
        IRelationship InsertPackageCharts(int index, IChart pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'PackageCharts'.
        /// </summary>
        int RemovePackageCharts(IChart pItem);
        /// <summary>
        /// Removes all elements from the relationship 'PackageCharts'.
        /// </summary>
        void ClearPackageCharts();
        /// <summary>
        /// Tells whether the given chart belongs to this package.
        /// </summary>
        bool ContainsPackageCharts(IChart pItem);
        #endregion

        #region Accessors For Relationship "DocumentedPackagesReverse"
        /// <summary>
        /// Documentations that document this package; this is the reverse side of
        /// IDocumentationBase.DocumentedPackages.
        /// </summary>
        IDocumentation[] DocumentedPackagesReverse { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'DocumentedPackagesReverse'.
        /// </summary>
        IRelationship AddDocumentedPackagesReverse(IDocumentation pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'DocumentedPackagesReverse'.
        /// </summary>
        int RemoveDocumentedPackagesReverse(IDocumentation pItem);
        /// <summary>
        /// Removes all elements from the relationship 'DocumentedPackagesReverse'.
        /// </summary>
        void ClearDocumentedPackagesReverse();
        /// <summary>
        /// Tells whether the given documentation documents this package.
        /// </summary>
        bool ContainsDocumentedPackagesReverse(IDocumentation pItem);
        #endregion
    }
}
