/*
 * Shows the relationship types of one package as a tree inside a collapsible item-details section.
 * The constructor places a relationship-type tree inside a fixed panel. UpdateContent then fetches
 * the types from the data service, refills the tree and works out how tall the section must be,
 * which the host reads through HeightRequired. Any failure, including an exception, returns false
 * and leaves the earlier height in place.
 */
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
    [ItemDetailsContent(ItemType = ItemType.Package, Collapsed = true, Caching = true, MaximumHeight = 300, Priority = 4)]
    public class RelationshipTypesControl : ContentBase, IContent
    {
        public RelationshipTypesControl(IDataService pService, string packageId, ItemType itemType) : base(pService, packageId, itemType)
        {
            InitializeComponent();

            Dock = System.Windows.Forms.DockStyle.Fill;

            // The tree's height limit is the MaximumHeight of this class's ItemDetailsContent
            // attribute, read through GetAttributes, so the tree grows with its rows only up to
            // that limit.
            m_pTreeRelationshipTypes = new RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType.TreeControl(Service, GetAttributes(itemType).MaximumHeight);
            // Starting the tree at the panel's size lets UpdateContent measure how far the tree
            // grew beyond the panel.
            m_pTreeRelationshipTypes.Size = m_pPanelRelationshipTypes.Size;

            m_pPanelRelationshipTypes.Controls.Add(m_pTreeRelationshipTypes);
        }

        public RelationshipTypesControl()
        {
            InitializeComponent();
        }

        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();

                // When the service call fails, the tree keeps its old nodes and m_heightRequired
                // is left as it was.
                if (!Service.PackageGetRelTypes(ItemId, out RelTypeInfo[]? relTypes))
                {
                    return false;
                }

                // Old nodes are cleared before the new types are shown, so repeated updates do not
                // pile up rows.
                m_pTreeRelationshipTypes.ClearNodes();

                if (!m_pTreeRelationshipTypes.DisplayRelationshipTypes(relTypes))
                {
                    return false;
                }

                // Adds the tree's growth over the panel to the control's current height; for
                // example, a Height of 30, a panel of 24 and a tree of 100 give 106.
                m_heightRequired = Height + m_pTreeRelationshipTypes.Height - m_pPanelRelationshipTypes.Height;

                return true;
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, including the early returns, so the SuspendLayout call above
                // is always paired.
                ResumeLayout();
            }

            return false;
        }

        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.RelationshipTypes"); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_pPanelRelationshipTypes = new System.Windows.Forms.Panel();
            SuspendLayout();

            m_pPanelRelationshipTypes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_pPanelRelationshipTypes.Location = new System.Drawing.Point(3, 3);
            m_pPanelRelationshipTypes.Name = "m_pPanelRelationhshipTypes";
            m_pPanelRelationshipTypes.Size = new System.Drawing.Size(275, 24);
            m_pPanelRelationshipTypes.TabIndex = 0;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(m_pPanelRelationshipTypes);
            MinimumSize = new System.Drawing.Size(280, 30);
            Name = nameof(RelationshipTypesControl);
            Size = new System.Drawing.Size(280, 30);
            ResumeLayout(false);
        }

        /// <summary>
        /// Stays -1 until UpdateContent succeeds for the first time.
        /// </summary>
        private int m_heightRequired = -1;
        private RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType.TreeControl m_pTreeRelationshipTypes;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelRelationshipTypes;
    }
}
