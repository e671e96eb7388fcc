/*
 * Extends the chart contract for model charts: it displays a package, an object type or a
 * relationship type by name and id, and raises selection and details-request events for object and
 * relationship types.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelChart
{
    #region Usings

    using Common;
    using ChartUtils;
    using WebProxy;

    #endregion Usings

    public interface IModelChartControl : IChartControl
    {
        event ObjectTypeEventHandler ObjectTypeDetailsRequested;
        event RelationshipTypeEventHandler RelationshipTypeDetailsRequested;
        event ObjectTypeEventHandler ObjectTypeSelected;
        event RelationshipTypeEventHandler RelationshipTypeSelected;

        void DisplayPackage(string packageId);

        void DisplayObjectType(string objTypeName, string objTypeOd);

        void DisplayRelType(string relTypeName, string relTypeId);
    }
}
