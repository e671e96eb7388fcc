/*
 * Shows the keys of one folder or object as a flat, editable list and sends deletes and renames to
 * the data service. Nodes are added by DisplayKey or DisplayKeys, and each node's Tag holds the
 * key as last confirmed by the service. A right-click menu or DeleteSelectedKey passes nodes to
 * DeleteKeys, which asks for confirmation before deleting. Editing a name cell runs
 * CellValueChanged, which replaces the key on the service and then either stores the new name in
 * the Tag or puts the old name back in the cell.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Windows.Forms;

using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Key
{

    /// <summary>
    /// Represents the tree control with the keys.
    /// </summary>
    internal class TreeControl
        : ContentTreeListBase
    {

        #region Private fields

        /// <summary>
        /// Image ids resolved through CImageHelper.GetIndex into the shared image list that is set
        /// as StateImageList.
        /// </summary>
        private const string c_imageIdKey = "System-Key";
        private const string c_imageIdKeyDelete = "System-KeyDelete";

        private IDataService m_pService;

        private TreeListColumn m_pColumnName;

        /// <summary>
        /// Id and type of the item that owns the keys; the type decides whether Folder or Object
        /// service calls are made.
        /// </summary>
        private string m_referenceItemId;
        private ItemType m_referenceItemType;

        #endregion


        #region Constructors and destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        internal TreeControl(string itemId, ItemType itemType, int maximumHeight)
        {
            m_pService = ControlsConfig.Settings.DataService;

            m_referenceItemId = itemId;
            m_referenceItemType = itemType;
            MaximumHeight = maximumHeight;

            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;
            // Node icons come from the state image slot, so AppendNode passes the key image index
            // as its last argument.
            StateImageList = CImageHelper.ImageList;

            ShowingEditor += TreeControl_ShowingEditor;
            CustomNodeCellEdit += TreeControl_CustomNodeCellEdit;
            CellValueChanged += TreeControl_CellValueChanged;

            // The manager is kept only as a local; its NodeMouseUp event opens the context menu.
            CTreeEventManager pTreeEventManager = new CTreeEventManager(this);
            pTreeEventManager.NodeMouseUp += pTreeEventManager_NodeMouseUp;

            m_pColumnName = Columns.Add();
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            m_pColumnName.VisibleIndex = 0;
        }



        #endregion


        #region Private methods

        private void pTreeEventManager_NodeMouseUp(object sender, TreeNodeEventArgs e)
        {
            // Nodes without a Tag are not keys, so they get no menu; they also cannot be edited,
            // because TreeControl_ShowingEditor cancels the editor for them.
            if (e.Node != null
                && e.Node.Tag != null
                && e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                System.Windows.Forms.ContextMenuStrip pMenu = new System.Windows.Forms.ContextMenuStrip();
                pMenu.ImageList = CImageHelper.ImageList;
                // Focusing the clicked node lets the menu target it and keeps DeleteSelectedKey in
                // step with it.
                Selection.Clear();
                FocusedNode = e.Node;

                System.Windows.Forms.ToolStripMenuItem pItemDelete = new System.Windows.Forms.ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Delete"));
                pItemDelete.ImageIndex = CImageHelper.GetIndex(c_imageIdKeyDelete);
                pItemDelete.Click += pDelete_Click;
                // The node travels on the menu item's Tag so that pDelete_Click knows which key to
                // delete.
                pItemDelete.Tag = e.Node;
                pMenu.Items.Add(pItemDelete);

                if (pMenu.Items.Count > 0)
                {
                    pMenu.Show(this.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                }

            }
        }

        private void pDelete_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem pMenuItem = sender as System.Windows.Forms.ToolStripMenuItem;
            TreeListNode pNode = pMenuItem.Tag as TreeListNode;
            DeleteKeys(new TreeListNode[] { pNode });
        }

        #endregion


        #region Internal methods

        /// <summary>
        /// Displays the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True, if the display was successful.</returns>
        internal bool DisplayKey(string key)
        {
            try
            {
                // The finally block always ends the unbound load and refits the height, even when
                // AppendNode throws; the exception is swallowed and false is returned.
                BeginUnboundLoad();

                int iKeys = CImageHelper.GetIndex(c_imageIdKey);

                // Parent id -1 adds the node at root level, and the key text is both the cell
                // value and the Tag.
                TreeListNode pNode = AppendNode(new object[] { key }, -1, iKeys, -1, iKeys);
                pNode.Tag = key;

                return true;
            }
            catch { }
            finally
            {
                EndUnboundLoad();

                FitHeightToContent();
            }
            return false;
        }

        /// <summary>
        /// Displays the keys.
        /// </summary>
        /// <param name="aKey">The keys.</param>
        /// <returns>True, if the display was successful.</returns>
        internal bool DisplayKeys(string[] aKey)
        {
            try
            {
                BeginUnboundLoad();

                int iKeys = CImageHelper.GetIndex(c_imageIdKey);
                // A null array throws inside the try and returns false; an empty array adds
                // nothing and returns true. A failure part way through keeps the nodes already
                // added.
                foreach (string key in aKey)
                {
                    TreeListNode pNode = AppendNode(new object[] { key }, -1, iKeys, -1, iKeys);
                    pNode.Tag = key;
                }

                return true;
            }
            catch { }
            finally
            {
                EndUnboundLoad();

                FitHeightToContent();
            }
            return false;
        }

        public void DeleteSelectedKey()
        {
            if (FocusedNode != null)
            {
                TreeListNode[] aKeys = new TreeListNode[] { FocusedNode };
                DeleteKeys(aKeys);
            }
        }

        private void DeleteKeys(TreeListNode[] aKeys)
        {
            // One node gets a prompt naming the key; more nodes get a prompt with the count.
            // Cancel leaves the service and the tree unchanged.
            if (aKeys.Length==1)
            {
                if (MessageBox.Show("Delete key " + aKeys[0].Tag?.ToString() + "?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) { return; }
            }
            else
            {
                if (MessageBox.Show("Delete " + aKeys.Length.ToString() + " keys?", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK) { return; }
            }

            try
            {
                foreach(TreeListNode pTreeListNode in aKeys)
                {
                    // Nodes with a null Tag are skipped without a message.
                    string sKey = (string)pTreeListNode.Tag;
                    if(sKey!=null)
                    {
                        // Any item type other than Folder is deleted as an object key.
                        if (m_referenceItemType != ItemType.Folder)
                        {
                            // A false result is turned into an exception whose message is the key,
                            // so the error dialog reads "Cannot delete key: <key>". Keys handled
                            // before the failure are already removed from both the service and the
                            // tree.
                            if (!m_pService.ObjectDeleteKey(m_referenceItemId, sKey)) { throw new InvalidOperationException(sKey); }
                        }
                        else
                        {
                            if (!m_pService.FolderDeleteKey(m_referenceItemId, sKey)) { throw new InvalidOperationException(sKey); }
                        }
                        // The node is removed only after the service confirms the delete.
                        DeleteNode(pTreeListNode);
                    }
                }
            }
            catch(Exception pException)
            {
                MessageBox.Show("Cannot delete key: " + pException.Message, "Error");
            }
        }


        #endregion


        #region Event handlers, called from the tree view

        private void TreeControl_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Only nodes carrying a key Tag can be edited.
            if (FocusedNode.Tag == null)
            {
                e.Cancel = true;
                return;
            }
        }

        private void TreeControl_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
            string key = e.Node.Tag as string;
        }

        /// <summary>
        /// Rename is sent as create-new then delete-old (delete-old then create-new for the Object
        /// type); any false result or exception clears bOK, and the finally block puts the old
        /// name back into the cell.
        /// </summary>
        private void TreeControl_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            bool bOK = true;

            // Builds an array indexed like Nodes from the confirmed keys in the Tags; the cell
            // itself already holds the edited text.
            string[] aRealValues = new string[Nodes.Count];
            foreach (TreeListNode pTreeListNode in Nodes)
            {
                aRealValues[Nodes.IndexOf(pTreeListNode)] = pTreeListNode.Tag.ToString();
            }
            // The clone keeps the old names for the service calls and for reverting the cell.
            string[] aOldValues = (string[])aRealValues.Clone();

            try
            {
                if (e.Column == m_pColumnName)
                {
                    // Returning here still runs the finally block with bOK true, which writes the
                    // unchanged name back to the Tag.
                    if (aRealValues[Nodes.IndexOf(e.Node)] == e.Value.ToString()) { return; } // The value was not changed.
                    aRealValues[Nodes.IndexOf(e.Node)] = e.Value.ToString();
                }
                else { return; }

                // Renaming "A" to "B" on a Folder calls FolderCreateKey("B") and then
                // FolderDeleteKey("A"); if that delete fails, FolderDeleteKey("B") removes the new
                // key again, and the cell reverts to "A".
                switch (m_referenceItemType)
                {
                    case ItemType.Folder:
                        {
                            // The new key is created first, so a failed create leaves the old key
                            // in place while the cell is reverted to show it.
                            if (!m_pService.FolderCreateKey(m_referenceItemId, e.Value.ToString())) { bOK = false; return; }
                            // The second call undoes the create so that the key does not exist
                            // under both names.
                            if (!m_pService.FolderDeleteKey(m_referenceItemId, aOldValues[Nodes.IndexOf(e.Node)])) { bOK = false; m_pService.FolderDeleteKey(m_referenceItemId, e.Value.ToString()); return; }
                        }
                        break;
                    case ItemType.Object:
                        {
                            if (!m_pService.ObjectDeleteKey(m_referenceItemId, aOldValues[Nodes.IndexOf(e.Node)])) { bOK = false; return; }
                            if (!m_pService.ObjectCreateKey(m_referenceItemId, e.Value.ToString())) { bOK = false; return; }
                        }
                        break;
                    // Any other item type uses the Object service calls in the Folder order:
                    // create first, and undo the create if the old key cannot be deleted.
                    default:
                        {
                            if (!m_pService.ObjectCreateKey(m_referenceItemId, e.Value.ToString())) { bOK = false; return; }
                            if (!m_pService.ObjectDeleteKey(m_referenceItemId, aOldValues[Nodes.IndexOf(e.Node)])) { bOK = false; m_pService.ObjectDeleteKey(m_referenceItemId, e.Value.ToString()); return; }
                        }
                        break;
                }
            }
            catch
            {
                // Exceptions from the service are handled like a false result: the finally block
                // reverts the cell.
                bOK = false;
                return;
            }
            finally
            {
                if (bOK)
                {
                    // After success the Tag takes the new name, so later deletes and renames use
                    // it.
                    e.Node.Tag = aRealValues[Nodes.IndexOf(e.Node)];
                }
                else
                {
                    if (e.Column == m_pColumnName)
                    {
                        // Assigning e.Value puts the old name back in the edited cell.
                        e.Value = aOldValues[Nodes.IndexOf(e.Node)];
                    }
                }
            }
        }

        #endregion

    }

}
