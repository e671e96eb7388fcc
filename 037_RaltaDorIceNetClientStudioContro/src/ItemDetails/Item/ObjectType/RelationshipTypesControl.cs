using RaltaDor.IceNet.Client.Studio.UI;
using System;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;

// ReSharper disable once CheckNamespace
namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType
{
    /// <summary>
    /// \ingroup ice_client_studio_controls_itemdetails_items
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.ObjectType, Collapsed = true, Caching = true, MaximumHeight = 250, Priority = 4)]
    public class RelationshipTypesControl : ContentBase, IContent
    {
        /// <summary>
        /// Created in the parameterized constructor, not in InitializeComponent. The parameterless
        /// constructor leaves it null, so UpdateContent then always returns false.
        /// </summary>
        private RelationshipType.TreeControl m_pTreeRelationshipTypes;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelRelationshipTypes;
        private int m_heightRequired = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipTypesControl"/> class.
        /// </summary>
        /// <param name="pService">The service.</param>
        /// <param name="objectTypeId">The object type id.</param>
        /// <param name="itemType">Type of the item.</param>
        public RelationshipTypesControl(IDataService pService, string objectTypeId, ItemType itemType)
            : base(pService, objectTypeId, itemType)
        {
            InitializeComponent();
            Dock = System.Windows.Forms.DockStyle.Fill;

            // The tree needs Service and the height limit from the class attribute, so it is built
            // here. It starts at the panel's size.
            m_pTreeRelationshipTypes = new RelationshipType.TreeControl(Service, GetAttributes(itemType).MaximumHeight)
            {
                Size = m_pPanelRelationshipTypes.Size
            };
            m_pPanelRelationshipTypes.Controls.Add(m_pTreeRelationshipTypes);
        }

        /// <summary>
        /// Default-Konstruktor
        /// </summary>
        public RelationshipTypesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Inhaltsaktualisierung bzw. erste Anzeige vorbereiten.
        /// </summary>
        /// <returns><f>true</f>, wenn der Aktualisierungsprozess erfolgreich abgewickelt wurde. Andernfalls <f>false</f>.</returns>
        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                RelTypeInfo[] pRelationshipTypes;
                if (!Service.ObjTypeGetRoles(ItemId, RelDirection.Source, true, out pRelationshipTypes)) return false;
                // ClearNodes runs once per refresh, just before the first non-empty list, or before the target pass if both are empty.
                // Example: with 0 source and 3 target types, the tree is cleared after the source
                // pass and before the target pass. With both lists empty it is cleared as well.
                bool bClear = pRelationshipTypes.Length != 0;
                if (bClear)
                    m_pTreeRelationshipTypes.ClearNodes();
                if (!m_pTreeRelationshipTypes.DisplayRelationshipTypes(pRelationshipTypes, ItemId, Direction.Source))
                    return false;
                if (!Service.ObjTypeGetRoles(ItemId, RelDirection.Target, true, out pRelationshipTypes)) return false;
                if (!bClear)
                    m_pTreeRelationshipTypes.ClearNodes();
                if (!m_pTreeRelationshipTypes.DisplayRelationshipTypes(pRelationshipTypes, ItemId, Direction.Target))
                    return false;
                // Grows the control by the amount the tree exceeds the panel. Example: height 30,
                // panel 24, tree 124 gives 30 + 124 − 24 = 130, keeping the 6-pixel margin.
                m_heightRequired = Height + m_pTreeRelationshipTypes.Height - m_pPanelRelationshipTypes.Height;
                return true;
            }
            catch
            {
                /* Nothing */
            }
            finally
            {
                ResumeLayout();
            }
            return false;
        }

        /// <summary>
        /// The height required
        /// </summary>
        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.RelationshipTypes"); }
        }

        /// <summary>
        /// Verwendete Ressourcen freigeben.
        /// </summary>
        /// <param name="disposing"><f>true</f>, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is inset 3 pixels and anchored on all sides, so it follows the control's size.
        /// The tree is added to it later.
        /// </summary>
        private void InitializeComponent()
        {
            m_pPanelRelationshipTypes = new System.Windows.Forms.Panel();
            SuspendLayout();
            // 
            // m_pPanelRelationshipTypes
            // 
            m_pPanelRelationshipTypes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_pPanelRelationshipTypes.Location = new System.Drawing.Point(3, 3);
            m_pPanelRelationshipTypes.Name = "m_pPanelRelationhshipTypes";
            m_pPanelRelationshipTypes.Size = new System.Drawing.Size(275, 24);
            m_pPanelRelationshipTypes.TabIndex = 0;
            // 
            // RelationshipTypesControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(m_pPanelRelationshipTypes);
            MinimumSize = new System.Drawing.Size(280, 30);
            Name = "RelationshipTypesControl";
            Size = new System.Drawing.Size(280, 30);
            ResumeLayout(false);
        }
    }
}
