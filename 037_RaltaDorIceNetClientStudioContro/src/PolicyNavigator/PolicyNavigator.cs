/*
 * Lists the server's policies in a flat DevExpress tree and lets the user create, delete, refresh,
 * open and drag them. The title constructor builds the tree and toolbar, and the Load event fills
 * the tree from Service.PolicyGetList. Each root node keeps its PolicyInfo in Tag, and aPolicyList
 * holds the same entries in node order. The context menu, toolbar and double-click handlers all
 * read the policy back from a node's Tag. Create and delete change both the tree and aPolicyList,
 * while Refresh clears the nodes and rebuilds both from the server.
 */
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType;

namespace RaltaDor.IceNet.Client.Studio.Controls.PolicyNavigator
{
    /// <summary>
    /// Shows the server's policies as a flat list of root nodes. Delete_Click finds a policy by the
    /// focused node's Tag.
    /// </summary>
    public class PolicyNavigator : BaseControl, IPolicyNavigator
    {
        /// <summary>
        /// Holds the loaded policies in the same order as the root nodes. FillPolicies replaces its
        /// contents, PolicyCreate_Click inserts at the new node's index, and Delete_Click removes
        /// by reference.
        /// </summary>
        private List<PolicyInfo> aPolicyList = new List<PolicyInfo>();
        /// <summary>
        /// Builds only the designer panel, so m_pTree and the toolbar stay unset with this
        /// constructor.
        /// </summary>
        public PolicyNavigator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base receives the shared data service, the main frame and the type name as the
        /// control's identifier.
        /// </summary>
        public PolicyNavigator(string title) : base(ControlsConfig.Settings.DataService,
            ControlsConfig.Settings.MainFrame, typeof(PolicyNavigator).Name, title)
        {
            InitializeComponent();

            // This must run after InitializeComponent, because it adds the tree into m_panelTree,
            // which InitializeComponent creates.
            InitializeTreeControl();
            // The toolbar is added to Controls after the Fill-docked panel. WinForms docks the
            // later control first, so the toolbar takes the top strip and the panel fills what is
            // left.
            DisplayToolBar();
        }

        private void InitializeTreeControl()
        {
            m_pTree = TreeCreator.CreateTree();
            m_pColumnName = new TreeListColumn();
            m_pColumnDescription = new TreeListColumn();
            m_pColumnPolicyClassName = new TreeListColumn();

            // 
            // m_pTree
            // 
            m_pTree.AllowDrop = true;
            m_pTree.Dock = DockStyle.Fill;
            // State images come from the shared image list, which is what the policy icon passed
            // to AppendNode in the state-image slot draws from.
            m_pTree.StateImageList = CImageHelper.ImageList;

            m_pTree.OptionsCustomization.AllowFilter = false;

            // With node dragging off, rows are never moved inside the tree. Drags are only
            // reported through CTreeEventManager as a policy payload for other controls.
            m_pTree.OptionsDragAndDrop.DragNodesMode = DragNodesMode.None;
            m_pTree.OptionsDragAndDrop.ExpandNodeOnDrag = false;

            m_pTree.OptionsBehavior.Editable = false;

            // Together with the root-only nodes, hiding root lines makes the tree look like a
            // plain list.
            m_pTree.OptionsView.ShowRoot = false;
            m_pTree.OptionsView.ShowIndicator = false;
            m_pTree.OptionsView.ShowHorzLines = false;
            m_pTree.OptionsView.ShowVertLines = false;
            
            // 
            // m_pColumnName
            // 
            m_pColumnName.Caption = L10n("General.Name");
            // VisibleIndex only sets the display order, which is Name (1), PolicyClass (2),
            // Description (3). Values in AppendNode arrays follow the order of the Columns
            // collection instead: Name, Description, PolicyClass.
            m_pColumnName.VisibleIndex = 1;
            // 
            // m_pColumnDescription
            // 
            m_pColumnDescription.Caption = L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 3;
            //
            // m_pColumnPolicyClassName
            //
            m_pColumnPolicyClassName.Caption = L10n("General.PolicyClass");
            m_pColumnPolicyClassName.VisibleIndex = 2;

            //
            // m_pColumns
            //
            m_pTree.Columns.AddRange(new TreeListColumn[]
            {
                m_pColumnName,
                m_pColumnDescription,
                m_pColumnPolicyClassName
            });
            
            // Right-clicks on a node and on empty space both go to Tree_NodeMouseUp. In the
            // empty-space case e.Node is null.
            CTreeEventManager pTreeEvt = new CTreeEventManager(m_pTree);
            pTreeEvt.DoubleClick += Tree_DoubleClick;
            pTreeEvt.NodeMouseUp += Tree_NodeMouseUp;
            pTreeEvt.NodeMouseUpEmptySpace += Tree_NodeMouseUp;
            pTreeEvt.DragTreeNodeDetected += Tree_DragTreeNodeDetected;
            
            m_panelTree.Controls.Add(m_pTree);
        }
        
