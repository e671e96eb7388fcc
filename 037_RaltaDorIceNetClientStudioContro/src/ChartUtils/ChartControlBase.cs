/*
 * Shared base for chart-editing controls, acting on a chart passed in by the caller. It wraps
 * printing, page setup and image export so failures come back as false, runs one of four automatic
 * layouts, and adjusts zoom. It builds context-menu items that pass one handler to several items
 * and tell them apart by Tag. It also works out chart geometry: the bounding box of chosen nodes,
 * an alignment point on that box, and where to place a group of new items next to an existing one
 * and then step from item to item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.ChartLib;
using RaltaDor.IceNet.Client.ChartLib.ChartPrinting;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public class ChartControlBase : BaseControl
    {
        /// <summary>
        /// Static, so one printer and its page settings are shared by every instance of this class
        /// and its subclasses.
        /// </summary>
        private static ChartPrinter m_pPrinter;
        protected internal ChartControlBase()
        : base()
        {
        }

        protected internal ChartControlBase(IDataService pService, IMainForm pMainForm, string id, string title)
        : base(pService, pMainForm, id, title)
        {
        }

        protected internal ChartPrinter Printer
        {
            // Created on first access and reused after that.
            get
            {
                if (m_pPrinter == null)
                {
                    m_pPrinter = new ChartPrinter();
                }
                return m_pPrinter;
            }
        }

        /// <summary>
        /// Any exception from the printer is swallowed and reported only as false; Print and
        /// PrintSetup follow the same pattern.
        /// </summary>
        protected internal bool PrintPreview(Lassalle.Flow.AddFlow pChart)
        {
            try
            {
                Printer.Preview(pChart);
                return true;
            }
            catch
            { }
            return false;
        }

        protected internal bool Print(Lassalle.Flow.AddFlow pChart)
        {
            try
            {
                Printer.Print(pChart);
                return true;
            }
            catch
            { }
            return false;
        }

        public bool PrintSetup()
        {
            try
            {
                Printer.PageSetup();
                return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Returns true when the user cancels as well as after a successful save; false only when
        /// an exception was caught.
        /// </summary>
        protected internal bool Export(Lassalle.Flow.AddFlow pChart)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "Enhanced Meta File (*.emf)|*.emf|Portable Network Graphics (*.png)|*.png";
                // FilterIndex is 1-based, so 2 preselects the PNG entry.
                dialog.FilterIndex = 2;
                dialog.FileName = this.Title;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The chart is taken as an in-memory metafile first; both output formats are
                    // produced from it.
                    Metafile pMetaFile = pChart.ExportMetafile(false, false, false);

                    ImageFormat format = null;
                    switch (dialog.FilterIndex)
                    {
                        case 1:
                            {
                                format = ImageFormat.Emf;
                                break;
                            }
                        case 2:
                            {
                                format = ImageFormat.Png;
                                break;
                            }
                    }

                    if (format != null)
                    {
                        string fileName = dialog.FileName;
                        // PNG is rasterized by MetafileUtils; the other branch writes a new EMF
                        // file.
                        if (format != ImageFormat.Emf)
                        {
                            MetafileUtils.SaveAsPng(fileName, pMetaFile);
                        }
                        else
                        {
                            // A device context from this control is needed only as the reference
                            // device for creating the file-backed metafile, so it is released
                            // right after construction.
                            Graphics g = this.CreateGraphics();
                            IntPtr hdc = g.GetHdc();

                            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                            // The frame matches the source metafile's size in pixels, and the
                            // control's Title is stored as the metafile description.
                            Metafile pMetaFileExp = new Metafile(fs, hdc, new Rectangle(0, 0, pMetaFile.Size.Width, pMetaFile.Size.Height), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly, this.Title);

                            g.ReleaseHdc(hdc);
                            g.Dispose();
                            // Drawing the in-memory metafile into the file-backed one records its
                            // content; disposing the Graphics ends recording before the stream is
                            // closed.
                            g = Graphics.FromImage(pMetaFileExp);
                            g.DrawImage(pMetaFile, 0, 0);
                            g.Dispose();
                            g = null;
                            fs.Close();
                        }
                    }
                }

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Both helpers pass this control to GUIExceptionHelper along with the message.
        /// </summary>
        protected internal void ManageException(string localMessage, Exception ex)
        {
            GUIExceptionHelper.ManageException(this, localMessage, ex);
        }

        protected internal void ManageError(String localMessage, String errorMessage)
        {
            GUIExceptionHelper.ManageError(this, localMessage, errorMessage);
        }

        /// <summary>
        /// Both items share one handler; the ItemZOrder value in Tag tells the handler which
        /// direction was chosen.
        /// </summary>
        protected internal ToolStripMenuItem[] CreateOrderCommands(EventHandler pMenuOrderHandler)
        {
            ToolStripMenuItem[] items = new ToolStripMenuItem[2];
            items[0] = new ToolStripMenuItem(L10n("ContextMenu.OrderForeGround"));
            items[0].ImageIndex = CImageHelper.GetIndex("Chart-OrderToFront");
            items[0].Click += pMenuOrderHandler;
            items[0].Tag = ItemZOrder.Front;

            items[1] = new ToolStripMenuItem(L10n("ContextMenu.OrderBackGround"));
            items[1].ImageIndex = CImageHelper.GetIndex("Chart-OrderToBack");
            items[1].Click += pMenuOrderHandler;
            items[1].Tag = ItemZOrder.Back;
            return items;
        }

        /// <summary>
        /// Seven entries: three horizontal alignments, a separator at index 3, then three vertical
        /// alignments. The handler reads the string Tag to pick the alignment.
        /// </summary>
        protected internal ToolStripItem[] CreateAlignCommands(EventHandler pMenuAlignHandler)
        {
            ToolStripItem[] items = new ToolStripItem[7];
            items[0] = new ToolStripMenuItem(L10n("ContextMenu.AlignLeft"));
            items[0].ImageIndex = CImageHelper.GetIndex("Chart-Align-Left");
            items[0].Click += pMenuAlignHandler;
            items[0].Tag = "Left";

            items[1] = new ToolStripMenuItem(L10n("ContextMenu.AlignCenter"));
            items[1].ImageIndex = CImageHelper.GetIndex("Chart-Align-Center");
            items[1].Click += pMenuAlignHandler;
            items[1].Tag = "Center";

            items[2] = new ToolStripMenuItem(L10n("ContextMenu.AlignRight"));
            items[2].ImageIndex = CImageHelper.GetIndex("Chart-Align-Right");
            items[2].Click += pMenuAlignHandler;
            items[2].Tag = "Right";

            items[3] = new ToolStripSeparator();

            items[4] = new ToolStripMenuItem(L10n("ContextMenu.AlignTop"));
            items[4].ImageIndex = CImageHelper.GetIndex("Chart-Align-Top");
            items[4].Click += pMenuAlignHandler;
            items[4].Tag = "Top";

            items[5] = new ToolStripMenuItem(L10n("ContextMenu.AlignMiddle"));
            items[5].ImageIndex = CImageHelper.GetIndex("Chart-Align-Middle");
            items[5].Click += pMenuAlignHandler;
            items[5].Tag = "Middle";

            items[6] = new ToolStripMenuItem(L10n("ContextMenu.AlignBottom"));
            items[6].ImageIndex = CImageHelper.GetIndex("Chart-Align-Bottom");
            items[6].Click += pMenuAlignHandler;
            items[6].Tag = "Bottom";

            return items;
        }

        /// <summary>
        /// Tags are the strings "Horizontal" and "Vertical"; the handler receives them through the
        /// clicked item.
        /// </summary>
        protected internal ToolStripItem[] CreateResizeCommands(EventHandler pMenuResizeHandler)
        {
            ToolStripItem[] items = new ToolStripItem[2];
            items[0] = new ToolStripMenuItem(L10n("ContextMenu.ResizeHorizontally"));
            items[0].ImageIndex = CImageHelper.GetIndex("Resize-Width");
            items[0].Click += pMenuResizeHandler;
            items[0].Tag = "Horizontal";

            items[1] = new ToolStripMenuItem(L10n("ContextMenu.ResizeVertically"));
            items[1].ImageIndex = CImageHelper.GetIndex("Resize-Height");
            items[1].Click += pMenuResizeHandler;
            items[1].Tag = "Vertical";

            return items;
        }

        /// <summary>
        /// Returns false only for a null chart; a mode not in the switch leaves the chart untouched
        /// but still returns true.
        /// </summary>
        protected internal bool Layout(Lassalle.Flow.AddFlow pChart, ChartLayoutMode mode)
        {
            if (pChart != null)
            {
                switch (mode)
                {
                    case ChartLayoutMode.Hierarchic:
                        var hFlow = new Lassalle.Flow.Layout.Hierarchic.HFlow();
                        hFlow.Layout(pChart);
                        break;
                    case ChartLayoutMode.Orthogonal:
                        var oFlow = new Lassalle.Flow.Layout.Orthogonal.OFlow();
                        // The orthogonal layout uses a 120 by 120 grid and a node size ratio of
                        // 75; the symmetric layout uses a vertex distance of 200.
                        oFlow.GridSize = new SizeF(120f, 120f);
                        oFlow.NodeSizeRatio = 75;
                        oFlow.Layout(pChart);
                        break;
                    case ChartLayoutMode.Symmetric:
                        var sFlow = new Lassalle.Flow.Layout.Symmetric.SFlow();
                        sFlow.VertexDistance = 200;
                        sFlow.Layout(pChart);
                        break;
                    case ChartLayoutMode.Tree:
                        var tFlow = new Lassalle.Flow.Layout.Tree.TFlow();
                        tFlow.Layout(pChart);
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zoom is read from the X factor and written to both axes, so any different Y zoom is
        /// replaced.
        /// </summary>
        protected internal void ZoomIn(Lassalle.Flow.AddFlow pChart, double zoomChange)
        {
            double previousZoom = pChart.Zoom.X;
            double zoom = previousZoom + zoomChange;
            Point translationCorrection = new Point(15, 20);
            Point scrollPosition;
            GetZoomedScrollPosition(pChart, zoom, previousZoom, translationCorrection, out scrollPosition);
            pChart.Zoom = new Lassalle.Flow.Zoom((float)zoom, (float)zoom);
        }

        protected internal void ZoomOut(Lassalle.Flow.AddFlow pChart, double zoomChange)
        {
            double previousZoom = pChart.Zoom.X;
            // The step shrinks as zoom falls, by zoomChange divided by the current zoom; if that
            // would reach zero or below, zoom is halved instead, and it never goes under 0.005.
            // For example, zoom 1 with change 0.2 gives 0.8, while zoom 0.1 with change 0.2 gives
            // 0.1 - 2, which is negative, so the result is 0.05.
            double zoom = Math.Max(0.005, previousZoom - (zoomChange / previousZoom) > 0 ? previousZoom - (zoomChange / previousZoom) : previousZoom / 2);
            Point translationCorrection = new Point(-15, -20);
            Point scrollPosition;
            GetZoomedScrollPosition(pChart, zoom, previousZoom, translationCorrection, out scrollPosition);
            pChart.Zoom = new Lassalle.Flow.Zoom((float)zoom, (float)zoom);
        }

        /// <summary>
        /// Returns (0,0) with true when the Origin flag is set or the chart has no nodes. Otherwise
        /// it needs a non-empty type list and at least one matching node. If either is missing, it
        /// returns (0,0) with false.
        /// </summary>
        internal bool GetAlignedPosition(Lassalle.Flow.AddFlow pChart, ChartAlignment alignment, Type[] aBoundedNodeType, out PointF sInsertionPosition)
        {
            if (pChart != null)
            {
                if ((alignment & ChartAlignment.Origin) == ChartAlignment.Origin || pChart.Nodes.Count <= 0)
                {
                    sInsertionPosition = new PointF();
                    return true;
                }
                else
                {
                    if (aBoundedNodeType != null && aBoundedNodeType.Length != 0)
                    {
                        List<Lassalle.Flow.Node> nodes = new List<Lassalle.Flow.Node>(pChart.Nodes.Count);
                        foreach (Lassalle.Flow.Node node in pChart.Nodes)
                        {
                            // Types are matched exactly with ==, so a node whose type only derives
                            // from a listed type is not included.
                            Type nodeType = node.GetType();
                            bool isIncluded = false;
                            foreach (Type boundedType in aBoundedNodeType)
                            {
                                if (boundedType == nodeType)
                                {
                                    isIncluded = true;
                                    break;
                                }
                            }
                            if (isIncluded)
                            {
                                nodes.Add(node);
                            }
                        }

                        RectangleF pBoundingBox;
                        if (GetBoundingBox(nodes.ToArray(), out pBoundingBox))
                        {
                            sInsertionPosition = new PointF();

                            // Within each axis the first matching flag wins: Left before Right
                            // before CenterX, and Top before Bottom before CenterY. If no flag is
                            // set for an axis, that coordinate stays 0.
                            if ((alignment & ChartAlignment.Left) == ChartAlignment.Left)
                            {
                                sInsertionPosition.X = pBoundingBox.Left;
                            }
                            else if ((alignment & ChartAlignment.Right) == ChartAlignment.Right)
                            {
                                sInsertionPosition.X = pBoundingBox.Right;
                            }
                            else if ((alignment & ChartAlignment.CenterX) == ChartAlignment.CenterX)
                            {
                                if (pBoundingBox.Width == 0)
                                {
                                    sInsertionPosition.X = pBoundingBox.X;
                                }
                                else
                                {
                                    // For a box with Left 10 and Width 50 the X is 35. With zero
                                    // width the X branch yields the same Left value.
                                    sInsertionPosition.X = pBoundingBox.Left + (pBoundingBox.Width / 2);
                                }
                            }

                            if ((alignment & ChartAlignment.Top) == ChartAlignment.Top)
                            {
                                sInsertionPosition.Y = pBoundingBox.Top;
                            }
                            else if ((alignment & ChartAlignment.Bottom) == ChartAlignment.Bottom)
                            {
                                sInsertionPosition.Y = pBoundingBox.Bottom;
                            }
                            else if ((alignment & ChartAlignment.CenterY) == ChartAlignment.CenterY)
                            {
                                if (pBoundingBox.Height == 0)
                                {
                                    sInsertionPosition.Y = 0;
                                }
                                else
                                {
                                    sInsertionPosition.Y = pBoundingBox.Top + (pBoundingBox.Height / 2);
                                }
                            }

                            return true;
                        }
                    }
                }
            }

            sInsertionPosition = new PointF();
            return false;
        }

        /// <summary>
        /// Returns false with an empty rectangle for a null or empty array; otherwise it returns
        /// true with the smallest rectangle holding every node's location and size.
        /// </summary>
        internal bool GetBoundingBox(Lassalle.Flow.Node[] aBoundedNode, out RectangleF sBoundingBox)
        {
            if (aBoundedNode != null && aBoundedNode.Length != 0)
            {
                // The box starts as the first node's rectangle; the loop then visits that node
                // again, which leaves the box unchanged. For nodes at (10,10) sized 20x20 and at
                // (50,0) sized 10x10, the result is X 10, Y 0, width 50, height 30.
                sBoundingBox = aBoundedNode[0].Rect;
                foreach (Lassalle.Flow.Node node in aBoundedNode)
                {
                    // Right and bottom are taken before X and Y move, since the new width and
                    // height are measured from the updated origin.
                    float right = Math.Max(sBoundingBox.Right, node.Location.X + node.Size.Width);
                    float bottom = Math.Max(sBoundingBox.Bottom, node.Location.Y + node.Size.Height);
                    sBoundingBox.X = Math.Min(sBoundingBox.Left, node.Location.X);
                    sBoundingBox.Width = right - sBoundingBox.X;
                    sBoundingBox.Y = Math.Min(sBoundingBox.Top, node.Location.Y);
                    sBoundingBox.Height = bottom - sBoundingBox.Y;
                }
                return true;
            }
            sBoundingBox = new RectangleF();
            return false;
        }

        /// <summary>
        /// Adds the correction to the current scroll position and scales it by the zoom ratio,
        /// truncating to int. For example, scroll (100,200), correction (15,20) and zoom going from
        /// 1.0 to 1.5 give (172,330).
        /// </summary>
        private void GetZoomedScrollPosition(Lassalle.Flow.AddFlow pChart, double zoom, double previousZoom, Point sTranslationCorrection, out Point sScrollPosition)
        {
            double currentScrollPositionX = pChart.ScrollPosition.X + sTranslationCorrection.X;
            double currentScrollPositionY = pChart.ScrollPosition.Y + sTranslationCorrection.Y;
            sScrollPosition = new Point((int)(currentScrollPositionX * zoom / previousZoom), (int)(currentScrollPositionY * zoom / previousZoom));
        }

        /// <summary>
        /// Uses the same gap on both axes.
        /// </summary>
        internal PointF GetNextLocation(PointF sPreviousLocation, SizeF sItemBoxSize, double Item2ItemDistance, ObjLayout pos)
        {
            return GetNextLocation(sPreviousLocation, sItemBoxSize, Item2ItemDistance, Item2ItemDistance, pos);
        }

        /// <summary>
        /// Top and Bottom both step downward by item height plus gap, and Left and Right both step
        /// rightward by item width plus gap. Any other value leaves the location as it was. Both
        /// coordinates are clamped to zero or more.
        /// </summary>
        internal PointF GetNextLocation(PointF sPreviousLocation, SizeF sItemBoxSize, double distanceX, double distanceY, ObjLayout pos)
        {
            double nextX = sPreviousLocation.X;
            double nextY = sPreviousLocation.Y;
            switch (pos)
            {
                case ObjLayout.Bottom:
                case ObjLayout.Top:
                    nextY = nextY + sItemBoxSize.Height + distanceY;
                    break;
                case ObjLayout.Left:
                case ObjLayout.Right:
                    nextX = nextX + sItemBoxSize.Width + distanceX;
                    break;
            }
            return new PointF(Math.Max(0f, (float)nextX), Math.Max(0f, (float)nextY));
        }

        /// <summary>
        /// Uses the same gap on both axes.
        /// </summary>
        internal PointF GetStartLocation(PointF sInitialLocation, int itemCount, SizeF sItemBoxSize, double Item2ItemDistance, ObjLayout pos)
        {
            return GetStartLocation(sInitialLocation, itemCount, sItemBoxSize, Item2ItemDistance, Item2ItemDistance, pos);
        }

        /// <summary>
        /// Puts the first of itemCount items on the chosen side of the initial location. Along the
        /// other axis it shifts back so the group spreads around that point, never below zero. For
        /// Bottom with 3 items 40 wide, gap 10 and start X 200, the shift is 3*50/2 - 20 = 55,
        /// giving X 145. Y becomes start Y plus height plus gap.
        /// </summary>
        internal PointF GetStartLocation(PointF sInitialLocation, int itemCount, SizeF sItemBoxSize, double distanceX, double distanceY, ObjLayout pos)
        {
            double startX = sInitialLocation.X;
            double startY = sInitialLocation.Y;
            double itemCountD = itemCount;
            switch (pos)
            {
                case ObjLayout.Bottom:
                    {
                        if (itemCount > 1)
                        {
                            startX = Math.Max(0, startX - ((itemCountD * (sItemBoxSize.Width + distanceX) / 2) - (sItemBoxSize.Width / 2)));
                        }
                        startY = startY + sItemBoxSize.Height + distanceY;
                        break;
                    }
                case ObjLayout.Top:
                    {
                        if (itemCount > 1)
                        {
                            startX = Math.Max(0, startX - ((itemCountD * (sItemBoxSize.Width + distanceX) / 2) - (sItemBoxSize.Width / 2)));
                        }
                        // Top and Left move back by one item plus gap and clamp at zero, so items
                        // near the chart edge can overlap the initial location.
                        startY = Math.Max(0, startY - (sItemBoxSize.Height + distanceY));
                        break;
                    }
                case ObjLayout.Left:
                    {
                        startX = Math.Max(0, startX - (sItemBoxSize.Width + distanceX));
                        if (itemCount > 1)
                        {
                            startY = Math.Max(0, startY - ((itemCountD * (sItemBoxSize.Height + distanceY) / 2) - (sItemBoxSize.Height / 2)));
                        }
                        break;
                    }
                case ObjLayout.Right:
                    {
                        // Right moves forward without clamping, like the Y step for Bottom.
                        startX = startX + sItemBoxSize.Width + distanceX;
                        if (itemCount > 1)
                        {
                            startY = Math.Max(0, startY - ((itemCountD * (sItemBoxSize.Height + distanceY) / 2) - (sItemBoxSize.Height / 2)));
                        }
                        break;
                    }
            }
            return new PointF(Math.Max(0f, (float)startX), Math.Max(0f, (float)startY));
        }
    }
}
