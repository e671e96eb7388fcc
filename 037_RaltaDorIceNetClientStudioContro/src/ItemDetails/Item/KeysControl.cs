/*
 * Shows the keys attached to a folder, file, option object or workflow item in a tree, with links
 * to create or delete a key. UpdateContent asks the data service for the item's key list, using
 * the folder call for folders and the object call for the other five types. It rebuilds the tree
 * from that list and records the height the control needs. Creating a key opens a dialog and
 * reloads the list when the dialog returns OK. Deleting a key is handed to the tree.
 */
using System.Drawing;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Key;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    /// <summary>
    /// One registration per supported item type, each with priority 1 and a 200-pixel height cap;
    /// the constructor reads that cap back through GetAttributes.
    /// </summary>
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.Folder, Priority = 1, MaximumHeight = 200)]
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.File, Priority = 1, MaximumHeight = 200)]
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.OptionObject, Priority = 1, MaximumHeight = 200)]
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.WorkflowGroup, Priority = 1, MaximumHeight = 200)]
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.Workflow, Priority = 1, MaximumHeight = 200)]
    [ItemDetailsContent(ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType.WorkflowFilter, Priority = 1, MaximumHeight = 200)]
    public class KeysControl : ContentBase, IContent
    {
        private TreeControl m_pTreeKeys = null;

        private LinkLabel m_pCreateKey;
        private LinkLabel m_pRemoveKey;

        private System.ComponentModel.IContainer components;
        private Panel m_pPanelKeys;
        private FlowLayoutPanel m_pFlowLayoutPanel;
        /// <summary>
        /// Stays -1 until UpdateContent succeeds, so callers can tell that no height has been
        /// measured yet.
        /// </summary>
        private int m_heightRequired = -1;

        public KeysControl(IDataService pService, string folderId, ItemType itemType)
            : base(pService, folderId, itemType)
        {
            InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;

            // The tree is created in code rather than by InitializeComponent, takes the
            // attribute's height cap, and starts at the placeholder panel's size.
            m_pTreeKeys = new TreeControl(ItemId, ItemType, GetAttributes(itemType).MaximumHeight);
            m_pPanelKeys.Controls.Add(m_pTreeKeys);
            m_pTreeKeys.Size = m_pPanelKeys.Size;
            m_pCreateKey = new LinkLabel();
            m_pCreateKey.Text = CL10nHelper.L10n("ContextMenu.CreateKey");
            m_pCreateKey.Size = new Size(80, 20);
            m_pCreateKey.LinkClicked += new LinkLabelLinkClickedEventHandler(m_pCreateKey_LinkClicked);
            // The flow panel runs right to left, so this first link sits at the right edge and the
            // delete link is placed to its left.
            m_pFlowLayoutPanel.Controls.Add(m_pCreateKey);

            m_pRemoveKey = new LinkLabel();
            m_pRemoveKey.Text = CL10nHelper.L10n("ContextMenu.DeleteKey");
            m_pRemoveKey.Size = new Size(80, 20);
            m_pRemoveKey.LinkClicked += new LinkLabelLinkClickedEventHandler(m_pRemoveKey_LinkClicked);
            m_pFlowLayoutPanel.Controls.Add(m_pRemoveKey);
        }

        void m_pRemoveKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The selected key and its removal are handled entirely by the tree.
            this.m_pTreeKeys.DeleteSelectedKey();
        }

        void m_pCreateKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            NewKey();
        }

        private void NewKey()
        {
            NewKeyDialog pDialog = new NewKeyDialog();
            pDialog.ItemType = ItemType;
            pDialog.ItemId = ItemId;
            // The list is reloaded only on OK; the result of UpdateContent is not used here.
            if (pDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.UpdateContent();
            }
        }

        /// <summary>
        /// Only lays out the panels; no tree or links are created, so UpdateContent cannot fill
        /// anything on an instance built this way.
        /// </summary>
        public KeysControl()
        {
            InitializeComponent();
        }

        public bool UpdateContent()
        {
            try
            {
                // Every exit, including the early false returns and exceptions, passes through the
                // finally block that resumes layout.
                SuspendLayout();

                string[] aKeys = null;
                if (ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.Folder)
                {
                    // If the service reports failure, the method returns false and the tree keeps
                    // its previous nodes.
                    if (!Service.FolderGetKeyList(ItemId, out aKeys))
                        return false;
                }
                else if (ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.File ||
                    ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.Workflow ||
                    ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.OptionObject ||
                    ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.WorkflowFilter || 
                    ItemType == RaltaDor.IceNet.Client.Studio.UI.ItemType.WorkflowGroup)
                {
                    if (!Service.ObjectGetKeyList(ItemId, out aKeys))
                        return false;
                }

                // Old nodes are cleared before every reload, including when the new list is
                // empty.
                if (aKeys.Length >= 0)
                {
                    m_pTreeKeys.ClearNodes();
                }

                // On a display failure the old height measurement is kept.
                if (!m_pTreeKeys.DisplayKeys(aKeys))
                    return false;

                // Grows the control by however much the tree outgrew its panel: with the designer
                // sizes of 48 and 14, a tree 120 pixels tall gives 48 + 120 - 14 = 154.
                m_heightRequired = Height + m_pTreeKeys.Height - m_pPanelKeys.Height;

                return true;
            }
            catch
            {

            }
            finally
            {
                ResumeLayout();
            }

            // Reached only when an exception was swallowed by the empty catch.
            return false;
        }

        public int HeightRequired { get { return m_heightRequired; } }

        public string Title => CL10nHelper.L10n("ItemDetails.Keys");

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_pPanelKeys = new Panel();
            this.m_pFlowLayoutPanel = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // m_pPanelKeys
            // 
            this.m_pPanelKeys.Anchor = (AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.m_pPanelKeys.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelKeys.Name = "m_pPanelKeys";
            this.m_pPanelKeys.Size = new System.Drawing.Size(273, 14);
            this.m_pPanelKeys.TabIndex = 0;
            // 
            // m_pFlowLayoutPanel
            // 
            this.m_pFlowLayoutPanel.Anchor = (AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.m_pFlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            this.m_pFlowLayoutPanel.Location = new System.Drawing.Point(3, 23);
            this.m_pFlowLayoutPanel.Name = "m_pFlowLayoutPanel";
            this.m_pFlowLayoutPanel.Size = new System.Drawing.Size(273, 22);
            this.m_pFlowLayoutPanel.TabIndex = 1;
            // 
            // KeysControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_pFlowLayoutPanel);
            this.Controls.Add(this.m_pPanelKeys);
            this.MinimumSize = new System.Drawing.Size(280, 30);
            this.Name = "KeysControl";
            this.Size = new System.Drawing.Size(280, 48);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
