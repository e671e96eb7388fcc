/*
 * Hosts a package chart in which packages from the data service are drawn as nodes and their
 * dependencies as links, and wires the chart's mouse, keyboard and drag events to service calls.
 * Display methods fetch packages and their dependencies from the service and place nodes at
 * offsets from an aligned start point. Load and save move the chart as XML between the chart and a
 * stored content object whose id is kept in m_chartObjectId. Context menus pass the items they act
 * on through ToolStripItem.Tag, and click handlers read them back. Long operations bracket their
 * work with ChartUpdate and a nesting counter behind ShowWaitCursor, reset in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lassalle.Flow;
using RaltaDor.IceNet.Client.ChartLib.Chart;
using RaltaDor.IceNet.Client.ChartLib.ChartXml;
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using IControl = RaltaDor.IceNet.Client.Studio.UI.IControl;

namespace RaltaDor.IceNet.Client.Studio.Controls.PackageChart;

public class PackageChartControl : ChartControlBase, IPackageChartControl
{
    /// <summary>
    /// The three initializers run in this order because InitializeChartControl puts the chart into
    /// the placeholder panel that InitializeComponent creates. The toolbar is added to Controls
    /// after the panel.
    /// </summary>
    public PackageChartControl(IDataService pService, IMainForm pMainForm, string id, string title)
        : base(pService, pMainForm, id, title)
    {
        InitializeComponent();
        InitializeChartControl();
        InitializeToolbarControl();
        Title = L10n("Control.PackageChart");
    }

    public override Image Image => CImageHelper.GetImage("System-PackageChart");

    /// <summary>
    /// Lower-case wrappers let other classes in this assembly report errors through the base
    /// class's ManageException and ManageError handlers.
    /// </summary>
    internal void manageException(string localMessage, Exception ex)
    {
        ManageException(localMessage, ex);
    }

    internal void manageError(string localMessage, string errorMessage)
    {
        ManageError(localMessage, errorMessage);
    }

    /// <summary>
    /// Builds the docked placeholder panel the chart is later placed in. Layout is suspended while
    /// it is set up and resumed without forcing a layout pass.
    /// </summary>
    private void InitializeComponent()
    {
        m_pPanelChartPlaceholder = new Panel();
        SuspendLayout();

        // m_pPanelChartPlaceholder
        m_pPanelChartPlaceholder.BackColor = SystemColors.ActiveCaption;
        m_pPanelChartPlaceholder.Dock = DockStyle.Fill;
        m_pPanelChartPlaceholder.Location = new Point(0, 0);
        m_pPanelChartPlaceholder.Name = "m_pPanelChartPlaceholder";
        m_pPanelChartPlaceholder.Size = new Size(344, 336);
        m_pPanelChartPlaceholder.TabIndex = 0;

        // this
        Controls.Add(m_pPanelChartPlaceholder);
        Name = "ModelChartControl";
        Size = new Size(344, 336);
        ResumeLayout(false);
    }

    private void InitializeChartControl()
    {
        // The chart starts with the grid, text style and image settings from PackageChartSettings.
        // Later changes go through the ShowGrid, ShowImages and toolbar members.
        m_pChart = new PackageChart(this, PackageChartSettings.ShowGrid, PackageChartSettings.TextStyle, PackageChartSettings.ShowImages);
        m_pChart.MouseUp += Chart_MouseUp;
        m_pChart.DragEnter += Chart_DragEnter;
        m_pChart.DragDrop += Chart_DragDrop;
        // BeforeAddLink is hooked so that links the user draws are turned into server-side
        // dependencies rather than being added directly.
        m_pChart.BeforeAddLink += Chart_BeforeAddLink;
        m_pChart.KeyDown += Chart_KeyDown;

        // The chart sits inside a BorderPanel, which is in turn placed in the fill-docked
        // placeholder.
        var pBorderPanel = new BorderPanel();
        pBorderPanel.Controls.Add(m_pChart);
        m_pPanelChartPlaceholder.Controls.Add(pBorderPanel);
    }

    private void InitializeToolbarControl()
    {
        var pToolBar = new PackageChartToolBar(this);
        // The toolbar's text style event is handled here, and the toolbar is kept so LoadChart can
        // sync its state to a loaded chart.
        pToolBar.TextStyleSelectionChanged += ToolBar_TextStyleSelectionChanged;
        m_pToolBar = pToolBar;
        Controls.Add(m_pToolBar);
    }

    /// <summary>
    /// Shows one package by id at the chart's aligned position and returns false on any failed
    /// step. Unlike the multi-package methods it passes update false and does not change the wait
    /// cursor.
    /// </summary>
    public bool DisplayPackage(string packageId)
    {
        try
        {
            // ChartUpdate is held true for the whole batch of node and link changes and cleared in
            // finally, whether the method returns, fails or throws.
            m_pChart.ChartUpdate = true;

            // GetAlignedPosition works out the insertion point from the existing PackageNode items
            // and the chart's alignment. If it fails, nothing is drawn.
            if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, [typeof(PackageNode)], out var sPositionAddFlow)) return false;
            if (!DisplayPackage(packageId, false, sPositionAddFlow)) return false;

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackage"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackage"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
        }

        return false;
    }

    /// <summary>
    /// Shows several packages by id, each one offset diagonally from the last by PackageDistance.
    /// The first package is offset as well. For example, start (100,100) and distance (150,80) put
    /// the first node at (250,180) and the second at (400,260).
    /// </summary>
    public bool DisplayPackages(string[] aPackageId)
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            // The wait cursor is already on here, so an early false return still reaches the
            // finally block that turns it off.
            if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, [typeof(PackageNode)], out var sPositionAddFlow)) return false;

            foreach (var pId in aPackageId)
            {
                sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PackageDistance.Width, sPositionAddFlow.Y + m_pChart.PackageDistance.Height);
                // Stops at the first package that cannot be shown. Packages drawn before it stay
                // on the chart.
                if (!DisplayPackage(pId, true, sPositionAddFlow)) return false;
            }

            return true;
        }
        catch
        {
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Shows every package the service lists, using the same diagonal placement as DisplayPackages.
    /// The list is fetched before the start position is computed.
    /// </summary>
    public bool DisplayAllPackages()
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            // If the service cannot list packages, the method returns false before anything is
            // drawn.
            if (!Service.PackageGetList(out var pGroups)) return false;

            if (!GetAlignedPosition(m_pChart, m_pChart.ChartAlignment, [typeof(PackageNode)], out var sPositionAddFlow)) return false;

            foreach (PackageInfo pPackage in pGroups)
            {
                sPositionAddFlow = new PointF(sPositionAddFlow.X + m_pChart.PackageDistance.Width, sPositionAddFlow.Y + m_pChart.PackageDistance.Height);
                if (!DisplayPackage(pPackage, true, sPositionAddFlow)) return false;
            }

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackage"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackage"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        // Reached only when a step failed or threw; success returns true inside the try.
        return false;
    }

    public event EventHandler? ContentChanged;

    public event MenuRequestEventHandler? MenuRequested;

    /// <summary>
    /// Loads a stored chart. It fetches the object details, streams the file through a progress
    /// dialog, then rebuilds nodes and links with XmlChartReader and the package and dependency
    /// factories.
    /// </summary>
    public bool LoadChart(string objectId)
    {
        ProgressDialog? pProgressDialog = null;

        try
        {
            // Details are fetched first because the object name is needed for the progress dialog
            // and the title.
            if (!Service.ObjectGetDetails(objectId, out var pObject)) return false;

            pProgressDialog = new ProgressDialog(pObject.ObjInfo.Name);
            pProgressDialog.Show();
            pProgressDialog.TopLevel = true;
            // The wait cursor is turned on only after the progress dialog exists, matching the
            // finally block, which turns it off only when the dialog is not null.
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            var pChart = new MemoryStream();

            // FileRead copies the content into the MemoryStream and reports progress through the
            // dialog's UpdateProgress callback.
            if (!Service.FileRead(objectId, true, 0, pChart, pProgressDialog.UpdateProgress)) return false;

            var aChart = pChart.ToArray();
            Title = pObject.ObjInfo.Name;

            if (aChart != null)
            {
                // m_isLoading stays true while the XML is read, and is exposed through IsLoading
                // so code run during the read can tell a load from user edits. It is reset in
                // finally.
                m_isLoading = true;
                m_pChart.ChartUpdate = true;

                var pChartStream = new MemoryStream(aChart);
                using (pChartStream)
                {
                    // The factories get this control and the service so that the nodes and links
                    // they create are tied to this chart.
                    new XmlChartReader(pChartStream, m_pChart, new PackageNodeFactory(this, Service), new DependencyLinkFactory(this, Service)).Read();
                    pChartStream.Close();
                }

                // The toolbar is synced to the text style stored in the file, because the reader
                // may have changed m_pChart.TextStyle.
                m_pToolBar.SetTextStyle(m_pChart.TextStyle);

                // RefreshHashtables is called after reading so that the chart's lookup tables,
                // such as Package, reflect the loaded items.
                m_pChart.RefreshHashtables();
            }

            // Set once the content is read, so a chart that failed to load is never saved over
            // this object.
            m_chartObjectId = objectId;

            // A freshly loaded chart matches its stored version, so it starts out as not modified.
            m_pChart.Saved = true;

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotLoadChart"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotLoadChart"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            m_isLoading = false;

            // The dialog, the wait cursor and ChartUpdate are released together only when the
            // dialog was created. If ObjectGetDetails failed earlier, none of them had been taken.
            if (pProgressDialog != null)
            {
                pProgressDialog.Close();
                ShowWaitCursor = false;
                m_pChart.ChartUpdate = false;
            }
        }

        return false;
    }

    /// <summary>
    /// Save reuses the stored object when there is one. SaveAs always asks for a new name and
    /// creates a new object. Both go through ChartSave.
    /// </summary>
    public bool Save()
    {
        return ChartSave(false);
    }

    public bool SaveAs()
    {
        return ChartSave(true);
    }

    public bool IsSaved => m_pChart.Saved;

    /// <summary>
    /// Reconciles every package node with the server. It refreshes the display name and
    /// description, drops incoming links the server no longer reports, adds missing links from
    /// packages already on the chart, and asks what to do about packages the server no longer
    /// knows. Preview mode throws.
    /// </summary>
    public bool Synchronize(bool preview = false)
    {
        if (preview)
        {
            throw new NotImplementedException("Preview mode is not implemented for package chart control");
        }

        try
        {
            ShowWaitCursor = true;
            // The chart's package table is copied into a separate Hashtable first, so that
            // RemovePackage inside the loop does not change the collection being enumerated.
            var pPackageTable = new Hashtable();

            foreach (var pKey in m_pChart.Package.Keys)
            {
                pPackageTable.Add(pKey, m_pChart.Package[pKey]);
            }

            foreach (DictionaryEntry pPair in pPackageTable)
            {
                var sKey = (string)pPair.Key;
                var pValue = (PackageNode)pPair.Value!;

                // Packages are looked up by name. A rename on the server therefore shows up here
                // as a missing package.
                if (Service.PackageGetInfoByName(sKey, out var pPackage))
                {
                    pValue.DisplayName = pPackage.DisplayName;
                    pValue.Description = pPackage.Description;
                    // The boolean result is not checked here. The list of dependency names is
                    // built from whatever pDepends holds.
                    Service.PackageGetDependencies(pPackage.Id, out var pDepends);

                    var aDepends = new List<string>();
                    foreach (var pDepend in pDepends) aDepends.Add(pDepend.Name);

                    // Each incoming link whose origin is still a server dependency is struck off
                    // the pending list, and links the server no longer reports are removed. What
                    // is left over afterwards is server dependencies that have no link on the chart
                    // yet.
                    foreach (Link pLink in pValue.InLinks.Cast<Link>().ToList())
                    {
                        var sName = ((PackageNode)pLink.Org).Name;
                        if (aDepends.Contains(sName))
                        {
                            aDepends.Remove(sName);
                        }
                        else
                        {
                            m_pChart.RemoveDependencyLink((DependencyLink)pLink);
                        }
                    }

                    if (aDepends.Count > 0)
                    {
                        // A missing link is drawn only when its origin package is already on the
                        // chart; dependencies that are not displayed are skipped, not added.
                        for (var i = 0; i < aDepends.Count; i++)
                        {
                            var pPackageOrg = (PackageNode?)m_pChart.Package[aDepends[i]];
                            if (pPackageOrg != null)
                            {
                                // A new DependencyLink is added from the origin node's Links
                                // collection towards this node, so it becomes one of this node's
                                // InLinks.
                                pPackageOrg.Links.Add(new DependencyLink(this), pValue);
                            }
                        }
                    }
                }
                else
                {
                    // Yes removes the node and its incoming links from the chart. No keeps the
                    // node as it is. Cancel stops the whole synchronization and returns false.
                    var pResult = MessageBox.Show(@$"Package {sKey} was renamed or removed. Do you want to remove it from package chart?", @"Package was renamed or removed.", MessageBoxButtons.YesNoCancel);

                    if (pResult == DialogResult.Yes)
                    {
                        // The incoming links are removed before the package node itself.
                        foreach (DependencyLink pLink in pValue.InLinks.Cast<Link>().ToList())
                        {
                            m_pChart.RemoveDependencyLink(pLink);
                        }

                        m_pChart.RemovePackage(sKey);
                    }
                    else if (pResult == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotSyncChart"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotSyncChart"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            // The chart is always marked as modified and repainted after a synchronization, even
            // after a Cancel or an error, because names, descriptions or links may already have
            // changed.
            m_pChart.Saved = false;
            m_pChart.Invalidate();
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// ShowGrid and ShowImages forward straight to the chart. They are hidden from designer
    /// serialization because they only mean something once the chart exists.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowGrid
    {
        get => m_pChart.ShowGrid;
        set => m_pChart.ShowGrid = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowImages
    {
        get => m_pChart.ShowImages;
        set => m_pChart.ShowImages = value;
    }

    /// <summary>
    /// ChartLayoutMode.Default is replaced by the layout mode from PackageChartSettings before the
    /// base Layout runs. Any other mode is used as given.
    /// </summary>
    public bool Layout(ChartLayoutMode mode)
    {
        try
        {
            ShowWaitCursor = true;
            return Layout(m_pChart, (mode == ChartLayoutMode.Default ? PackageChartSettings.LayoutMode : mode));
        }
        catch (Exception ex)
        {
            ManageException(L10n("ErrorMsg.CannotLayoutChart"), ex);
        }
        finally
        {
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Zooms by the chart's ZoomChange step and marks the chart as modified. Exceptions are
    /// swallowed and give false.
    /// </summary>
    public bool ZoomIn()
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            ZoomIn(m_pChart, m_pChart.ZoomChange);

            m_pChart.Saved = false;

            return true;
        }
        catch
        {
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Mirrors ZoomIn with the same ZoomChange step.
    /// </summary>
    public bool ZoomOut()
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            ZoomOut(m_pChart, m_pChart.ZoomChange);

            m_pChart.Saved = false;

            return true;
        }
        catch
        {
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Exports the chart as a Metafile and puts it on the clipboard as an enhanced metafile, using
    /// this control's window handle. Any failure returns false without a message.
    /// </summary>
    public bool CopyMeta()
    {
        try
        {
            Metafile pMetafile = m_pChart.ExportMetafile(false, false, false);

            CClipboardMetafileHelper.PutEnhMetafileOnClipboard(Handle, pMetafile);

            return true;
        }
        catch
        {
        }

        return false;
    }

    public bool Export()
    {
        return Export(m_pChart);
    }

    /// <summary>
    /// Print and PrintPreview forward to the base class and turn any exception into a false return.
    /// </summary>
    public bool Print()
    {
        try
        {
            Print(m_pChart);

            return true;
        }
        catch { }

        return false;
    }

    public bool PrintPreview()
    {
        try
        {
            PrintPreview(m_pChart);

            return true;
        }
        catch { }

        return false;
    }

    /// <summary>
    /// The Delete key calls the chart's RemoveSelected, not DeleteItems, so no service call is made
    /// from here and no confirmation is asked.
    /// </summary>
    private void Chart_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete)
        {
            if (m_pChart.SelectedItem != null)
            {
                m_pChart.RemoveSelected();
            }
        }
    }

    /// <summary>
    /// The toolbar event carries no value, so each notification flips between Name and DisplayName
    /// based on the chart's current style.
    /// </summary>
    private void ToolBar_TextStyleSelectionChanged(object? sender, EventArgs e)
    {
        if (m_pChart.TextStyle == NameTextStyle.DisplayName)
        {
            m_pChart.TextStyle = NameTextStyle.Name;
        }
        else
        {
            m_pChart.TextStyle = NameTextStyle.DisplayName;
        }
    }

    /// <summary>
    /// The chart's own link creation is always cancelled. A link between two package nodes is then
    /// recreated by AddDependency only after the server accepts the dependency. Links from or to
    /// anything else are simply dropped.
    /// </summary>
    private void Chart_BeforeAddLink(object? sender, BeforeAddLinkEventArgs e)
    {
        e.Cancel.Cancel = true;

        if (e.Org is PackageNode pPackageFrom && e.Dst is PackageNode pPackageTo)
        {
            AddDependency(pPackageFrom, pPackageTo);
        }
    }

    /// <summary>
    /// A left click tells the chart that its graphics may have changed, for example after a drag. A
    /// right click builds a context menu for the spot clicked.
    /// </summary>
    private void Chart_MouseUp(object? sender, MouseEventArgs e)
    {
        switch (e.Button)
        {
            case MouseButtons.Left:
                m_pChart.ChartGraphicsHasChanged();
                break;

            case MouseButtons.Right:
                var pContextMenu = new ContextMenuStrip();
                pContextMenu.ImageList = CImageHelper.ImageList;

                if (m_pChart.PointedItem != null)
                {
                    // The multi-item menu is used when more than one item is selected, or when the
                    // clicked item is not the single selected one. For example, with node A
                    // selected, a right-click on node B gives a menu covering both A and B.
                    if (m_pChart.SelectedItems.Count > 0 && (m_pChart.SelectedItems.Count > 1 || m_pChart.PointedItem != m_pChart.SelectedItems[0]))
                    {
                        if (GetMultiContextMenuItems(out var aMenuItem))
                        {
                            pContextMenu.Items.AddRange(aMenuItem);
                        }
                    }
                    else
                    {
                        if (GetSingleContextMenuItems(out var aMenuItem))
                        {
                            pContextMenu.Items.AddRange(aMenuItem);
                        }
                    }
                }
                else
                {
                    if (GetEmptyContextMenuItems(out var aMenuItem))
                    {
                        pContextMenu.Items.AddRange(aMenuItem);
                    }
                }

                // When a package node is under the pointer, subscribers to MenuRequested can add
                // their own items, keyed by the package's server id. Their items follow a
                // separator only if the menu already has entries.
                if (MenuRequested != null && m_pChart.PointedItem != null && m_pChart.PointedItem is PackageNode pPackageNode)
                {
                    if (Service.PackageGetInfoByName(pPackageNode.Name, out var pPackageInfo))
                    {
                        var pEventArgs = new MenuRequestEventArgs(ItemType.Package, pPackageInfo.Id);
                        MenuRequested.Invoke(this, pEventArgs);
                        if (pEventArgs.ToolStripMenuItems != null && pEventArgs.ToolStripMenuItems.Length > 0)
                        {
                            if (pContextMenu.Items.Count > 0)
                            {
                                pContextMenu.Items.Add(new ToolStripSeparator());
                            }

                            pContextMenu.Items.AddRange(pEventArgs.ToolStripMenuItems);
                        }
                    }
                }

                // An empty menu is never shown. The menu opens at the mouse position converted to
                // screen coordinates.
                if (pContextMenu.Items.Count > 0)
                {
                    pContextMenu.Show(m_pChart.PointToScreen(new Point(e.X, e.Y)));
                }
                break;
        }
    }

    /// <summary>
    /// Builds the menu for one pointed item. It takes the item's own menu entries, adds Color for a
    /// package or Linearize for a dependency, then appends the common Delete, Remove and Order
    /// entries. It always returns true.
    /// </summary>
    private bool GetSingleContextMenuItems(out ToolStripItem[] aMenuItem)
    {
        var aItems = new List<ToolStripItem>();

        PackageNode? pContext = null;
        DependencyLink? pDependency = null;

        PackageNode[]? aPackageContext;
        if (m_pChart.PointedItem is PackageNode pPackage)
        {
            pContext = pPackage;
            // The single node is wrapped in an array so that Color_Click and the common handlers
            // can treat one item and many items the same way.
            aPackageContext = [pContext];

            if (pContext.GetContextMenuItems(out ToolStripItem[]? aMenuItemsPackage))
            {
                aItems.AddRange(aMenuItemsPackage);
            }

            var pColor = new ToolStripMenuItem(L10n("ContextMenu.Color"));
            pColor.ImageIndex = CImageHelper.GetIndex("Chart-Colors");
            pColor.Click += Color_Click;
            pColor.Tag = aPackageContext;
            aItems.Add(pColor);
        }
        else if (m_pChart.PointedItem is DependencyLink pDependencyLink)
        {
            pDependency = pDependencyLink;
            aPackageContext = null;

            if (pDependency.GetContextMenuItems(out ToolStripItem[]? aMenuItemsDependency))
            {
                aItems.AddRange(aMenuItemsDependency);
            }

            var pLinearize = new ToolStripMenuItem(L10n("ContextMenu.Linearize"));
            pLinearize.ImageIndex = CImageHelper.GetIndex("Chart-Linearize");
            pLinearize.Click += Linearize_Click;
            pLinearize.Tag = new[] { pDependency };
            aItems.Add(pLinearize);
        }
        else
        {
            aPackageContext = null;
        }

        // The common items get the package array or a one-element dependency array, with null for
        // whichever kind was not clicked. Delete_Click and Order_Click turn those nulls into empty
        // arrays.
        if (GetCommonContextMenuItems(aPackageContext, (pDependency == null ? null : [pDependency]), out ToolStripItem[] aMenuItemsCommon))
        {
            // The separator is added only when something comes before the common items.
            if (aPackageContext != null || aItems.Count > 0)
            {
                aItems.Add(new ToolStripSeparator());
            }

            aItems.AddRange(aMenuItemsCommon);
        }

        aMenuItem = [.. aItems];

        return true;
    }

    /// <summary>
    /// Builds the menu for a selection. Selected items are split into package nodes and dependency
    /// links, and the pointed item is added if it is not already there, so it is always included.
    /// </summary>
    private bool GetMultiContextMenuItems(out ToolStripItem[] aMenuItem)
    {
        var aPackage = new List<PackageNode>();
        var aDependency = new List<DependencyLink>();

        foreach (Item pItem in m_pChart.SelectedItems)
        {
            if (pItem is PackageNode pPackageNode)
            {
                aPackage.Add(pPackageNode);
            }
            else if (pItem is DependencyLink pDependencyLink)
            {
                aDependency.Add(pDependencyLink);
            }
        }

        if (m_pChart.PointedItem != null)
        {
            if (m_pChart.PointedItem is PackageNode pPackageNode)
            {
                if (!aPackage.Contains(pPackageNode)) aPackage.Add(pPackageNode);
            }
            else if (m_pChart.PointedItem is DependencyLink pDependencyLink)
            {
                if (!aDependency.Contains(pDependencyLink)) aDependency.Add(pDependencyLink);
            }
        }

        var aItems = new List<ToolStripItem>();

        if (aPackage.Count > 0)
        {
            var aPackageObject = aPackage.ToArray();

            // Align is offered only for two or more packages. Its sub-commands carry the alignment
            // name in their Tag, while the parent item's Tag holds the packages.
            if (aPackage.Count > 1)
            {
                var pAlign = new ToolStripMenuItem(L10n("ContextMenu.Align"));
                pAlign.DropDown.ImageList = CImageHelper.ImageList;
                pAlign.DropDownItems.AddRange(CreateAlignCommands(Align_Click));
                pAlign.Tag = aPackageObject;
                aItems.Add(pAlign);
            }

            var pColor = new ToolStripMenuItem(L10n("ContextMenu.Color"));
            pColor.ImageIndex = CImageHelper.GetIndex("Chart-Colors");
            pColor.Click += Color_Click;
            pColor.Tag = aPackageObject;
            aItems.Add(pColor);

            // Remove_Click ignores this Tag and acts on the chart's current selection.
            var pRemove = new ToolStripMenuItem(L10n("ContextMenu.Remove"));
            pRemove.ImageIndex = CImageHelper.GetIndex("System-Remove");
            pRemove.Click += Remove_Click;
            pRemove.Tag = aPackageObject;
            aItems.Add(pRemove);
        }

        if (aDependency.Count > 0)
        {
            if (aPackage.Count > 0)
            {
                aItems.Add(new ToolStripSeparator());
            }

            var pLinearize = new ToolStripMenuItem(L10n("ContextMenu.Linearize"));
            pLinearize.ImageIndex = CImageHelper.GetIndex("Chart-Linearize");
            pLinearize.Click += Linearize_Click;
            pLinearize.Tag = aDependency.ToArray();
            aItems.Add(pLinearize);
        }

        // Common items get the final package and dependency arrays. The arrays may be empty here
        // but are never null.
        if (GetCommonContextMenuItems(aPackage.ToArray(), aDependency.ToArray(), out ToolStripItem[] aMenuItemsCommon))
        {
            if (aPackage.Count > 0 || aDependency.Count > 0)
            {
                aItems.Add(new ToolStripSeparator());
            }

            aItems.AddRange(aMenuItemsCommon);
        }

        aMenuItem = [.. aItems];

        return true;
    }

    /// <summary>
    /// Creates the Delete, Remove and Order entries. Delete and the Order parent share one
    /// two-element Tag, [packages, dependencies], which their handlers unpack by position. It
    /// always returns true.
    /// </summary>
    private bool GetCommonContextMenuItems(PackageNode[]? aContextPackage, DependencyLink[]? aContextDependency, out ToolStripItem[] aMenuItem)
    {
        object?[] aTag = [aContextPackage, aContextDependency];

        var aItems = new List<ToolStripItem>();

        var pDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
        pDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
        pDelete.Click += Delete_Click;
        pDelete.Tag = aTag;
        aItems.Add(pDelete);

        var pRemove = new ToolStripMenuItem(L10n("ContextMenu.Remove"));
        pRemove.ImageIndex = CImageHelper.GetIndex("System-Remove");
        pRemove.Click += Remove_Click;
        aItems.Add(pRemove);

        var pOrder = new ToolStripMenuItem(L10n("ContextMenu.Order"));
        pOrder.ImageIndex = CImageHelper.GetIndex("Chart-Order");
        // Each Order sub-command carries an ItemZOrder in its Tag, and Order_Click reads the item
        // arrays from the parent's Tag.
        pOrder.DropDownItems.AddRange(CreateOrderCommands(Order_Click));
        pOrder.DropDown.ImageList = CImageHelper.ImageList;
        pOrder.Tag = aTag;
        aItems.Add(pOrder);

        aMenuItem = [.. aItems];

        return true;
    }

    private void Align_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;

        // The alignment name in the sub-command's Tag is mapped to a ChartAlignment. Any name not
        // listed, including "Left", falls through to Left.
        var eAlign = pSenderItem.Tag!.ToString() switch
        {
            "Center" => ChartAlignment.CenterX,
            "Right" => ChartAlignment.Right,
            "Top" => ChartAlignment.Top,
            "Middle" => ChartAlignment.CenterY,
            "Bottom" => ChartAlignment.Bottom,
            _ => ChartAlignment.Left
        };

        // The packages are read from the parent Align item through OwnerItem, because the
        // sub-command's own Tag holds the alignment name.
        var aPackage = (PackageNode[])pSenderItem.OwnerItem!.Tag!;
        m_pChart.ChartAlign(aPackage, eAlign);
    }

    private void Delete_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;
        var aObject = (object?[])pSenderItem.Tag!;
        // A null slot in the Tag pair becomes an empty array, so DeleteItems always gets two
        // non-null arrays.
        var aPackage = (aObject[0] == null ? [] : (PackageNode[])aObject[0]!);
        var aDependency = (aObject[1] == null ? [] : (DependencyLink[])aObject[1]!);
        DeleteItems(aPackage, aDependency);
    }

    /// <summary>
    /// Deletes packages and dependencies on the server after one confirmation whose wording depends
    /// on how many of each there are. If both arrays are empty, it returns false without asking.
    /// </summary>
    internal bool DeleteItems(PackageNode[] aPackage, DependencyLink[] aDependency)
    {
        var bUpdate = false;

        try
        {
            if (aPackage.Length != 0 && aDependency.Length != 0)
            {
                var pResult = MessageBox.Show(this, @$"{string.Format(L10n("InfoPopup.DeleteNPackagesNDependencies"), aPackage.Length, aDependency.Length)}", L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (pResult != DialogResult.OK) return false;
            }
            else if (aPackage.Length != 0)
            {
                string sMessage;

                if (aPackage.Length == 1)
                {
                    sMessage = string.Format(L10n("InfoPopup.DeletePackageN"), aPackage[0].Name);
                }
                else
                {
                    sMessage = string.Format(L10n("InfoPopup.DeleteNPackages"), aPackage.Length);
                }

                var pResult = MessageBox.Show(this, @$"{sMessage}", L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (pResult != DialogResult.OK) return false;
            }
            else if (aDependency.Length != 0)
            {
                var sMessage = aDependency.Length == 1 ? L10n("InfoPopup.DeletePackageDependency") : string.Format(L10n("InfoPopup.DeleteNPackageDependencies"), aDependency.Length);

                var pResult = MessageBox.Show(this, @$"{sMessage}", L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                if (pResult != DialogResult.OK) return false;
            }
            else
            {
                return false;
            }

            // bUpdate records that ChartUpdate was turned on, so finally clears it only if the
            // confirmation was passed.
            m_pChart.ChartUpdate = true;
            bUpdate = true;

            // Packages are deleted before dependencies. The first failure stops the run, and items
            // already deleted stay deleted.
            foreach (PackageNode pItem in aPackage)
            {
                if (!DeletePackage(pItem.Name)) return false;
            }

            foreach (DependencyLink pItem in aDependency)
            {
                // Null entries in the dependency array are skipped rather than treated as
                // failures.
                if (pItem != null)
                {
                    if (!DeleteDependency(pItem)) return false;
                }
            }

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDeleteItems"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDeleteItems"), pError);
        }
        finally
        {
            if (bUpdate)
            {
                m_pChart.ChartUpdate = false;
            }
        }

        return false;
    }

    /// <summary>
    /// The dependency is added on the server first, then the link is drawn. The &amp;&amp; chain
    /// stops at the first false, so nothing is drawn if a lookup or the server call fails.
    /// </summary>
    private bool AddDependency(PackageNode pPackageFrom, PackageNode pPackageTo)
    {
        try
        {
            if (Service.PackageGetInfoByName(pPackageFrom.Name, out var pPackage)
                && Service.PackageGetInfoByName(pPackageTo.Name, out var pPackageDepend)
                && Service.PackageAddDependency(pPackage.Id, pPackageDepend.Id)
                && m_pChart.DisplayDependencyLink(pPackageFrom.Name, pPackageTo.Name, false))
            {
                return true;
            }
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotCreatePackageDependency"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotCreatePackageDependency"), pError);
        }

        return false;
    }

    /// <summary>
    /// Only links whose two ends are package nodes are handled. For those, the server dependency is
    /// removed before the link leaves the chart and the chart is marked as modified.
    /// </summary>
    private bool DeleteDependency(DependencyLink pDependency)
    {
        try
        {
            if (pDependency.Org is PackageNode pPackageFrom && pDependency.Dst is PackageNode pPackageTo)
            {
                if (Service.PackageGetInfoByName(pPackageTo.Name, out var pPackage)
                    && Service.PackageGetInfoByName(pPackageFrom.Name, out var pPackageDepend)
                    && Service.PackageRemoveDependency(pPackage.Id, pPackageDepend.Id))
                {
                    pDependency.Remove();
                    m_pChart.Saved = false;
                    return true;
                }
            }
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDeletePackageDependency"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDeletePackageDependency"), pError);
        }

        return false;
    }

    /// <summary>
    /// The package is destroyed on the server before its node is removed from the chart. True needs
    /// the lookup, the destroy and the chart removal all to succeed.
    /// </summary>
    private bool DeletePackage(string packageName)
    {
        try
        {
            if (Service.PackageGetInfoByName(packageName, out var pPackage) && Service.PackageDestroy(pPackage.Id) && m_pChart.RemovePackage(packageName))
            {
                return true;
            }
        }
        catch (ServiceErrorException pError)
        {
            ManageException(string.Format(L10n("ErrorMsg.CannotDeletePackageN"), packageName), pError);
        }
        catch (Exception pError)
        {
            ManageException(string.Format(L10n("ErrorMsg.CannotDeletePackageN"), packageName), pError);
        }

        return false;
    }

    private void Remove_Click(object? sender, EventArgs e)
    {
        m_pChart.RemoveSelected();
    }

    /// <summary>
    /// Linearizes each dependency under one ChartUpdate bracket and stops at the first link the
    /// chart reports it could not linearize.
    /// </summary>
    private void Linearize_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;
        var aDepend = (DependencyLink[])pSenderItem.Tag!;

        m_pChart.ChartUpdate = true;

        foreach (var vDepend in aDepend)
        {
            if (!m_pChart.DependencyLinkLinearize(vDepend)) break;
        }

        m_pChart.ChartUpdate = false;
    }

    private void Order_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;
        var eOrder = (ItemZOrder)pSenderItem.Tag!;

        var aTag = (object?[])pSenderItem.OwnerItem!.Tag!;
        var aPackage = (aTag[0] == null ? [] : (PackageNode[])aTag[0]!);
        var aDepend = (aTag[1] == null ? [] : (DependencyLink[])aTag[1]!);

        m_pChart.ChartOrder(aPackage, aDepend, eOrder);
    }

    /// <summary>
    /// The dialog opens with the first package's current fill colour. On OK every package in the
    /// Tag gets the chosen colour and the chart is marked as modified.
    /// </summary>
    private void Color_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;
        var aPackage = (PackageNode[])pSenderItem.Tag!;
        var pColorDialog = new ColorDialog();

        pColorDialog.Color = aPackage[0].FillColor;

        if (pColorDialog.ShowDialog() == DialogResult.OK)
        {
            foreach (PackageNode pItem in aPackage)
            {
                pItem.FillColor = pColorDialog.Color;
            }

            m_pChart.Saved = false;
        }
    }

    /// <summary>
    /// Builds the menu for empty space. It offers select-all and a submenu with one entry per
    /// package node, each tagged with the package name. Both entries are disabled when the chart
    /// has no packages.
    /// </summary>
    private bool GetEmptyContextMenuItems(out ToolStripItem[] aMenuItem)
    {
        aMenuItem = new ToolStripItem[2];

        var pSelectAllPackages = new ToolStripMenuItem("Select all packages");
        pSelectAllPackages.DropDown.ImageList = CImageHelper.ImageList;
        pSelectAllPackages.Click += pSelectAll_Click;
        aMenuItem[0] = pSelectAllPackages;

        var pSelectPackage = new ToolStripMenuItem("Select package");
        pSelectPackage.DropDown.ImageList = CImageHelper.ImageList;
        aMenuItem[1] = pSelectPackage;

        var aPackageNodes = m_pChart.Packages;
        if (aPackageNodes.Length < 1)
        {
            pSelectAllPackages.Enabled = false;
            pSelectPackage.Enabled = false;
        }
        else
        {
            foreach (var pPackageNode in aPackageNodes)
            {
                var pInt = new ToolStripMenuItem(pPackageNode.Name);
                pInt.Click += pFindObjectOnChart_Click;
                pInt.Tag = pPackageNode.Name;
                pSelectPackage.DropDownItems.Add(pInt);
            }
        }

        return true;
    }

    /// <summary>
    /// Selects every package node. Existing selections are not cleared first.
    /// </summary>
    private void pSelectAll_Click(object? sender, EventArgs e)
    {
        foreach (var pPackageNode in m_pChart.Packages)
        {
            pPackageNode.Selected = true;
        }
    }

    /// <summary>
    /// Selects every package node whose Name equals the tag exactly, using a case-sensitive ordinal
    /// comparison, without deselecting others.
    /// </summary>
    private void pFindObjectOnChart_Click(object? sender, EventArgs e)
    {
        var pSenderItem = (ToolStripMenuItem)sender!;
        var sName = (string)pSenderItem.Tag!;

        foreach (var pPackageNode in m_pChart.Packages)
        {
            if (pPackageNode.Name.Equals(sName))
            {
                pPackageNode.Selected = true;
            }
        }
    }

    /// <summary>
    /// Drops dragged packages at the mouse position converted into chart coordinates. A single item
    /// goes exactly there. Multiple items are spread out as described below.
    /// </summary>
    private void Chart_DragDrop(object? sender, DragEventArgs e)
    {
        var sPosition = m_pChart.PointToClient(new Point(e.X, e.Y));
        var sPositionAddFlow = m_pChart.PointToAddFlow(sPosition);

        var pSingleItemData = (CDragSingleItemData?)e.Data!.GetData(typeof(CDragSingleItemData));

        if (pSingleItemData != null)
        {
            InsertSingleItemData(new DragItemInfo(pSingleItemData.ItemType, pSingleItemData.ItemStructure), false, sPositionAddFlow);
        }
        else
        {
            var pMultipleItemData = (CDragMultipleItemData?)e.Data.GetData(typeof(CDragMultipleItemData));
            foreach (DragItemInfo pItem in pMultipleItemData!.DragItems)
            {
                // Each item is moved on by PackageDistance, truncated to whole units, plus an
                // extra 5 after every success. For example, start (10,10) and distance (150,80)
                // put the first item at (160,90), then (165,95) becomes the base for the second at
                // (315,175).
                sPositionAddFlow = new Point(sPositionAddFlow.X + (int)m_pChart.PackageDistance.Width, sPositionAddFlow.Y + (int)m_pChart.PackageDistance.Height);

                var bResult = InsertSingleItemData(pItem, true, sPositionAddFlow);

                if (bResult)
                {
                    sPositionAddFlow = new Point(sPositionAddFlow.X + 5, sPositionAddFlow.Y + 5);
                }
                else
                {
                    // Stops at the first item that cannot be inserted. Items already dropped stay
                    // on the chart.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Every drag is accepted as a copy. The data type is checked only on drop.
    /// </summary>
    private void Chart_DragEnter(object? sender, DragEventArgs e)
    {
        e.Effect = DragDropEffects.Copy;
    }

    internal PackageChart Chart => m_pChart;

    internal PackageChartToolBar ToolBar => m_pToolBar;

    internal string Version => c_version;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool IsLoading
    {
        get => m_isLoading;
        set => m_isLoading = value;
    }

    internal string l10n(string textId)
    {
        return CL10nHelper.L10n(textId);
    }

    /// <summary>
    /// Uses a nesting counter so that overlapping operations share one wait cursor. For example,
    /// true, true, false leaves the count at 1 and keeps the cursor, and only the final false, back
    /// to 0, restores the default. Extra falses never push the count below 0.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal bool ShowWaitCursor
    {
        get => m_showWaitCursor;
        set
        {
            if (value)
            {
                m_showWaitCursorScope++;
            }
            else
            {
                m_showWaitCursorScope = (m_showWaitCursorScope > 0 ? m_showWaitCursorScope - 1 : 0);
            }

            if (m_showWaitCursorScope > 0)
            {
                // MainForm is called only when the visible state actually changes, not on every
                // nested set.
                if (!m_showWaitCursor)
                {
                    MainForm.ShowWaitCursor();
                    m_showWaitCursor = true;
                }
            }
            else if (m_showWaitCursor)
            {
                MainForm.ShowDefaultCursor();
                m_showWaitCursor = false;
            }
        }
    }

    internal void OnContentChanged()
    {
        if (ContentChanged != null) ContentChanged(this, new EventArgs());
    }

    /// <summary>
    /// Handles only dragged items of type Package that carry a PackageInfo. It returns true only
    /// when the package is drawn and its name is then found in the chart's Package table.
    /// </summary>
    private bool InsertSingleItemData(DragItemInfo sSingleData, bool update, Point sPositionAddFlow)
    {
        if (sSingleData.ItemType == ItemType.Package && sSingleData.ItemStructure is PackageInfo pPackage)
        {
            if (DisplayPackage(pPackage, update, sPositionAddFlow))
            {
                if (m_pChart.Package.Contains(pPackage.Name))
                {
                    _ = (PackageNode?)m_pChart.Package[pPackage.Name];
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Draws the packages that the named package depends on. Placement starts from the pointed
    /// package node, or from (70,70) when none is pointed, and the base layout helpers work it out
    /// from the count, the default node size and PackageDistance, laid out with ObjLayout.Top.
    /// </summary>
    internal bool DisplayPackageDependendies(string packageName)
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            if (Service.PackageGetInfoByName(packageName, out var pPackage) && Service.PackageGetDependencies(pPackage.Id, out var pDepends))
            {
                // find start location
                PackageNode? pStart = null;

                if (m_pChart.PointedItem is PackageNode)
                {
                    pStart = (PackageNode)m_pChart.PointedItem;
                }

                var aStart = (pStart != null ? pStart.Location : new PointF(70, 70));

                // display package dependendies
                var aNext = GetStartLocation(aStart, pDepends.Length, PackageNode.DefaultSize, m_pChart.PackageDistance.Width, m_pChart.PackageDistance.Height, ObjLayout.Top);

                foreach (PackageInfo pItem in pDepends)
                {
                    // Each dependency is drawn with its own links through DisplayPackage. The
                    // first failure ends the method with false.
                    if (!DisplayPackage(pItem, true, aNext)) return false;

                    aNext = GetNextLocation(aNext, PackageNode.DefaultSize, m_pChart.PackageDistance.Width, m_pChart.PackageDistance.Height, ObjLayout.Top);
                }
            }

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackageDependencies"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayPackageDependencies"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Same as DisplayPackageDependendies but for packages that depend on the named one, laid out
    /// with ObjLayout.Bottom instead of Top.
    /// </summary>
    internal bool DisplayDependendPackages(string packageName)
    {
        try
        {
            ShowWaitCursor = true;
            m_pChart.ChartUpdate = true;

            if (Service.PackageGetInfoByName(packageName, out var pPackage) && Service.PackageGetDependendPackages(pPackage.Id, out var pDepends))
            {
                // find start location
                PackageNode? pStart = null;

                if (m_pChart.PointedItem is PackageNode)
                {
                    pStart = (PackageNode)m_pChart.PointedItem;
                }

                var aStart = (pStart != null ? pStart.Location : new PointF(70, 70));

                // display depend packages
                var aNext = GetStartLocation(aStart, pDepends.Length, PackageNode.DefaultSize, m_pChart.PackageDistance.Width, m_pChart.PackageDistance.Height, ObjLayout.Bottom);

                foreach (PackageInfo pItem in pDepends)
                {
                    if (!DisplayPackage(pItem, true, aNext)) return false;

                    aNext = GetNextLocation(aNext, PackageNode.DefaultSize, m_pChart.PackageDistance.Width, m_pChart.PackageDistance.Height, ObjLayout.Bottom);
                }
            }

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayDependendPackages"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotDisplayDependendPackages"), pError);
        }
        finally
        {
            m_pChart.ChartUpdate = false;
            ShowWaitCursor = false;
        }

        return false;
    }

    /// <summary>
    /// Looks the package up by id and then draws it. Either step returning false makes the result
    /// false.
    /// </summary>
    private bool DisplayPackage(string packageId, bool update, PointF sPositionAddFlow)
    {
        if (!Service.PackageGetInfo(packageId, out var pPackage) || !DisplayPackage(pPackage, update, sPositionAddFlow)) return false;

        return true;
    }

    /// <summary>
    /// Draws or updates the node, then a link to each package it depends on and a link from each
    /// package that depends on it. DisplayDependencyLink's return value is not checked, but a
    /// failed service lookup makes the method return false after the node has already been drawn.
    /// </summary>
    private bool DisplayPackage(PackageInfo sPackage, bool update, PointF sPositionAddFlow)
    {
        if (!m_pChart.DisplayPackageNode(sPackage.Name, sPackage.DisplayName, sPackage.Description, update, sPositionAddFlow)) return false;

        // display package dependencies
        if (!Service.PackageGetDependencies(sPackage.Id, out var pDepends)) return false;

        foreach (PackageInfo pItem in pDepends)
        {
            m_pChart.DisplayDependencyLink(sPackage.Name, pItem.Name, true);
        }

        // display depend packages
        if (!Service.PackageGetDependendPackages(sPackage.Id, out var pDepends2)) return false;

        foreach (PackageInfo pItem in pDepends2)
        {
            m_pChart.DisplayDependencyLink(pItem.Name, sPackage.Name, true);
        }

        return true;
    }

    /// <summary>
    /// Returns an index into the chart's image list, or -1 when images are off, no image is found,
    /// or anything throws. The package node image is added once and its index is cached on the
    /// chart.
    /// </summary>
    internal int GetImageIndex(string imageId)
    {
        if (!m_pChart.ShowImages) return -1;

        try
        {
            Image? pImage = null;

            if (imageId == PackageNode.ImageId)
            {
                if (m_pChart.ImageIndexPackageNode > -1) return m_pChart.ImageIndexPackageNode;

                pImage = CImageHelper.GetImage(imageId);
            }
            else
            {
                // Other image ids are taken from the shared CImageHelper cache if present.
                // Otherwise they are fetched from the service and added to that cache.
                if (CImageHelper.Contains(imageId))
                {
                    pImage = CImageHelper.GetImage(imageId);
                }
                else
                {
                    Service.ServiceGetImage(imageId, out pImage);
                    CImageHelper.AddImage(imageId, pImage);
                }
            }

            if (pImage != null)
            {
                m_pChart.Images.Add(pImage);

                // The new image is the last entry, so its index is Count - 1. For example, a list
                // of 4 images gives index 3.
                var iIndex = m_pChart.Images.Count - 1;

                if (imageId == PackageNode.ImageId)
                {
                    m_pChart.ImageIndexPackageNode = iIndex;
                }

                return iIndex;
            }
            else
            {
                return -1;
            }
        }
        catch
        {
            return -1;
        }
    }

    /// <summary>
    /// Looks up the package chart object type on every read and returns its id for ObjectCreate.
    /// </summary>
    private string PackageChartTypeId
    {
        get
        {
            Service.ObjTypeGetInfoByName(Service.PackageChart, out var pType);
            return pType.Id;
        }
    }

    /// <summary>
    /// Serializes the chart with XmlChartWriter and writes it as a new content version. It first
    /// creates a new content object when a name is requested or none is stored yet; otherwise it
    /// reuses the latest version's names.
    /// </summary>
    private bool ChartSave(bool askForFileName)
    {
        ProgressDialog? pProgressDialog = null;

        try
        {
            string sFileName, sObjectName, sDescription;

            if (askForFileName || m_chartObjectId == null || string.IsNullOrEmpty(m_chartObjectId))
            {
                // check if current folder is set
                if (Service.CurrentFolder == null || string.IsNullOrEmpty(Service.CurrentFolder))
                {
                    var pChooseFolderDialog = new CurrentFolderSetTreeDialog();

                    if (pChooseFolderDialog.ShowDialog() != DialogResult.OK) return false;
                }

                // ask for content name
                var pGetNameDialog = new ObjectGetNameDialog();
                pGetNameDialog.ObjectName = Title;
                if (pGetNameDialog.ShowDialog() != DialogResult.OK) return false;

                sObjectName = pGetNameDialog.ObjectName;
                sFileName = pGetNameDialog.VaultName;

                // create new content object
                Service.ObjectCreate(Service.CurrentFolder, sObjectName, PackageChartTypeId, string.Empty, out var pObject);
                // The new object id is stored right away, so later saves target this object even
                // if the write below fails.
                m_chartObjectId = pObject.Id;
                sDescription = pObject.Description;
            }
            else
            {
                if (!Service.FileGetContentVersions(m_chartObjectId, out var pVersions)) return false;

                // The last element of the version list is used as the latest version. For example,
                // with 3 versions it is index 2, whose vault name, file name and description are
                // reused.
                var pVersionLast = pVersions[pVersions.Length - 1];
                sFileName = pVersionLast.VaultName;
                sObjectName = pVersionLast.FileName;
                sDescription = pVersionLast.Description;
            }

            // create progress dialog
            pProgressDialog = new ProgressDialog(sObjectName);
            pProgressDialog.Show();
            pProgressDialog.TopLevel = true;
            ShowWaitCursor = true;

            // create content version
            byte[] aBytes;
            // The XML is written into memory and copied out with ToArray before the stream is
            // disposed, because FileWrite takes the whole content as a byte array.
            var pMemoryStream = new MemoryStream();
            using (pMemoryStream)
            {
                var pWriter = new XmlChartWriter(m_pChart);
                pWriter.Write(pMemoryStream);
                aBytes = pMemoryStream.ToArray();
                pMemoryStream.Close();
            }

            if (!Service.FileWrite(m_chartObjectId, sDescription, sFileName, sObjectName, aBytes, false, pProgressDialog.UpdateProgress, out var pVersion)) return false;

            Title = sObjectName;
            // Only a successful write updates the title and marks the chart as saved.
            m_pChart.Saved = true;

            return true;
        }
        catch (ServiceErrorException pError)
        {
            ManageException(L10n("ErrorMsg.CannotSaveChart"), pError);
        }
        catch (Exception pError)
        {
            ManageException(L10n("ErrorMsg.CannotSaveChart"), pError);
        }
        finally
        {
            // As in LoadChart, the progress dialog and the wait cursor are released together only
            // when the dialog was created, because the cursor is turned on only after it.
            if (pProgressDialog != null)
            {
                pProgressDialog.Close();
                ShowWaitCursor = false;
            }
        }

        return false;
    }

    private Panel m_pPanelChartPlaceholder = null!;
    private PackageChart m_pChart = null!;
    private PackageChartToolBar m_pToolBar = null!;
    private const string c_version = "1.0.0";
    private bool m_isLoading;
    /// <summary>
    /// Id of the stored content object behind this chart. It stays unset until LoadChart succeeds
    /// or ChartSave creates an object, and while unset, Save behaves like SaveAs.
    /// </summary>
    private string m_chartObjectId = null!;
    /// <summary>
    /// Whether MainForm currently shows the wait cursor. m_showWaitCursorScope counts how many
    /// ShowWaitCursor = true calls are still open.
    /// </summary>
    private bool m_showWaitCursor;
    private int m_showWaitCursorScope;
}
