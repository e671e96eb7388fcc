/*
 * Shows the objects of a policy item in a tree, lets the user add installations by dragging them
 * onto the tree, and lets the user remove the selected objects. The constructor places a
 * PolicyObjectsTreeControl inside the designer panel and routes the tree's double-click, drag-over
 * and drop events through CTreeEventManager. UpdateContent fetches objects from the data service,
 * by default at most 100. It then reloads the tree, updates the count label and the "Show all"
 * link, and recomputes HeightRequired. The add and remove handlers call the service once per
 * object and then refresh through UpdateContent, showing a message box on failure. Double-clicking
 * a node opens that object's details in a new tab.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Object;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Policy
{
    /// <summary>
    /// Policy object tab control
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.eSpotPolicy, Caching = false, Collapsed = true, MaximumHeight = 600,Priority = 20)
    ]
    public class PolicyObjects : ContentBase, IContent
    {
        #region Fields (2)

        /// <summary>
        /// Created only by the service constructor; the parameterless constructor leaves it null.
        /// </summary>
        private PolicyObjectsTreeControl m_pTreePolicyObjects;
        /// <summary>
        /// Stays -1 until the first successful UpdateContent stores the control height that fits
        /// the tree.
        /// </summary>
        private int m_heightRequired = -1;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Creates a new control instance
        /// </summary>
        /// <param name="pService">Data service</param>
        /// <param name="itemId">ID of item for control</param>
        /// <param name="itemType">Type of item</param>
        public PolicyObjects(IDataService pService, string itemId, ItemType itemType)
            : base(pService, itemId, itemType)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            // The tree's height cap comes from the MaximumHeight that GetAttributes returns for
            // the item type.
            this.m_pTreePolicyObjects = new PolicyObjectsTreeControl(Service, GetAttributes(itemType).MaximumHeight);
            // Matches the tree to the panel's current size before adding it to the panel.
            this.m_pTreePolicyObjects.Size = this.m_pPanelPolicyObjects.Size;
            this.m_pPanelPolicyObjects.Controls.Add(this.m_pTreePolicyObjects);

            // The empty-space events share the handlers, so a drop below the last node acts like a
            // drop on a node.
            CTreeEventManager eventManager = new CTreeEventManager(this.m_pTreePolicyObjects);
            eventManager.DoubleClick += new TreeNodeEventHandler(Tree_DoubleClick);
            eventManager.DragOver += new TreeNodeDragEventHandler(Tree_DragOver);
            eventManager.DragOverEmptySpace += new TreeNodeDragEventHandler(Tree_DragOver);
            eventManager.DragDrop += new TreeNodeDragEventHandler(Tree_DragDrop);
            eventManager.DragDropEmptySpace += new TreeNodeDragEventHandler(Tree_DragDrop);
        }

        /// <summary>
        /// Creates a control instance for unit test purpose
        /// </summary>
        public PolicyObjects()
            : base()
        {
            // Only the designer controls exist here; no tree is created and no events are wired.
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Height required
        /// </summary>
        public int HeightRequired
        {
            get { return this.m_heightRequired; }
        }

        /// <summary>
        /// Title of control
        /// </summary>
        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.ObjectsInPolicy"); }
        }

        #endregion Properties

        #region Methods (10)

        // Private Methods (7) 

        private void Tree_DoubleClick(object sender, TreeNodeEventArgs e)
        {            
            // Untagged nodes are ignored; a tagged node's Tag is cast to ObjectInfo.
            if (e.Node.Tag == null) return;
            ObjectInfo sInfo = (ObjectInfo)e.Node.Tag;
            this.ShowObjectDetails(sInfo);
        }

        private void ShowObjectDetails(ObjectInfo sObjectInfo)
        {
            // Opens the object as an installation item, passing its Id both as the item id and as
            // the final argument.
            IItemDetailsControl itemDetailsCtrl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, sObjectInfo.Id, ItemType.eInstallation, sObjectInfo.Id);
            ControlsConfig.Settings.MainFrame.DisplayControl(itemDetailsCtrl, DisplayStyle.eNewTab);
        }

        /// <summary>
        /// Updates content of control
        /// </summary>
        public bool UpdateContent()
        {
            return UpdateContent(true);
        }
        
        /// <summary>
        /// With limited set, at most 100 objects are requested; otherwise the limit is 0, which the
        /// "Show all" link uses to ask for the full list. Returns false if the service call or tree
        /// display fails, and in that case the count label and link keep their old state.
        /// </summary>
        public bool UpdateContent(bool limited)
        {
            try
            {
                this.SuspendLayout();
                int limit = limited?100:0;
                ObjectInfo[] aObjInfos;
                int totalLength;
                // totalLength is the full object count, so it can exceed the number of returned
                // objects.
                if (!base.Service.PolicyGetObjects(this.ItemId, limit, out aObjInfos, out totalLength))
                    return false;

                // Clearing between BeginUnboundLoad and EndUnboundLoad batches the node removal.
                m_pTreePolicyObjects.BeginUnboundLoad();
                this.m_pTreePolicyObjects.ClearNodes();
                m_pTreePolicyObjects.EndUnboundLoad();

                if (!this.m_pTreePolicyObjects.DisplayObjects(aObjInfos))
                    return false;


                this.labelObjectCount.Text = $"Showing {aObjInfos.Length} of {totalLength}";
                // For example, 100 returned of 250 shows "Showing 100 of 250" and the link; if 40
                // of 40 are returned, the link is hidden.
                this.linkLabelShowAll.Visible = totalLength > aObjInfos.Length;

                // The control height grows by the amount the tree is taller than its panel: a
                // height of 190, a panel of 162 and a tree of 300 give 328.
                this.m_heightRequired = this.Height + this.m_pTreePolicyObjects.Height - this.m_pPanelPolicyObjects.Height;
                return true;
            }
            finally
            {
                // Runs on every exit, including the early false returns, so layout is never left
                // suspended.
                this.ResumeLayout();
            }
        }

        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
        {
            // Every drag is accepted while over the tree; filtering by type happens only on drop.
            e.Effect = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
        }

        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            // A single dragged item is added only when it is an installation; any other type is
            // ignored.
            if (e.Data.GetDataPresent(typeof(CDragSingleItemData)))
            {
                object obj = e.Data.GetData(typeof(CDragSingleItemData));
                CDragSingleItemData itemData = (CDragSingleItemData)obj;
                if (itemData.ItemType != ItemType.eInstallation)
                    return;

                //user action
                ObjectInfo item = (ObjectInfo)itemData.ItemStructure;
                this.UserActionDragDrop(item);
            }
            else if (e.Data.GetDataPresent(typeof(CDragMultipleItemData)))
            {
                // Keeps only installation items whose structure is an ObjectInfo. An empty result
                // still reaches UserActionDragDrop, which then only refreshes.
                ObjectInfo[] aObjInfos =
                        ((CDragMultipleItemData)e.Data.GetData(typeof(CDragMultipleItemData))).DragItems
                            .Where(item => item.ItemType == ItemType.eInstallation)
                            .Select(item => item.ItemStructure)
                            .OfType<ObjectInfo>()
                            .ToArray();
                //user action
                this.UserActionDragDrop(aObjInfos);
            }
        }

        /// <summary>
        /// The first failing add stops the loop, and the earlier adds remain. The finally block
        /// refreshes the tree whether or not an add failed.
        /// </summary>
        private void UserActionDragDrop(ObjectInfo[] aObjInfos)
        {
            try
            {
                foreach (var item in aObjInfos)
                {
                    base.Service.PolicyAddObject(this.ItemId, item.Id);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(CL10nHelper.L10n("ErrorMsg.PolicyCannotAddObject") + ": " + exc.Message, CL10nHelper.L10n("General.Error"));
            }
            finally
            {
                UpdateContent();
            }
        }

        /// <summary>
        /// The tree is refreshed only after a successful add.
        /// </summary>
        private void UserActionDragDrop(ObjectInfo sObjInfo)
        {
            try
            {
                base.Service.PolicyAddObject(this.ItemId, sObjInfo.Id);
                UpdateContent();
            }

            catch (Exception exc)
            {
                MessageBox.Show(CL10nHelper.L10n("ErrorMsg.PolicyCannotAddObject") + ": " + exc.Message, CL10nHelper.L10n("General.Error"));
            }
        }

        private void linkLabelRemove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Removes each selected tagged node's object one at a time. An exception stops the
                // loop after the earlier removals have been made, and the tree is then not
                // refreshed.
                foreach (TreeListNode node in m_pTreePolicyObjects.Selection)
                {
                    if (node.Tag != null)
                    {
                        ObjectInfo objInfo = (ObjectInfo)node.Tag;
                        Service.PolicyRemoveObject(this.ItemId, objInfo.Id);
                    }

                }

                UpdateContent();
            }
            catch (Exception exc)
            {
                MessageBox.Show(CL10nHelper.L10n("ErrorMsg.PolicyCannotAddObject") + ": " + exc.Message, CL10nHelper.L10n("General.Error"));
            }
        }

        #endregion Methods

        /// <summary>
        /// Reloads the list without the 100-object limit.
        /// </summary>
        private void linkLabelShowAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UpdateContent(false);
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel m_pPanelPolicyObjects;
        private System.Windows.Forms.LinkLabel linkLabelRemove;
        private System.Windows.Forms.Label labelObjectCount;
        private System.Windows.Forms.LinkLabel linkLabelShowAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel holding the tree is anchored on all four sides so it resizes with the control.
        /// The count label, "Show all" link and "Remove" link sit below it, anchored to the bottom
        /// edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelPolicyObjects = new System.Windows.Forms.Panel();
            this.linkLabelRemove = new System.Windows.Forms.LinkLabel();
            this.labelObjectCount = new System.Windows.Forms.Label();
            this.linkLabelShowAll = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // m_pPanelPolicyObjects
            // 
            this.m_pPanelPolicyObjects.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelPolicyObjects.Location = new System.Drawing.Point(2, 2);
            this.m_pPanelPolicyObjects.Margin = new System.Windows.Forms.Padding(2);
            this.m_pPanelPolicyObjects.Name = "m_pPanelPolicyObjects";
            this.m_pPanelPolicyObjects.Size = new System.Drawing.Size(502, 162);
            this.m_pPanelPolicyObjects.TabIndex = 0;
            // 
            // linkLabelRemove
            // 
            this.linkLabelRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelRemove.AutoSize = true;
            this.linkLabelRemove.Location = new System.Drawing.Point(457, 168);
            this.linkLabelRemove.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelRemove.Name = "linkLabelRemove";
            this.linkLabelRemove.Size = new System.Drawing.Size(47, 13);
            this.linkLabelRemove.TabIndex = 2;
            this.linkLabelRemove.TabStop = true;
            this.linkLabelRemove.Text = "Remove";
            this.linkLabelRemove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRemove_LinkClicked);
            // 
            // labelObjectCount
            // 
            this.labelObjectCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelObjectCount.AutoSize = true;
            this.labelObjectCount.Location = new System.Drawing.Point(3, 168);
            this.labelObjectCount.Name = "labelObjectCount";
            this.labelObjectCount.Size = new System.Drawing.Size(78, 13);
            this.labelObjectCount.TabIndex = 3;
            this.labelObjectCount.Text = "Showing 0 of 0";
            // 
            // linkLabelShowAll
            // 
            this.linkLabelShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabelShowAll.AutoSize = true;
            this.linkLabelShowAll.Location = new System.Drawing.Point(87, 168);
            this.linkLabelShowAll.Name = "linkLabelShowAll";
            this.linkLabelShowAll.Size = new System.Drawing.Size(47, 13);
            this.linkLabelShowAll.TabIndex = 4;
            this.linkLabelShowAll.TabStop = true;
            this.linkLabelShowAll.Text = "Show all";
            this.linkLabelShowAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelShowAll_LinkClicked);
            // 
            // PolicyObjects
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelShowAll);
            this.Controls.Add(this.labelObjectCount);
            this.Controls.Add(this.linkLabelRemove);
            this.Controls.Add(this.m_pPanelPolicyObjects);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "PolicyObjects";
            this.Size = new System.Drawing.Size(506, 190);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
