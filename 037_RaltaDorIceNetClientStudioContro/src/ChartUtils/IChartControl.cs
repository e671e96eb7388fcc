/*
 * Common contract of the chart controls: loading a chart by object id, saving, layout, zoom, grid
 * and image display, copying, export and printing, plus events for content changes and menu
 * requests. Most operations report success as a bool.
 */
#region Usings

using System;
using RaltaDor.IceNet.Client.Studio.UI.Menus;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public interface IChartControl : UI.IControl
    {
        event EventHandler ContentChanged;
        event MenuRequestEventHandler MenuRequested;

        bool LoadChart(string objectId);

        bool Save();

        bool SaveAs();

        bool IsSaved { get; }

        /// <summary>
        /// Callers that omit the argument get preview set to false.
        /// </summary>
        bool Synchronize(bool preview = false);

        bool ShowGrid { get; set; }

        bool ShowImages { get; set; }

        bool Layout(ChartLayoutMode mode);

        bool ZoomIn();

        bool ZoomOut();

        bool CopyMeta();

        bool Export();

        bool Print();

        bool PrintPreview();

        bool PrintSetup();
    }
}
