/*
 * Shows the qualifications returned by the data service as rows in a read-only tree and lets the
 * user create, delete, refresh and open details for them. On load, FillQualifications asks the
 * service for the list and appends one root node per entry, storing the QualificationInfo in the
 * node's Tag. The toolbar and the right-click menu call the same create, delete and refresh
 * handlers. aAuthList is updated alongside the root nodes: it is replaced on fill, inserted into
 * on create and removed from on delete. Details open as a separate ItemDetailsControl tab in the
 * main frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.QualificationNavigator;

public class QualificationNavigator : BaseControl, IQualificationNavigator
{
    /// <summary>
    /// Builds the full navigator. The order matters: InitializeComponent creates both panels, and
    /// then InitializeTreeControl and DisplayToolBar add the tree and the toolbar into those
    /// panels.
    /// </summary>
    public QualificationNavigator(string title) : base(
        ControlsConfig.Settings.DataService,
        ControlsConfig.Settings.MainFrame,
        typeof(QualificationNavigator).Name, title)
    {
        InitializeComponent();
        InitializeTreeControl();
        DisplayToolBar();
        panelTreeContainer.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Builds only the designer layout. No tree, columns or toolbar are created here.
    /// </summary>
    public QualificationNavigator()
    {
        InitializeComponent();
    }

    #region members

    private TreeList m_pTree;

    private TreeListColumn m_pColumnName;

    private TreeListColumn m_pColumnDisplayName;

    private TreeListColumn m_pColumnDescription;

    private ToolStripButton m_tbbtnDelete;

    private ToolStripButton m_tbbtnNew;

    private ToolStripButton m_tbbtnRefresh;

    private ToolStrip m_tbQualifications;

    private IContainer components;

    private Panel m_panelBackground;

    private Panel panelTreeContainer;

    /// <summary>
    /// Holds the same QualificationInfo objects that sit in the root nodes' Tags, in the same order
    /// as the root nodes.
    /// </summary>
    private readonly List<QualificationInfo> aAuthList = new List<QualificationInfo>();

    #endregion

    /// <summary>
    /// Tab or header icon, taken from the shared image helper under the same key that the tree rows
    /// use.
    /// </summary>
    public override Image Image => CImageHelper.GetImage("System-Qualification");

    /// <summary>
    /// Initialize the tree control
    /// </summary>
    private void InitializeTreeControl()
    {
        // Creates the tree and its columns. The columns are added in Name, DisplayName,
        // Description order, which is the order of the value arrays passed to AppendNode in
        // FillQualifications and QualificationCreate_Click.
        m_pTree = TreeCreator.CreateTree();
        m_pColumnName = new TreeListColumn();
        m_pColumnDisplayName = new TreeListColumn();
        m_pColumnDescription = new TreeListColumn();
        m_pTree.AllowDrop = true;
        m_pTree.Dock = DockStyle.Fill;
        //
        // Tree
        //
        m_pTree.StateImageList = CImageHelper.ImageList;
        m_pTree.OptionsCustomization.AllowFilter = false;
        // Nodes cannot be dragged, so the row order only changes through fill, create and delete.
        m_pTree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.None;
        m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;
        // All rows are root-level nodes, so no root lines or expand buttons are shown.
        m_pTree.OptionsView.ShowRoot = false;
        m_pTree.OptionsView.ShowIndicator = false;
        m_pTree.OptionsView.ShowHorzLines = false;
        m_pTree.OptionsView.ShowVertLines = false;
        //
        // ColumnName
        //
        m_pColumnName.Caption = BaseControl.L10n("General.Name");
        m_pColumnName.VisibleIndex = 1;
        //
        // ColumnDisplayName
        //
        m_pColumnDisplayName.Caption = BaseControl.L10n("General.DisplayName");
        m_pColumnDisplayName.VisibleIndex = 2;
        //
        // ColumnDescription
        //
        m_pColumnDescription.Caption = BaseControl.L10n("General.Description");
        m_pColumnDescription.VisibleIndex = 3;
        //
        // Add columns
        //
        m_pTree.Columns.AddRange(new[] { m_pColumnName, m_pColumnDisplayName, m_pColumnDescription });
        // Right-clicks on a node and on empty space both go to Tree_NodeMouseUp, which tells them
        // apart by whether a tagged node was hit.
        var eventManager = new CTreeEventManager(m_pTree);
        eventManager.DoubleClick += Tree_DoubleClick;
        eventManager.NodeMouseUp += Tree_NodeMouseUp;
        eventManager.NodeMouseUpEmptySpace += Tree_NodeMouseUp;
        m_pTree.ShowingEditor += Tree_ShowingEditor;
        // panelTreeContainer must already exist, which is why the constructor calls
        // InitializeComponent first.
        panelTreeContainer.Controls.Add(m_pTree);
    }

    /// <summary>
    /// Cancels every in-place editor, so the cells can never be edited directly.
    /// </summary>
    private void Tree_ShowingEditor(object sender, CancelEventArgs e)
    {
        e.Cancel = true;
    }

    /// <summary>
    /// Handles clicks using the right mouse-button on the tree-control
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for this event</param>
    private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
    {
        // Builds a new menu on each right-click. A tagged node gets Details, Delete, a separator,
        // Create and Refresh; empty space gets only Create and Refresh.
        if (e.Button == MouseButtons.Right)
        {
            var cMenu = new ContextMenuStrip();
            //context menu with TreeImageList
            cMenu.ImageList = CImageHelper.ImageList;
            var tsmRefresh = new ToolStripMenuItem(L10n("ToolTip.Refresh"));
            tsmRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");
            tsmRefresh.Click += Refresh_Click;
            var tsmCreateQualification = new ToolStripMenuItem(L10n("ContextMenu.CreateQualification"));
            tsmCreateQualification.ImageIndex = CImageHelper.GetIndex("System-Qualification");
            tsmCreateQualification.Click += QualificationCreate_Click;
            if (e.Node != null && e.Node.Tag != null)
            {
                // uncheck multiselection because user right-clicked somewhere else (usability)
                m_pTree.Selection.Clear();
                m_pTree.FocusedNode = e.Node;
                var tsmDetails = new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
                tsmDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                tsmDetails.Click += pShowDetails_Click;
                // pShowDetails_Click reads the node back from this Tag.
                tsmDetails.Tag = e.Node;
                var tsmDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
                tsmDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
                tsmDelete.Click += Delete_Click;
                tsmDelete.Tag = e.Node;
                cMenu.Items.Add(tsmDetails);
                cMenu.Items.Add(tsmDelete);
                cMenu.Items.Add(new ToolStripSeparator());
                cMenu.Items.Add(tsmCreateQualification);
                cMenu.Items.Add(tsmRefresh);
            }
            else
            {
                cMenu.Items.AddRange(new ToolStripItem[] { tsmCreateQualification, tsmRefresh });
            }

            if (cMenu.Items.Count > 0)
            {
                cMenu.Show(PointToScreen(new Point(e.X, e.Y)));
            }
        }
    }

    /// <summary>
    /// Show the details-page of the selected Qualification
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for this event</param>
    private void pShowDetails_Click(object sender, EventArgs e)
    {
        // Unwraps two Tags: the menu item holds the TreeListNode, and the node holds the
        // QualificationInfo set when it was appended.
        var authRuleInfo = (QualificationInfo)((TreeListNode)((ToolStripMenuItem)sender).Tag).Tag;
        ShowDetails(authRuleInfo);
    }

    /// <summary>
    /// Show details page for selected node
    /// </summary>
    /// <param name="sQualificationInfo">Node to show details for</param>
    private void ShowDetails(QualificationInfo sQualificationInfo)
    {
        // Passes the qualification Id in two argument positions along with ItemType.QUALIFICATION,
        // then hands the new control to the main frame to show as a tab.
        IItemDetailsControl pControl = new ItemDetailsControl(
            ControlsConfig.Settings.DataService,
            ControlsConfig.Settings.MainFrame,
            typeof(ItemDetailsControl).Name,
            sQualificationInfo.Id,
            ItemType.QUALIFICATION,
            sQualificationInfo.Id
        );
        ControlsConfig.Settings.MainFrame.DisplayControl(pControl, DisplayStyle.Tab);
    }

    /// <summary>
    /// Handles double clicks on tree nodes (show details)
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">The parameters for this event</param>
    private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
    {
        ShowDetails((QualificationInfo)e.Node.Tag);
    }

    /// <summary>
    /// Displays the toolbar
    /// </summary>
    private void DisplayToolBar()
    {
        // Buttons are shown in New, Delete, Refresh order. Each one shares its handler with the
        // matching context-menu entry.
        m_tbQualifications = new ToolStrip();
        m_tbbtnDelete = new ToolStripButton();
        m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeleteQualification");
        m_tbbtnDelete.Image = CImageHelper.GetImage("System-Delete");
        m_tbbtnDelete.Click += Delete_Click;
        m_tbbtnNew = new ToolStripButton();
        m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreateQualification");
        m_tbbtnNew.Image = CImageHelper.GetImage("System-Qualification");
        m_tbbtnNew.Click += QualificationCreate_Click;
        m_tbbtnRefresh = new ToolStripButton();
        m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
        m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
        m_tbbtnRefresh.Click += Refresh_Click;
        m_tbQualifications.Items.AddRange(new ToolStripItem[]
        {
            m_tbbtnNew, m_tbbtnDelete, m_tbbtnRefresh
        });
        m_panelBackground.Controls.Add(m_tbQualifications);
    }

    /// <summary>
    /// Refreshes the whole control
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for this event</param>
    private void Refresh_Click(object sender, EventArgs e)
    {
        RefreshAll();
    }

    private void RefreshAll()
    {
        // Empties the tree in its own batch update before reloading. FillQualifications does not
        // clear nodes, so calling it alone would append duplicate rows.
        m_pTree.BeginUnboundLoad();
        m_pTree.ClearNodes();
        m_pTree.EndUnboundLoad();
        FillQualifications();
    }

    /// <summary>
    /// Fills the tree with data
    /// </summary>
    private void FillQualifications()
    {
        try
        {
            // Starts a batch update inside the try so that the finally block can always end it,
            // even if the service call throws.
            m_pTree.BeginUnboundLoad();
            QualificationInfo[] qualificationInfos;
            // The list is cleared and refilled only after this call returns. If the call throws,
            // aAuthList keeps its previous entries even though RefreshAll has already emptied the
            // tree.
            Service.QualificationGetList(out qualificationInfos);
            aAuthList.Clear();
            aAuthList.AddRange(qualificationInfos);
            var index = CImageHelper.GetIndex("System-Qualification");
            foreach (var qualificationinfo in qualificationInfos)
            {
                // Appends a root-level row whose values follow the column order, with the
                // qualification icon index from the shared image list. For example, three returned
                // entries give three rows, and aAuthList then holds those same three objects in
                // the same order.
                var rulenode = m_pTree.AppendNode(new object[]
                {
                    qualificationinfo.Name,
                    qualificationinfo.DisplayName,
                    qualificationinfo.Description
                }, -1, index, -1, index);
                rulenode.Tag = qualificationinfo;
            }

        }
        catch (ServiceErrorException error)
        {
            // Server failures show the ErrorMessage entry of the service result; any other
            // exception shows its Message.
            MessageBox.Show("Can't show Qualifications: " + error.ServiceResult["ErrorMessage"],
                "Server error:");
        }
        catch (Exception error)
        {
            MessageBox.Show("Can't show Qualifications: " + error.Message, "Unexpected error:");
        }
        finally
        {
            // Ends the batch started above and repaints, whether the load succeeded or failed.
            m_pTree.EndUnboundLoad();
            m_pTree.Update();
        }
    }

    /// <summary>
    /// Opens the dialog to add a new Qualification
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for the event</param>
    private void QualificationCreate_Click(object sender, EventArgs e)
    {
        try
        {
            // Acts only when the dialog closes with OK. The new QualificationInfo comes from the
            // dialog, and this method makes no service call itself.
            var qualificationCreateDialog = new QualificationCreateDialog();
            if (qualificationCreateDialog.ShowDialog() == DialogResult.OK)
            {
                var qualificationinfo = qualificationCreateDialog.m_pQualificationInfo;
                var index = CImageHelper.GetIndex("System-Qualification");
                // Appends the new row at the end, set up the same way as in FillQualifications.
                var rulenode = m_pTree.AppendNode(new object[]
                {
                    qualificationinfo.Name,
                    qualificationinfo.DisplayName,
                    qualificationinfo.Description
                }, -1, index, -1, index);
                rulenode.Tag = qualificationinfo;
                // Inserts into aAuthList at the node's root index so the list stays parallel to
                // the tree. For example, with three existing rows the new node's index is 3, so
                // the entry goes to position 3, the end of the list.
                var i = m_pTree.Nodes.IndexOf(rulenode);
                aAuthList.Insert(i, qualificationinfo);
            }
        }
        catch (ServiceErrorException error)
        {
            MessageBox.Show("Can't create new Qualification: " + error.ServiceResult["ErrorMessage"],
                "Server error:");
        }
        catch (Exception error)
        {
            MessageBox.Show("Can't create new Qualification: " + error.Message,
                "Unexpected error:");
        }
    }

    /// <summary>
    /// Deletes a Qualification
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for this event</param>
    private void Delete_Click(object sender, EventArgs e)
    {
        try
        {
            // Works on the focused node, so the toolbar button and the context menu both delete
            // whatever row has focus.
            if (m_pTree.FocusedNode != null)
            {
                var node = m_pTree.FocusedNode;
                var index = m_pTree.Nodes.IndexOf(node);
                // Reads the entry from the node's Tag, set when the node was appended, so the
                // display order of the rows does not matter.
                var authRuleInfo = (QualificationInfo)node.Tag;
                // Column 0 is the Name column. Its value fills the placeholder in the localized
                // confirmation text.
                var rulename = (string)m_pTree.FocusedNode[0];
                if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteQualification"), rulename),
                        L10n("InfoPopup.ConfirmDelete"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The service delete runs first. The row and the list entry are removed only
                    // after it returns, so a failed delete leaves both in place and shows the
                    // error.
                    Service.QualificationDestroy(authRuleInfo.Id);
                    m_pTree.Nodes.Remove(m_pTree.FocusedNode);
                    // The Tag holds the same object that was added to aAuthList by fill or create,
                    // so this removes that entry.
                    aAuthList.Remove(authRuleInfo);
                }
            }
            else
            {
                // Reached from the toolbar when no row has focus.
                MessageBox.Show("Please select a Qualification!");
            }
        }
        catch (ServiceErrorException error)
        {
            MessageBox.Show("Can't delete the Qualification: " + error.ServiceResult["ErrorMessage"],
                "Server error:");
        }
        catch (Exception error)
        {
            MessageBox.Show("Can't delete the Qualification: " + error.Message, "Unexpected error:");
        }
    }

    /// <summary>
    /// Executed after the control is loaded
    /// </summary>
    /// <param name="sender">The sender of this event</param>
    /// <param name="e">Parameters for this event</param>
    private void QualificationNavigator_Load(object sender, EventArgs e)
    {
        // Applies the shared style before loading data. The tree is filled once here; later
        // reloads go through RefreshAll.
        StyleExtender.ApplyStyle(this);
        FillQualifications();
    }

    #region BaseControl overrides

    protected override void Dispose(bool disposing)
    {
        // Only disposes the designer container during an explicit dispose and when it has been
        // assigned.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        // Always lets the base class release its own resources, whichever branch ran.
        base.Dispose(disposing);
    }

    #endregion

    #region Windows form designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.m_panelBackground = new System.Windows.Forms.Panel();
        this.panelTreeContainer = new System.Windows.Forms.Panel();
        this.m_panelBackground.SuspendLayout();
        this.SuspendLayout();
        // 
        // m_panelBackground
        // 
        this.m_panelBackground.Controls.Add(this.panelTreeContainer);
        this.m_panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
        this.m_panelBackground.Location = new System.Drawing.Point(0, 0);
        this.m_panelBackground.Name = "m_panelBackground";
        this.m_panelBackground.Size = new System.Drawing.Size(292, 270);
        this.m_panelBackground.TabIndex = 1;
        // 
        // panelTreeContainer
        // 
        this.panelTreeContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelTreeContainer.Location = new System.Drawing.Point(0, 0);
        this.panelTreeContainer.Name = "panelTreeContainer";
        this.panelTreeContainer.Size = new System.Drawing.Size(292, 270);
        this.panelTreeContainer.TabIndex = 2;
        // 
        // QualificationNavigator
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.m_panelBackground);
        this.Name = "QualificationNavigator";
        this.Size = new System.Drawing.Size(292, 270);
        this.Load += new System.EventHandler(this.QualificationNavigator_Load);
        this.m_panelBackground.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion
}
