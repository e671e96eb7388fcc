/*
 * Shows the object types on the to side of a relationship type as a tree, and lets a user add one
 * by dropping it there. The constructor puts the tree into a scrolling designer panel and wires
 * the drag events on the tree's event manager. After a successful drop the service records the
 * object type with Direction.To and UpdateContent redraws the tree. UpdateContent also records the
 * height the host should allot to this control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType
{
    [ItemDetailsContent(ItemType = ItemType.RelationshipType, Caching = true, MaximumHeight = 77, Priority = 2)]
    public partial class ObjectTypesToControl : ContentBase, RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.IContent
    {
        /// <summary>
        /// Tree listing the to-side object types. Only the service-taking constructor creates it;
        /// the parameterless one leaves it null.
        /// </summary>
        private RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl m_pTreeObjectTypesTo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelObjectTypesTo;
        /// <summary>
        /// Required height of this control; -1 until an UpdateContent call succeeds.
        /// </summary>
        private int m_heightRequired = -1;

        public ObjectTypesToControl(IDataService pService, string relationshipTypeId, ItemType itemType)
            : base(pService, relationshipTypeId, itemType)
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;

            // Create TreeControl
            m_pTreeObjectTypesTo = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl(this.Service, this.GetAttributes(itemType).MaximumHeight);
            // The tree starts at the panel's designer size of 274 by 24; here it is maximized
            // before being added to the panel.
            m_pTreeObjectTypesTo.Size = m_pPanelObjectTypesTo.Size;

            // Maximize tree
            m_pTreeObjectTypesTo.Maximized = true;

            // Add tree to form
            m_pPanelObjectTypesTo.Controls.Add(m_pTreeObjectTypesTo);

            // Comes last because it attaches handlers to the tree built above.
            InitializeDragAndDrop();
        }

        private void InitializeDragAndDrop()
        {
            m_pTreeObjectTypesTo.AllowDrop = true;
            // Node hits and empty-space hits share each handler, so dropping anywhere on the tree
            // behaves the same.
            m_pTreeObjectTypesTo.pTreeEventManager.DragOver += Tree_DragOver;
            m_pTreeObjectTypesTo.pTreeEventManager.DragOverEmptySpace += Tree_DragOver;
            m_pTreeObjectTypesTo.pTreeEventManager.DragDrop += Tree_DragDrop;
            m_pTreeObjectTypesTo.pTreeEventManager.DragDropEmptySpace += Tree_DragDrop;
        }

        /// <summary>
        /// A dropped object type is allowed on the to side of the relationship type.
        /// </summary>
        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            // Null data or a non-object-type item returns early, so nothing reaches the service.
            UI.DragDrop.CDragSingleItemData singleItemData = (UI.DragDrop.CDragSingleItemData)e.Data.GetData(typeof(UI.DragDrop.CDragSingleItemData));
            if (singleItemData == null || singleItemData.ItemType != ItemType.ObjectType)
                return;
            ObjectTypeInfo objectTypeInfo = (ObjectTypeInfo)singleItemData.ItemStructure;
            // Only a reported success from the service triggers a reload of the tree.
            if (Service.RelTypeAddObjType(ItemId, objectTypeInfo.Id, Direction.To))
                UpdateContent();
        }

        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
        {
            // Accepts any drag over the tree; filtering happens only in the drop handler.
            e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
        }

        /// <summary>
        /// Builds only the designer layout, with no tree and no drag wiring.
        /// </summary>
        public ObjectTypesToControl()
        {
            InitializeComponent();
        }

        #region IContent Members

        public bool UpdateContent()
        {
            try
            {
                // Layout is resumed in finally, which also covers early returns and caught
                // exceptions.
                this.SuspendLayout();

                // Get relationship type data
                RelTypeInfo pInfo;
                // On failure, the tree and HeightRequired keep their previous state.
                if (!Service.RelTypeGetInfo(ItemId, out pInfo))
                {
                    return false;
                }

                // display Object types
                m_pTreeObjectTypesTo.ClearNodes();
                // After ClearNodes, a failed display leaves the previous nodes gone and the height
                // unchanged.
                if (!m_pTreeObjectTypesTo.DisplayObjectTypes(pInfo.ObjTypesTo))
                {
                    return false;
                }

                // Set height
                m_heightRequired = Height + m_pTreeObjectTypesTo.Height - m_pPanelObjectTypesTo.Height;

                // The height stored just before this return is the control height plus the tree's
                // excess over the panel: a 30-high control, 24-high panel and 50-high tree give 30
                // + 50 - 24 = 56.
                return true;
            }
            catch
            {
            }
            finally
            {
                this.ResumeLayout();
            }
            // Only reached after the empty catch swallowed an exception.
            return false;
        }

        public int HeightRequired
        {
            get
            {
                // Read by the host once UpdateContent has run; -1 means there has been no
                // successful update yet.
                return m_heightRequired;
            }
        }

        public string Title
        {
            get
            {
                // Two localized texts joined by a space.
                return CL10nHelper.L10n("ItemDetails.ObjectTypes") + " " + CL10nHelper.L10n("General.To");
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel sits at (3, 3), anchored on all sides with AutoScroll on, so it keeps a
        /// 3-pixel margin inside the 280 by 30 control and scrolls when its tree outgrows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelObjectTypesTo = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pPanelObjectTypesTo
            // 
            this.m_pPanelObjectTypesTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_pPanelObjectTypesTo.AutoScroll = true;
            this.m_pPanelObjectTypesTo.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelObjectTypesTo.Name = "m_pPanelObjectTypesTo";
            this.m_pPanelObjectTypesTo.Size = new System.Drawing.Size(274, 24);
            this.m_pPanelObjectTypesTo.TabIndex = 5;
            // 
            // ObjectTypesToControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelObjectTypesTo);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "ObjectTypesToControl";
            this.Size = new System.Drawing.Size(280, 30);
            this.ResumeLayout(false);
        }
    }
}
