/*
 * Shows the object types on the to side of a relationship type as a tree, and lets a user add one
 * by dropping it onto that tree. The constructor puts the tree inside a designer-built panel and
 * wires the drag events. A successful drop records the object type through the data service and
 * then calls UpdateContent. UpdateContent reloads the relationship type, redraws the tree and
 * stores the height the host should give this control.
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
    [ItemDetailsContent(ItemType = ItemType.RelationshipType, Caching = true, MaximumHeight = 77, Priority = 1)]
    public partial class ObjectTypesFromControl : ContentBase, RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.IContent
    {
        /// <summary>
        /// Tree listing the from-side object types. Only the constructor that takes a service
        /// creates it, so the parameterless constructor leaves it null.
        /// </summary>
        private RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl m_pTreeObjectTypesFrom;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelObjectTypesFrom;
        /// <summary>
        /// Height this control needs to show the whole tree; it stays -1 until UpdateContent first
        /// succeeds.
        /// </summary>
        private int m_heightRequired = -1;

        public ObjectTypesFromControl(IDataService pService, string relationshipTypeId, ItemType itemType)
            : base(pService, relationshipTypeId, itemType)
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;

            // Create TreeControl
            m_pTreeObjectTypesFrom = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType.TreeControl(this.Service, this.GetAttributes(itemType).MaximumHeight);
            // The tree starts at the panel's designer size of 274 by 24 and is maximized only
            // after it is added to the panel.
            m_pTreeObjectTypesFrom.Size = m_pPanelObjectTypesFrom.Size;

            // Add TreeControl to form and maximize it
            m_pPanelObjectTypesFrom.Controls.Add(m_pTreeObjectTypesFrom);
            m_pTreeObjectTypesFrom.Maximized = true;

            // Runs last because it subscribes to events on the tree created above.
            InitializeDragAndDrop();
        }

        /// <summary>
        /// Builds only the designer layout; no tree is created and no drag handlers are wired.
        /// </summary>
        public ObjectTypesFromControl()
        {
            InitializeComponent();
        }

        private void InitializeDragAndDrop()
        {
            m_pTreeObjectTypesFrom.AllowDrop = true;
            // Drags over nodes and over empty space share one handler, and drops share another, so
            // a drop anywhere on the tree is treated the same way.
            m_pTreeObjectTypesFrom.pTreeEventManager.DragOver += Tree_DragOver;
            m_pTreeObjectTypesFrom.pTreeEventManager.DragOverEmptySpace += Tree_DragOver;
            m_pTreeObjectTypesFrom.pTreeEventManager.DragDrop += Tree_DragDrop;
            m_pTreeObjectTypesFrom.pTreeEventManager.DragDropEmptySpace += Tree_DragDrop;
        }

        /// <summary>
        /// A dropped object type is allowed on the from side of the relationship type.
        /// </summary>
        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            // A drag that carries no single item, or an item that is not an object type, ends the
            // drop without calling the service.
            UI.DragDrop.CDragSingleItemData singleItemData = (UI.DragDrop.CDragSingleItemData)e.Data.GetData(typeof(UI.DragDrop.CDragSingleItemData));
            if (singleItemData == null || singleItemData.ItemType != ItemType.ObjectType)
                return;
            ObjectTypeInfo objectTypeInfo = (ObjectTypeInfo)singleItemData.ItemStructure;
            // The tree is reloaded only when the service reports the from-side add as done.
            if (Service.RelTypeAddObjType(ItemId, objectTypeInfo.Id, Direction.From))
                UpdateContent();
        }

        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e)
        {
            // Every drag over the tree is accepted here, so whether the item is valid is decided
            // only at drop time.
            e.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
        }

        #region IContent Members

        public bool UpdateContent()
        {
            try
            {
                // The finally block resumes layout, so both early returns and swallowed exceptions
                // leave layout running again.
                this.SuspendLayout();

                // Get relationship type data
                RelTypeInfo pInfo;
                // If the lookup fails, the tree keeps its old nodes and HeightRequired keeps its
                // old value.
                if (!Service.RelTypeGetInfo(ItemId, out pInfo))
                {
                    return false;
                }

                // display Object types
                m_pTreeObjectTypesFrom.ClearNodes();
                // The old nodes are already cleared, so a failed display does not restore them,
                // and the height is left unchanged.
                if (!m_pTreeObjectTypesFrom.DisplayObjectTypes(pInfo.ObjTypesFrom))
                {
                    return false;
                }

                // Set height
                m_heightRequired = Height + m_pTreeObjectTypesFrom.Height - m_pPanelObjectTypesFrom.Height;

                // The stored height adds the tree's growth beyond the panel to the control's own
                // height: with control 30, panel 24 and tree 60 it is 30 + 60 - 24 = 66.
                return true;
            }
            catch
            {
            }
            finally
            {
                this.ResumeLayout();
            }
            // Reached only when an exception was thrown and swallowed by the empty catch.
            return false;
        }

        public int HeightRequired
        {
            get
            {
                // The host reads this after UpdateContent; -1 means no update has succeeded yet.
                return m_heightRequired;
            }
        }

        public string Title
        {
            get
            {
                // Joins two localized texts with a space.
                return CL10nHelper.L10n("ItemDetails.ObjectTypes") + " " + CL10nHelper.L10n("General.From");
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
        /// Places the panel at (3, 3) and anchors it on all four sides, leaving a 3-pixel margin
        /// inside the 280 by 30 control, so the panel and its tree resize with the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelObjectTypesFrom = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_pPanelObjectTypesFrom
            // 
            this.m_pPanelObjectTypesFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_pPanelObjectTypesFrom.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelObjectTypesFrom.Name = "m_pPanelObjectTypesFrom";
            this.m_pPanelObjectTypesFrom.Size = new System.Drawing.Size(274, 24);
            this.m_pPanelObjectTypesFrom.TabIndex = 5;
            // 
            // ObjectTypesFromControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelObjectTypesFrom);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "ObjectTypesFromControl";
            this.Size = new System.Drawing.Size(280, 30);
            this.ResumeLayout(false);
        }
    }
}
