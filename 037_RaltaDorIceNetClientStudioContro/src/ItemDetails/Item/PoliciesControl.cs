/*
 * Shows the policies assigned to one item in a tree list in the item details view. The user can
 * assign a policy by dropping it on the tree, remove selected policies with a link, or
 * double-click a row to open that policy's own details. Every change goes through the data service
 * and is followed by UpdateContent. UpdateContent reloads the list from the service, rebuilds the
 * rows of the nested TreeControl and recomputes HeightRequired from how far the tree's height
 * differs from its host panel. Each policy row keeps its PolicyInfo in the node's Tag, which the
 * double-click and remove handlers read back; with no policies, one untagged placeholder row
 * remains.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    /// <summary>
    /// This is the control to display all policies assigned to the item.
    /// </summary>
    [ItemDetailsContent(ItemType = UI.ItemType.Wsp, Collapsed = true, MaximumHeight = 250, Priority = 40)]
    public class PoliciesControl : ContentBase, IContent, IAuthControl
    {
        /// <summary>
        /// Created only by the service constructor, so it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private TreeControl m_pTreeList;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelTreeControl;
        private System.Windows.Forms.LinkLabel linkRemoveFromPolicy;
        private System.Windows.Forms.Label labelPolicyDropHint;

        public string Title { get { return CL10nHelper.L10n("ItemDetails.Policies"); } }
        public int HeightRequired { get { return m_heightRequired; } }

        /// <summary>
        /// Stays -1 until UpdateContent succeeds for the first time.
        /// </summary>
        private int m_heightRequired = -1;



        public PoliciesControl(IDataService pService, string itemId, UI.ItemType itemType)
            : base(pService, itemId, itemType)
        {
            // Must run before the tree is created, because the host panel it is added to is built
            // here.
            InitializeComponent();
            Dock = DockStyle.Fill;

            // create the list containing all items
            m_pTreeList = new TreeControl(ItemId, GetAttributes(itemType).MaximumHeight);
            m_pPanelTreeControl.Controls.Add(m_pTreeList);
            // Starts the tree at the panel's designed size; UpdateContent later measures how far
            // the fitted tree height differs from this panel.
            m_pTreeList.Size = m_pPanelTreeControl.Size;

            //subscribe to mouse events of the tree control
            CTreeEventManager pTreeEventManager = new CTreeEventManager(m_pTreeList);
            // Drag-over on a row and on empty space share one handler, as do the two drop events,
            // so a drop anywhere on the tree is handled the same way.
            pTreeEventManager.DragOver += Tree_DragOver;
            pTreeEventManager.DragOverEmptySpace += Tree_DragOver;
            pTreeEventManager.DragDropEmptySpace += Tree_DragDrop;
            pTreeEventManager.DragDrop += Tree_DragDrop;
            pTreeEventManager.DoubleClick += Tree_DoubleClick;
        }

        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
        {
            // Any dragged data is accepted here; the type check happens only on drop.
            e.Effect = DragDropEffects.All;
        }

        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            // get the dragged single item
            CDragSingleItemData pData = (CDragSingleItemData)e.Data.GetData(typeof(CDragSingleItemData));
            // Drops of anything other than a single policy item are ignored without a message.
            if (pData == null || pData.ItemType != UI.ItemType.Polc)
            {
                return;
            }
            PolicyInfo sPolicyInfo = (PolicyInfo)pData.ItemStructure;
            UserActionDragDrop(sPolicyInfo);
        }

        private void UserActionDragDrop(PolicyInfo sPolicyInfo)
        {
            try
            {
                // The list is reloaded only after the service call succeeds; a failure shows the
                // error and leaves the tree as it was.
                Service.PolicyAddObject(sPolicyInfo.Id, ItemId);
                UpdateContent();
            }
            catch (Exception e)
            {
                MessageBox.Show(CL10nHelper.L10n("ErrorMsg.PolicyCannotAddObject") + ": " + e.Message, CL10nHelper.L10n("General.Error"));
            }
        }

        public PoliciesControl()
        {
            // Designer constructor: no service or tree is set up, so UpdateContent and the link
            // handlers need the other constructor.
            InitializeComponent();
        }

        private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
        {
            // Only a node whose Tag holds a PolicyInfo with a non-null Id opens a details view;
            // other rows are ignored.
            PolicyInfo sPolicyInfo = e.Node.Tag is PolicyInfo ? (PolicyInfo)e.Node.Tag : default(PolicyInfo);
            if (sPolicyInfo.Id == null)
            {
                return;
            }
            ShowPolicyDetails(sPolicyInfo);
        }
        
        private void ShowPolicyDetails(PolicyInfo sPolicyInfo)
        {
            // Opens a new item details view for the policy in the main frame's active frame,
            // passing the policy Id as the item Id.
            IItemDetailsControl pControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name,
                sPolicyInfo.Id, UI.ItemType.Polc, sPolicyInfo.Id);
            ControlsConfig.Settings.MainFrame.DisplayControl(pControl, DisplayStyle.ActiveFrame);
        }
        

        #region IContent Members

        public bool UpdateContent()
        {
            try
            {
                // Layout stays suspended while rows are rebuilt; the finally block resumes it even
                // on the early false return or an exception.
                SuspendLayout();
                PolicyInfo[] aPolicies;
                if (!Service.ObjectGetPolicies(ItemId, out aPolicies))
                {
                    return false;
                }
                // DisplayContents ends by fitting the tree's height to its rows, so the height
                // read on the next line already reflects the new contents.
                m_pTreeList.DisplayContents(aPolicies);

                // Example: panel designed at 80 and control at 107; if the fitted tree is 150
                // high, the change is 70 and HeightRequired becomes 177. A tree shorter than the
                // panel gives a negative change and shrinks the required height.
                int heightChange = m_pTreeList.Height - m_pPanelTreeControl.Height;

                // based on the tree height, calculate this control's height
                m_heightRequired = Height + heightChange;

                return true;
            }
            finally
            {
                ResumeLayout();
            }
        }
        
        #endregion

        #region IAuthControl implementation
        /// <summary>
        /// Both arguments are ignored; the list is always reloaded for this control's own ItemId.
        /// </summary>
        public void ShowItemDetails(string itemId, AuthItemType itemType)
        {
            UpdateContent();
        }
		#endregion


        private void linkShowFileContent_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                var matches = m_pTreeList.Selection;
                if (matches.Count > 0)
                {
                    var node = matches[0];
                    if (node != null && node.Tag !=  null)
                    {
                        string objId = ((ContentVersionInfo)node.Tag).Uuid;
                        IItemDetailsControl pControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name,
                            objId, UI.ItemType.Content, objId);
                        ControlsConfig.Settings.MainFrame.DisplayControl(pControl, DisplayStyle.ActiveFrame);
                    }
                }
            }
        }

        private void linkRemoveFromPolicy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
                return;
            
            var matches = m_pTreeList.Selection;
            try
            {
                // A service failure leaves the loop for the catch, so selected policies after the
                // failing one stay assigned.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in matches)
                {
                    // The placeholder row has no Tag and is skipped. Each selected policy needs its
                    // own service call, and the list is refreshed once after all of them, also
                    // after a failed call.
                    if (node.Tag != null)
                    {
                        PolicyInfo pi = (PolicyInfo)node.Tag;
                        Service.PolicyRemoveObject(pi.Id, ItemId);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, CL10nHelper.L10n("General.Error"));
            }
            // The refresh also runs when the click was not with the left button? No: that case
            // returns above, so only left clicks reach here.
            UpdateContent();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is anchored on all sides, so it grows with the control, while the Remove link
        /// and drop hint are anchored to the bottom and stay below the tree when the height
        /// changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelTreeControl = new System.Windows.Forms.Panel();
            this.linkRemoveFromPolicy = new System.Windows.Forms.LinkLabel();
            this.labelPolicyDropHint = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_pPanelTreeControl
            // 
            this.m_pPanelTreeControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTreeControl.AutoScroll = true;
            this.m_pPanelTreeControl.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTreeControl.Name = "m_pPanelTreeControl";
            this.m_pPanelTreeControl.Size = new System.Drawing.Size(411, 80);
            this.m_pPanelTreeControl.TabIndex = 0;
            // 
            // linkRemoveFromPolicy
            // 
            this.linkRemoveFromPolicy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkRemoveFromPolicy.AutoSize = true;
            this.linkRemoveFromPolicy.Location = new System.Drawing.Point(349, 83);
            this.linkRemoveFromPolicy.Name = "linkRemoveFromPolicy";
            this.linkRemoveFromPolicy.Size = new System.Drawing.Size(59, 16);
            this.linkRemoveFromPolicy.TabIndex = 7;
            this.linkRemoveFromPolicy.TabStop = true;
            this.linkRemoveFromPolicy.Text = "Remove";
            this.linkRemoveFromPolicy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRemoveFromPolicy_LinkClicked);
            // 
            // labelPolicyDropHint
            // 
            this.labelPolicyDropHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPolicyDropHint.AutoSize = true;
            this.labelPolicyDropHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPolicyDropHint.Location = new System.Drawing.Point(3, 83);
            this.labelPolicyDropHint.Name = "labelPolicyDropHint";
            this.labelPolicyDropHint.Size = new System.Drawing.Size(266, 16);
            this.labelPolicyDropHint.TabIndex = 8;
            this.labelPolicyDropHint.Text = "(drop a policy here to assign it to this object)";
            // 
            // PoliciesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labelPolicyDropHint);
            this.Controls.Add(this.linkRemoveFromPolicy);
            this.Controls.Add(this.m_pPanelTreeControl);
            this.Name = "PoliciesControl";
            this.Size = new System.Drawing.Size(411, 107);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region TreeControl class
        /// <summary>
        /// Tree list showing one row per policy with name, description and policy class columns;
        /// the hosting control calls DisplayContents to replace all rows at once.
        /// </summary>
        internal class TreeControl : ContentTreeListBase
        {

            readonly DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnName;
            readonly DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDescription;
            readonly DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnPolicyClass;

            readonly string m_itemId;

            /// <summary>
            /// display a policies list
            /// </summary>
            internal TreeControl(string itemId, int maximumHeight)
            {
                // Passed in from the hosting control's content attribute settings.
                MaximumHeight = maximumHeight;

                m_itemId = itemId;

                Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
                StateImageList = CImageHelper.ImageList;
                OptionsView.ShowIndicator = false;
                OptionsView.ShowRoot = false;
                OptionsCustomization.AllowFilter = false;
                // Needed so the tree raises the drag events the hosting control subscribes to.
                AllowDrop = true;

                // create columns
                m_pColumnName = Columns.Add();
                // All three columns are read-only and not editable, so rows only display data.
                m_pColumnName.Name = "Name";
                m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
                m_pColumnName.VisibleIndex = 0;
                m_pColumnName.OptionsColumn.ReadOnly = true;
                m_pColumnName.OptionsColumn.AllowEdit = false;

                m_pColumnDescription = Columns.Add();
                m_pColumnDescription.Name = "Description";
                m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
                m_pColumnDescription.VisibleIndex = 1;
                m_pColumnDescription.OptionsColumn.ReadOnly = true;
                m_pColumnDescription.OptionsColumn.AllowEdit = false;

                m_pColumnPolicyClass = Columns.Add();
                m_pColumnPolicyClass.Name = "PolicyClass";
                m_pColumnPolicyClass.Caption = CL10nHelper.L10n("General.PolicyClass");
                m_pColumnPolicyClass.VisibleIndex = 2;
                m_pColumnPolicyClass.OptionsColumn.ReadOnly = true;
                m_pColumnPolicyClass.OptionsColumn.AllowEdit = false;

                // add the root node
                AppendNode(null, -1);
            }

            /// <summary>
            /// update the window-contents (policies)
            /// </summary>
            internal bool DisplayContents(PolicyInfo[] aPolicies)
            {
                try
                {
                    // Paired with EndUnboundLoad in the finally block, so the tree leaves
                    // bulk-update mode even if building a row throws.
                    BeginUnboundLoad();

                    // temporarily add node to keep fixed column widths
                    DevExpress.XtraTreeList.Nodes.TreeListNode pRootNode = AppendNode(null, -1);

                    // Scrolls back to the first row before the old rows are removed.
                    TopVisibleNodeIndex = 0;

                    // delete all other nodes
                    DevExpress.XtraTreeList.Nodes.TreeListNode[] aNodes = new DevExpress.XtraTreeList.Nodes.TreeListNode[Nodes.Count];
                    // The nodes are copied to an array first because deleting from Nodes while
                    // enumerating it would change the collection being enumerated.
                    Nodes.CopyTo(aNodes, 0);
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pNode in aNodes)
                    {
                        // Every old row except the fresh temporary one is deleted, so the tree
                        // never becomes completely empty during the rebuild.
                        if (pNode != pRootNode)
                        {
                            DeleteNode(pNode);
                        }
                    }

                    // create nodes based on the policies list
                    if (aPolicies.Length > 0)
                    {
                        // get the icon index of the policies
                        int iconIndex = CImageHelper.GetIndex("System-Policy");

                        // create child nodes for each policy
                        foreach (PolicyInfo sPolicy in aPolicies)
                        {
                            PolicyInfo sPolicyInfo = sPolicy;
                            // The third column combines both names, for example display name
                            // "Retention" and name "Ret1" give "Retention (Ret1)"; the same icon
                            // index is used for the normal and selected image.
                            DevExpress.XtraTreeList.Nodes.TreeListNode pNode = AppendNode(new object[] { sPolicyInfo.Name, sPolicyInfo.Description, sPolicyInfo.PolicyClass.DisplayName + " (" + sPolicyInfo.PolicyClass.Name + ")" },
                                -1, iconIndex, -1, iconIndex);
                            // The remove and double-click handlers read the PolicyInfo back from
                            // this Tag.
                            pNode.Tag = sPolicyInfo;
                        }

                        // delete the root node
                        DeleteNode(pRootNode);
                    }
                    // With an empty array the temporary node is not deleted and remains as the
                    // untagged placeholder row.
                    return true;
                }
                finally
                {
                    EndUnboundLoad();
                    // Runs after the load ends so the height is computed from the final set of
                    // rows.
                    FitHeightToContent();
                }
            }
        }
        #endregion
    }
}
