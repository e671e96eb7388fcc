/*
 * Extends the chart contract for data charts: it shows one object by id or a set of ObjectInfo
 * records, reads back the shown objects, and raises object and relationship selection events and a
 * preview-mode event.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.DataChart
{
    #region Usings

    using System;
    using Common;
    using ChartUtils;
    using WebProxy;

    #endregion Usings

    public interface IDataChartControl : IChartControl
    {
        event ObjectEventHandler ObjectSelected;
        event RelationshipEventHandler RelationshipSelected;
        event EventHandler PreviewModeEnabled;

        void ShowObject(string objectId);

        bool ShowObjects(ObjectInfo[] aObjInfo);

        ObjectInfo[] GetObjects();
    }
}
