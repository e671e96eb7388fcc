/*
 * Shows the server's number ranges in a read-only DevExpress tree and lets the user create,
 * delete, refresh and open them. The titled constructor builds the tree and toolbar into the
 * designer panels, and the Load event then fetches the list through Service and adds one node per
 * range. Each node's Tag holds its NumberRangeInfo, and aRangeList holds the same objects in node
 * order. Toolbar buttons, the right-click menu and double-click all act on that Tag or on the
 * focused node. Refresh clears the nodes and reloads everything from the server.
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

namespace RaltaDor.IceNet.Client.Studio.Controls.NumberRangeNavigator
{
    public partial class NumberRangeNavigator : BaseControl, INumberRangeNavigator
    {
        /// <summary>
        /// Tree, columns and toolbar are created in code by InitializeTreeControl and
        /// DisplayToolBar, not by the designer, so they stay null when the parameterless
        /// constructor is used.
        /// </summary>
        private TreeList             m_pTree;
        private TreeListColumn       m_pColumnName;
        private TreeListColumn       m_pColumnDisplayName;
        private TreeListColumn       m_pColumnDescription;
        private TreeListColumn       m_pColumnMin;
        private TreeListColumn       m_pColumnMax;

        // this contains the number range information from the server
        private List<NumberRangeInfo> aRangeList = new List<NumberRangeInfo>();
        private ToolStripButton m_tbbtnDelete;
        private ToolStripButton m_tbbtnNew;
        private ToolStripButton m_tbbtnRefresh;
        private ToolStrip       m_tbNumRanges;

        /// <summary>
        /// Icon for this control; it uses the same image key as the tree nodes and the New button.
        /// </summary>
        public override Image Image
        {
            get
            {
                return CImageHelper.GetImage("System-FileVersions");
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because the tree and toolbar are added into
        /// panelTreeContainer and m_panelBackground, which it creates.
        /// </summary>
        public NumberRangeNavigator(string title) : base(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(NumberRangeNavigator).Name, title)
        {
            InitializeComponent();

            // initialize the tree control
            InitializeTreeControl();

            // initialize the toolbar
            DisplayToolBar();

            // remaining space is for the tree
            this.panelTreeContainer.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Builds only the designer panels, without tree, toolbar or their handlers.
        /// </summary>
        public NumberRangeNavigator()
        {
            InitializeComponent();
        }

        private void InitializeTreeControl()
        {
            m_pTree   = TreeCreator.CreateTree();

            m_pColumnName         = new TreeListColumn();
            m_pColumnDisplayName  = new TreeListColumn();
            m_pColumnDescription  = new TreeListColumn();
            m_pColumnMin          = new TreeListColumn();
            m_pColumnMax          = new TreeListColumn();

            // Node dragging is switched off below, so AllowDrop does not let rows be moved.
            m_pTree.AllowDrop = true;
            m_pTree.Dock      = DockStyle.Fill;

            // show imagelist menu icons
            m_pTree.StateImageList = CImageHelper.ImageList;

            m_pTree.OptionsCustomization.AllowFilter = false;

            TreeListOptionsDragAndDrop dragDropOptions = m_pTree.OptionsDragAndDrop;
            dragDropOptions.DragNodesMode  = DragNodesMode.None;
            dragDropOptions.ExpandNodeOnDrag = false;

            // hide tree root node
            TreeListOptionsView optionsView = m_pTree.OptionsView;
            optionsView.ShowRoot         = false;
            optionsView.ShowIndicator    = false;
            optionsView.ShowHorzLines    = false;
            optionsView.ShowVertLines    = false;

            // define columns of tree
            m_pColumnName.Caption         = L10n("General.Name");
            // VisibleIndex sets the on-screen order only; the order passed to AddRange below
            // decides the data slot of each column, which InsertNumberRange fills (slot 0 is Name,
            // 4 is Max).
            m_pColumnName.VisibleIndex    = 1;
            m_pColumnDisplayName.Caption  = L10n("General.DisplayName");
            m_pColumnDisplayName.VisibleIndex = 2;
            m_pColumnDescription.Caption  = L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 3;
            m_pColumnMin.Caption          = L10n("General.Min");
            m_pColumnMin.VisibleIndex = 4;
            m_pColumnMax.Caption          = L10n("General.Max");
            m_pColumnMax.VisibleIndex     = 5;

            // The order here must match the columns array in InsertNumberRange and the
            // FocusedNode[0] read in Delete_Click, which expects the name in slot 0.
            m_pTree.Columns.AddRange(new TreeListColumn[] { m_pColumnName, m_pColumnDisplayName, m_pColumnDescription, m_pColumnMin, m_pColumnMax });
            
            // create event manager to adjust tree view behaviour
            CTreeEventManager EventManager = new CTreeEventManager(m_pTree);
            // Right clicks on a node and on empty space share one handler; it tells them apart by
            // whether the node and its Tag are present.
            EventManager.DoubleClick           += new TreeNodeEventHandler(Tree_DoubleClick);
            EventManager.NodeMouseUp           += new TreeNodeEventHandler(Tree_NodeMouseUp);
            EventManager.NodeMouseUpEmptySpace += new TreeNodeEventHandler(Tree_NodeMouseUp);
            // Every attempt to open a cell editor is cancelled, so the grid stays read-only.
            m_pTree.ShowingEditor              += new CancelEventHandler(Tree_ShowingEditor);

            this.panelTreeContainer.Controls.Add(m_pTree);
        }

        /// <summary>
        /// Builds the New, Delete and Refresh buttons, which call the same handlers as the context
        /// menu.
        /// </summary>
        private void DisplayToolBar()
        {
            m_tbNumRanges = new ToolStrip();

            m_tbbtnDelete = new ToolStripButton();
            m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeleteNumberRange");
            m_tbbtnDelete.Image = CImageHelper.GetImage("System-Delete");
            m_tbbtnDelete.Click += new EventHandler(Delete_Click);

            m_tbbtnNew = new ToolStripButton();
            m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreateNumberRange");
            m_tbbtnNew.Image = CImageHelper.GetImage("System-FileVersions");
            m_tbbtnNew.Click += new EventHandler(NumberRangeCreate_Click);

            m_tbbtnRefresh = new ToolStripButton();
            m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
            m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
            m_tbbtnRefresh.Click += new EventHandler(Refresh_Click);

            m_tbNumRanges.Items.AddRange(new ToolStripItem[] { m_tbbtnNew, m_tbbtnDelete, m_tbbtnRefresh });

            // The toolbar is added to the background panel after the fill-docked tree container,
            // so WinForms docks the toolbar first and the tree takes the remaining space.
            m_panelBackground.Controls.Add(m_tbNumRanges);
        }

        private void Tree_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
        {
            // Only the right button opens a menu; other buttons are ignored.
            if (e.Button == MouseButtons.Right)
            {
                // A new menu is built on every right click, with its items chosen by what was
                // clicked.
                ContextMenuStrip pContextMenu = new ContextMenuStrip();
                // Needed so the ImageIndex values below resolve against the shared image list.
                pContextMenu.ImageList = CImageHelper.ImageList;
                
                // define default menu commands
                ToolStripMenuItem pRefresh = new ToolStripMenuItem(L10n("ToolTip.Refresh"));
                pRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");
                pRefresh.Click += new EventHandler(Refresh_Click);

                ToolStripMenuItem pCreateNumberRange = new ToolStripMenuItem(L10n("ContextMenu.CreateNumberRange"));
                pCreateNumberRange.ImageIndex = CImageHelper.GetIndex("System-FileVersions");
                pCreateNumberRange.Click += new EventHandler(NumberRangeCreate_Click);

                // check for selected node
                if (e.Node != null && e.Node.Tag != null)
                {
                    // reset current tree selection (fix DevExpress specific 'select all' bug)
                    m_pTree.Selection.Clear();

                    // select current node for navigation
                    m_pTree.FocusedNode = e.Node;

                    // The node is stored in the item's Tag so pShowDetails_Click can reach its
                    // NumberRangeInfo without using the focus.
                    ToolStripMenuItem pDetails = new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
                    pDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                    pDetails.Click += new EventHandler(pShowDetails_Click);
                    pDetails.Tag = e.Node;

                    ToolStripMenuItem pDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
                    pDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
                    // Delete_Click works on FocusedNode, not on this Tag; the focus set just above
                    // makes the two the same node.
                    pDelete.Click += new EventHandler(Delete_Click);
                    pDelete.Tag = e.Node;

                    pContextMenu.Items.Add(pDetails);
                    pContextMenu.Items.Add(pDelete);
                    pContextMenu.Items.Add(new ToolStripSeparator());
                    pContextMenu.Items.Add(pCreateNumberRange);
                    pContextMenu.Items.Add(pRefresh);
                }
                else
                {
                    // Empty space, or a node without a Tag, offers only the actions that need no
                    // selected range.
                    pContextMenu.Items.AddRange(new ToolStripMenuItem[] { pCreateNumberRange, pRefresh });
                }

                if (pContextMenu.Items.Count > 0)
                {
                    // convert control coordinates into screen coordinates
                    pContextMenu.Show(this.PointToScreen(new Point(e.X, e.Y)));
                }
            }
        }

        /// <summary>
        /// Shared by the toolbar button and the context menu; both act on the focused node.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_pTree.FocusedNode != null)
                {
                    TreeListNode pTreeListNode = m_pTree.FocusedNode;
                    int position = m_pTree.Nodes.IndexOf(pTreeListNode);
                    // Reads the entry from the node's Tag, so the display order of the rows does
                    // not matter.
                    NumberRangeInfo info = (NumberRangeInfo)pTreeListNode.Tag;
                   
                    // retrieve the name
                    string sName = (string)m_pTree.FocusedNode[0];
                   
                    // The user must confirm with Yes; any other answer leaves server, tree and
                    // list unchanged.
                    if (MessageBox.Show(this, string.Format(L10n("InfoPopup.DeleteNumberRange"), sName), 
                        L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The server delete runs before the local removal, so if it throws, the
                        // node and the list entry stay and the catch blocks report the error.
                        Service.NumberRangeDelete(info.Id);
                        m_pTree.Nodes.Remove(m_pTree.FocusedNode);
                        
                        // Removes by reference, using the same object the node's Tag holds, so the
                        // index is not needed.
                        aRangeList.Remove(info);
                    }
                }
                else
                {
                    MessageBox.Show("Please select a number range!");
                }
            }
            catch (ServiceErrorException ex)
            {
                // Server errors show the ErrorMessage entry from the service result instead of the
                // exception text.
                MessageBox.Show("Can't delete the number range: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {   
                MessageBox.Show("Can't delete the number range: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// Reached only from the context menu, whose item Tag holds the clicked TreeListNode; its
        /// own Tag holds the range.
        /// </summary>
        private void pShowDetails_Click(object sender, EventArgs e)
        {
            var info = (NumberRangeInfo)((TreeListNode)((ToolStripMenuItem)sender).Tag).Tag;
            ShowDetails(info);
        }

        private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
        {
            // Casts the node's Tag directly; every node made by InsertNumberRange carries a
            // NumberRangeInfo there.
            ShowDetails((NumberRangeInfo)e.Node.Tag);
        }

        /// <summary>
        /// Opened from the toolbar and the context menu; a dialog result other than OK adds
        /// nothing.
        /// </summary>
        private void NumberRangeCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // show create number range dialog
                NumberRangeCreateDialog Dialog = new NumberRangeCreateDialog();
                if (Dialog.ShowDialog() == DialogResult.OK)
                {
                    // The range comes from the dialog; this method does not call Service itself,
                    // it only shows the returned entry.
                    NumberRangeInfo info = Dialog.NumberRangeInfo;
                    // InsertNumberRange appends at the end, so IndexOf gives the last position and
                    // Insert keeps aRangeList in node order: with 3 ranges shown the node lands at
                    // index 3 and the info is inserted at 3.
                    int imageIndex = CImageHelper.GetIndex("System-FileVersions");

                    // insert new number range
                    TreeListNode pTreeListNode = InsertNumberRange(info, imageIndex);

                    // get the index of the node
                    int position = m_pTree.Nodes.IndexOf(pTreeListNode);

                    // add info to the internal list
                    aRangeList.Insert(position, info);
                }
            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't create new profile: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't create new profile: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// Reloads from the server, so any ranges changed elsewhere appear and local edits are
        /// replaced.
        /// </summary>
        private void Refresh_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// The style is applied before the first fill, so loaded nodes are drawn with the theme.
        /// </summary>
        private void NumberRangeNavigator_Load(object sender, EventArgs e)
        {
            // apply theme to tree
            StyleExtender.ApplyStyle(this);

            // fill root nodes with values retrieved from parent
            FillNumberRange();
        }

        /// <summary>
        /// Adds nodes without clearing the tree, so calling it on a filled tree would show every
        /// range twice; RefreshAll clears the nodes first, and on Load the tree is still empty.
        /// </summary>
        private void FillNumberRange()
        {
            try
            {
                // Node adds are batched inside an unbound load; the finally block ends it even
                // when the service call or AddRange fails, so the tree is not left in load mode.
                m_pTree.BeginUnboundLoad();

                // get the number ranges from the server
                NumberRangeInfo[] numRanges = null;

                // The list is replaced only after this call returns, so a server error keeps the
                // old aRangeList while the tree still shows whatever nodes it had.
                Service.NumberRangeGetList(out numRanges);
                    
                // copy to internal list
                aRangeList.Clear();
                // A null array from the service makes AddRange throw, which the general catch
                // reports as an unexpected error.
                aRangeList.AddRange(numRanges);
                
                int imageIndex = CImageHelper.GetIndex("System-FileVersions");
                
                // fill in the values
                foreach (NumberRangeInfo info in aRangeList)
                {
                    InsertNumberRange(info, imageIndex);
                }

            }
            catch (ServiceErrorException ex)
            {
                MessageBox.Show("Can't show number ranges: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't show number ranges: " + ex.Message, "Unexpected error:");
            }
            finally
            {
                m_pTree.EndUnboundLoad();
                m_pTree.Update();
            }
        }

        /// <summary>
        /// Opens a new ItemDetailsControl in the main frame's element view, passing the range's Id
        /// in both id positions.
        /// </summary>
        private void ShowDetails(NumberRangeInfo sNumberRangeInfo)
        {
            var item = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame,
                typeof(ItemDetailsControl).Name, sNumberRangeInfo.Id, ItemType.NumberRange, sNumberRangeInfo.Id);
            ControlsConfig.Settings.MainFrame.DisplayControl(item, DisplayStyle.ElementView);
        }

        /// <summary>
        /// Clears the nodes in their own load block before refilling; aRangeList is reset inside
        /// FillNumberRange.
        /// </summary>
        private void RefreshAll()
        {
	        m_pTree.BeginUnboundLoad();
	        m_pTree.ClearNodes();
	        m_pTree.EndUnboundLoad();

            // fill in the values
            FillNumberRange();
        }

        /// <summary>
        /// Appends one top-level node (parent id -1) and returns it so callers can find its
        /// position. The same image index fills the image and state-image arguments.
        /// </summary>
        private TreeListNode InsertNumberRange(NumberRangeInfo info, int imageIndex)
        {
            object[] columns = new object[5];
            columns[0] = info.Name;
            columns[1] = info.DisplayName;
            columns[2] = info.Description;
            // A negative bound means there is no limit and is shown as "-/-": MinValue -1 gives
            // "-/-", while MaxValue 5000 gives "5000".
            columns[3] = info.MinValue < 0 ? "-/-" : info.MinValue.ToString();
            columns[4] = info.MaxValue < 0 ? "-/-" : info.MaxValue.ToString();
            TreeListNode pTreeListNode = m_pTree.AppendNode(columns, -1, imageIndex, -1, imageIndex);
            // This Tag is what delete, details and double-click read back, so every node made here
            // carries its NumberRangeInfo.
            pTreeListNode.Tag = info;

            return pTreeListNode;
        }
    }
}