        private void Tree_DragTreeNodeDetected(object sender, DragTreeNodeDetectedEventArgs e)
        {
            // The node's Tag holds the PolicyInfo set in FillPolicies or PolicyCreate_Click.
            PolicyInfo selectedPolicy = (PolicyInfo) e.DragNode.Tag;
            CDragSingleItemData data = new CDragSingleItemData(ItemType.Policy, selectedPolicy);
            DoDragDrop(data, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// A new ContextMenuStrip is built for each right-click. Its items are wired to the same
        /// handlers as the toolbar buttons.
        /// </summary>
        private void Tree_NodeMouseUp(object sender, TreeNodeEventArgs e)
        {
            // ignore other mouse buttons
            if (e.Button != MouseButtons.Right)
                return;

            ContextMenuStrip menu = new ContextMenuStrip();
            menu.ImageList = CImageHelper.ImageList;
            
            ToolStripMenuItem pShowDetails = new ToolStripMenuItem(L10n("ContextMenu.ShowDetails"));
            pShowDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
            pShowDetails.Click += pShowDetails_Click;
            
            ToolStripMenuItem pDelete = new ToolStripMenuItem(L10n("ContextMenu.Delete"));
            pDelete.ImageIndex = CImageHelper.GetIndex("System-Delete");
            pDelete.Click += Delete_Click;

            ToolStripMenuItem pRefresh = new ToolStripMenuItem(L10n("ToolTip.Refresh"));
            pRefresh.ImageIndex = CImageHelper.GetIndex("System-Refresh");
            pRefresh.Click += Refresh_Click;
            
            ToolStripMenuItem pNewPolicy = new ToolStripMenuItem(L10n("ContextMenu.CreatePolicy"));
            pNewPolicy.ImageIndex = CImageHelper.GetIndex("System-Policy");
            pNewPolicy.Click += PolicyCreate_Click;

                
            // if e.Node is null then we right-clicked an empty space
            if (e.Node?.Tag != null)
            {
                // Focusing the clicked node matters because Delete_Click works on FocusedNode, not
                // on the menu item's Tag.
                m_pTree.Selection.Clear();
                m_pTree.FocusedNode = e.Node;

                // Show Details reads its node back from the menu item's Tag in pShowDetails_Click.
                pShowDetails.Tag = e.Node;
                pDelete.Tag = e.Node;

                menu.Items.Add(pShowDetails);
                menu.Items.Add(pDelete);
                menu.Items.Add(new ToolStripSeparator());
                menu.Items.Add(pNewPolicy);
                menu.Items.Add(pRefresh);
            }
            else
            {
                // Over empty space there is no policy to act on, so only Create and Refresh are
                // offered.
                menu.Items.AddRange(new ToolStripItem[]
                {
                    pNewPolicy,
                    pRefresh,
                });
            }

            if (menu.Items.Count > 0)
                menu.Show(PointToScreen(new Point(e.X, e.Y)));
        }

        private void pShowDetails_Click(object sender, EventArgs e)
        {
            // The chain goes from the sender menu item, to its Tag (the TreeListNode), to that
            // node's Tag (the PolicyInfo).
            PolicyInfo selectedPolicy = (PolicyInfo) ((TreeListNode) ((ToolStripMenuItem) sender).Tag).Tag;
            ShowDetails(selectedPolicy);
        }

        private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
        {
            // e.Node is dereferenced directly, so this relies on CTreeEventManager raising
            // DoubleClick only over a node.
            ShowDetails((PolicyInfo) e.Node.Tag);
        }

        private void ShowDetails(PolicyInfo sPolicyInfo)
        {
            // Opens a details view for the policy as the main frame's primary control, passing the
            // policy's Id and ItemType.Policy.
            IItemDetailsControl pItemDetailsControl =
                new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame,
                    typeof(ItemDetailsControl).Name, sPolicyInfo.Id, ItemType.Policy, sPolicyInfo.Id);

            ControlsConfig.Settings.MainFrame.DisplayControl(pItemDetailsControl, DisplayStyle.PrimaryControl);
        }

        private void DisplayToolBar()
        {
            // The toolbar buttons share their handlers with the context menu, so both paths behave
            // the same.
            m_tbPolicies = new ToolStrip();
            m_tbPolicies.Dock = DockStyle.Top;
                
            m_tbbtnDelete = new ToolStripButton();
            m_tbbtnDelete.ToolTipText = L10n("ContextMenu.DeletePolicy");
            m_tbbtnDelete.Image = CImageHelper.GetImage("System-Delete");
            m_tbbtnDelete.Click += Delete_Click;
            
            m_tbbtnNew = new ToolStripButton();
            m_tbbtnNew.ToolTipText = L10n("ContextMenu.CreatePolicy");
            m_tbbtnNew.Image = CImageHelper.GetImage("System-Policy");
            m_tbbtnNew.Click += PolicyCreate_Click;
            
            m_tbbtnRefresh = new ToolStripButton();
            m_tbbtnRefresh.ToolTipText = L10n("ToolTip.Refresh");
            m_tbbtnRefresh.Image = CImageHelper.GetImage("System-Refresh");
            m_tbbtnRefresh.Click += Refresh_Click;

            m_tbPolicies.Items.AddRange(new ToolStripButton[]
            {
                m_tbbtnNew,
                m_tbbtnDelete,
                m_tbbtnRefresh,
            });

            Controls.Add(m_tbPolicies);
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            try
            {
                // A toolbar click can arrive with nothing focused. Context-menu clicks always have
                // a focused node, set in Tree_NodeMouseUp.
                if (m_pTree.FocusedNode == null)
                {
                    MessageBox.Show("Please select a policy!");
                    return;
                }

                TreeListNode pTreeListNode = m_pTree.FocusedNode;
                int i = m_pTree.Nodes.IndexOf(pTreeListNode);

                // Reads the entry from the node's Tag, so the display order of the rows does not
                // matter.
                PolicyInfo pPolicyInfo = (PolicyInfo)pTreeListNode.Tag;

                // Index 0 is the first column in the Columns collection, which is Name. The value
                // is used only in the confirmation text.
                string policyName = (string) m_pTree.FocusedNode[0];
                if (MessageBox.Show(this, String.Format(L10n("InfoPopup.DeletePolicy"), policyName),
                    L10n("InfoPopup.ConfirmDelete"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) ==
                    DialogResult.OK)
                {
                    // The server call comes first. If it throws, the catch blocks run before the
                    // node and list entry are removed, so both stay as they were.
                    Service.PolicyDestroy(pPolicyInfo.Id);

                    m_pTree.Nodes.Remove(m_pTree.FocusedNode);
                    aPolicyList.Remove(pPolicyInfo);
                }
            }
            catch (ServiceErrorException exc)
            {
                // Server failures arrive as ServiceErrorException, and the message shown is the
                // ErrorMessage entry from its ServiceResult.
                MessageBox.Show("Can't delete the policy: " + exc.ServiceResult["ErrorMessage"], "Server error:");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Can't delete the policy: " + exc.Message, "Unexpected error:");
            }
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// The nodes are cleared in their own unbound-load batch. FillPolicies then opens a second
        /// batch to add the fresh nodes.
        /// </summary>
        private void RefreshAll()
        {
            // clear and refill tree control
            m_pTree.BeginUnboundLoad();
            m_pTree.ClearNodes();
            m_pTree.EndUnboundLoad();

            FillPolicies();
        }

        private void PolicyCreate_Click(object sender, EventArgs e)
        {
            try
            {
                PolicyCreateDialog dialog = new PolicyCreateDialog(Service);
                // On OK, the dialog exposes the policy it created through m_pPolicyInfo.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    PolicyInfo pPolicyInfo = dialog.m_pPolicyInfo;
                    int nImageIndex = CImageHelper.GetIndex("System-Policy");
                    // A parent id of -1 makes the node a root. The array follows Columns order:
                    // Name, Description, PolicyClass name.
                    TreeListNode pTreeListNode = m_pTree.AppendNode(new object[]
                    {
                        pPolicyInfo.Name,
                        pPolicyInfo.Description,
                        pPolicyInfo.PolicyClass.Name
                    }, -1, nImageIndex, -1, nImageIndex);

                    pTreeListNode.Tag = pPolicyInfo;
                    int i = m_pTree.Nodes.IndexOf(pTreeListNode);
                    // AppendNode adds at the end, so i is the new last position. With 3 policies
                    // loaded, i is 3 and the entry goes to index 3, keeping aPolicyList in step
                    // with the nodes.
                    aPolicyList.Insert(i, pPolicyInfo);
                }
            }
            catch (ServiceErrorException exc)
            {
                MessageBox.Show("Can't create new policy: " + exc.ServiceResult["ErrorMessage"], "Server error:");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Can't create new policy: " + exc.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// The first data load happens here on Load, after styling, rather than in the constructor.
        /// </summary>
        private void PolicyNavigator_Load(object sender, EventArgs e)
        {
            this.ApplyStyle();
            FillPolicies();
        }

        private void FillPolicies()
        {
            try
            {
                // Node adds are batched until EndUnboundLoad in the finally block. That block
                // closes the batch even when the service call throws.
                m_pTree.BeginUnboundLoad();

                PolicyInfo[] ppPolicyInfo;
                Service.PolicyGetList(out ppPolicyInfo);

                // The list is cleared only after PolicyGetList returns, then refilled in the
                // server's order, which matches the order the nodes are appended below.
                aPolicyList.Clear();
                aPolicyList.AddRange(ppPolicyInfo);

                int nImageIndex = CImageHelper.GetIndex("System-Policy");

                foreach (PolicyInfo policyInfo in ppPolicyInfo)
                {
                    PolicyInfo sPolicyInfo = policyInfo;
                    TreeListNode pTreeListNode = m_pTree.AppendNode(new object[]
                    {
                        sPolicyInfo.Name,
                        sPolicyInfo.Description,
                        sPolicyInfo.PolicyClass.Name
                    }, -1, nImageIndex, -1, nImageIndex);

                    // Every later lookup, whether delete, details, drag or context menu, reads the
                    // policy from this Tag.
                    pTreeListNode.Tag = sPolicyInfo;
                }
            }
            catch (ServiceErrorException exc)
            {
                MessageBox.Show("Can't show policy: " + exc.ServiceResult["ErrorMessage"], "Server error:");
            }
            catch (Exception exc)
            {
                MessageBox.Show("Can't show policy: " + exc.Message, "Unexpected error:");
            }
            finally
            {
                m_pTree.EndUnboundLoad();

                m_pTree.Update();
            }
        }

        public override Image Image
        {
            // Returns the same policy icon the nodes and the New button use.
            get { return CImageHelper.GetImage("System-Policy"); }
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, and only if it
            // exists; base cleanup always runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private TreeList m_pTree;
        private TreeListColumn m_pColumnName;
        private TreeListColumn m_pColumnDescription;
        private TreeListColumn m_pColumnPolicyClassName;
        private ToolStripButton m_tbbtnDelete;
        private ToolStripButton m_tbbtnNew;
        private ToolStripButton m_tbbtnRefresh;
        private ToolStrip m_tbPolicies;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_panelTree = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_panelTree
            // 
            this.m_panelTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelTree.Location = new System.Drawing.Point(0, 0);
            this.m_panelTree.Name = "m_panelTree";
            this.m_panelTree.Size = new System.Drawing.Size(388, 365);
            this.m_panelTree.TabIndex = 0;
            // 
            // PolicyNavigator
            // 
            this.Controls.Add(this.m_panelTree);
            this.Name = "PolicyNavigator";
            this.Size = new System.Drawing.Size(388, 365);
            this.Load += new System.EventHandler(this.PolicyNavigator_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel m_panelTree;
        #endregion

    }
}
