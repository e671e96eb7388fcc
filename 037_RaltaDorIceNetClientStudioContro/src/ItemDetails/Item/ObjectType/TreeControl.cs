/*
 * Shows object types as a flat, read-only DevExpress tree, with columns for name, display name,
 * description and two boolean flags. DisplayObjectTypes fills the rows, getting each row's icon
 * from the data service and caching it in the shared image list. After each load the control sizes
 * its height to fit the rows, up to a fixed cap. A left click on a display-name cell, or the
 * right-click menu, opens that object type's details in a new tab. Cell value changes are sent to
 * the service through ObjTypeUpdate and rolled back when the update fails.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraTreeList;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.ObjectType
{
    internal class TreeControl : TreeList
    {
        private IDataService m_pService;
        /// <summary>
        /// Upper limit for Height in pixels, and the exact height while Maximized is true.
        /// </summary>
        private int m_maximumHeight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDisplayName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnIsAbstract;
        private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnIsBulk;
        /// <summary>
        /// When true, FitHeightToContent uses the full maximum height and ignores the content
        /// height.
        /// </summary>
        public bool Maximized = false;

        public CTreeEventManager pTreeEventManager;

        internal TreeControl(IDataService pService, int maximumHeight)
        {
            m_pService = pService;
            m_maximumHeight = maximumHeight;

            Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            OptionsView.ShowIndicator = false;
            // With ShowRoot off and every node appended at root level, the list reads as a plain
            // table.
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;
            StateImageList = CImageHelper.ImageList;
            // ShowingEditor cancels every editor, so users cannot edit cells in place.
            ShowingEditor += new CancelEventHandler(TreeControl_ShowingEditor);
            CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(TreeControl_CustomNodeCellEdit);
            CellValueChanged += new CellValueChangedEventHandler(TreeControl_CellValueChanged);

            pTreeEventManager = new CTreeEventManager(this);
            pTreeEventManager.NodeMouseUp += new TreeNodeEventHandler(pTreeEventManager_NodeMouseUp);

            m_pColumnName = Columns.Add();
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            // VisibleIndex sets only the on-screen order, so DisplayName shows first. Node data
            // arrays still follow the order the columns were added: Name, DisplayName,
            // Description, Abstract, Bulk.
            m_pColumnName.VisibleIndex = 1;

            m_pColumnDisplayName = Columns.Add();
            m_pColumnDisplayName.Name = "DisplayName";
            m_pColumnDisplayName.Caption = CL10nHelper.L10n("General.DisplayName");
            m_pColumnDisplayName.VisibleIndex = 0;
            // Underlined blue text marks this column as the clickable one that NodeMouseUp reacts
            // to on a left click.
            m_pColumnDisplayName.AppearanceCell.Font = new Font(m_pColumnDisplayName.AppearanceCell.Font, FontStyle.Underline);
            m_pColumnDisplayName.AppearanceCell.ForeColor = Color.Blue;

            m_pColumnDescription = Columns.Add();
            m_pColumnDescription.Name = "Description";
            m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 2;

            m_pColumnIsAbstract = Columns.Add();
            m_pColumnIsAbstract.Name = "Abstract";
            m_pColumnIsAbstract.Caption = CL10nHelper.L10n("ItemDetails.Abstract");
            m_pColumnIsAbstract.VisibleIndex = 3;

            m_pColumnIsBulk = Columns.Add();
            m_pColumnIsBulk.Name = "Bulk";
            m_pColumnIsBulk.Caption = CL10nHelper.L10n("ItemDetails.Bulk");
            m_pColumnIsBulk.VisibleIndex = 4;

            // Appends an empty node with a null Tag. The mouse and editor handlers skip nodes with
            // a null Tag, and CellValueChanged skips any node whose Tag is not an ObjectTypeInfo.
            AppendNode(null, -1);
        }

        private void ShowDetails(ObjectTypeInfo sObjectType)
        {
            // The object type id is passed twice, once as the details item id and once as the last
            // argument.
            IItemDetailsControl pDetailsControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, sObjectType.Id, ItemType.OBJECTTYPE, sObjectType.Id);
            ControlsConfig.Settings.MainFrame.DisplayControl(pDetailsControl, DisplayStyle.TAB);
        }

        private void pTreeEventManager_NodeMouseUp(object sender, TreeNodeEventArgs e)
        {
            // Only nodes that carry an ObjectTypeInfo in Tag react to clicks, so the untagged node
            // does nothing.
            if (e.Node != null && e.Node.Tag != null)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    ContextMenuStrip pContextMenu = new ContextMenuStrip();
                    pContextMenu.ImageList = CImageHelper.ImageList;

                    // Clears the selection and focuses the clicked node first, so the highlighted
                    // row matches the menu being opened.
                    Selection.Clear();
                    FocusedNode = e.Node;

                    ToolStripMenuItem pShowDetails = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                    pShowDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                    pShowDetails.Click += new EventHandler(pShowDetails_Click);
                    // The menu item carries the node itself. pShowDetails_Click reads the
                    // ObjectTypeInfo back from the node's Tag.
                    pShowDetails.Tag = e.Node;
                    pContextMenu.Items.Add(pShowDetails);

                    if (pContextMenu.Items.Count > 0)
                    {
                        // The mouse position is in control coordinates, so it is converted to
                        // screen coordinates for the popup.
                        pContextMenu.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                    }
                }
                else if ((e.Button == System.Windows.Forms.MouseButtons.Left)
                    && (FocusedColumn == m_pColumnDisplayName))
                {
                    ObjectTypeInfo sObjectType = (ObjectTypeInfo)e.Node.Tag;
                    ShowDetails(sObjectType);
                }
            }
        }

        private void pShowDetails_Click(object sender, EventArgs e)
        {
            // Unwraps sender, then the menu item Tag (the node), then the node Tag (the
            // ObjectTypeInfo). Each cast throws if that chain was set up differently.
            ObjectTypeInfo sObjectType = (ObjectTypeInfo)((TreeListNode)((ToolStripMenuItem)sender).Tag).Tag;
            ShowDetails(sObjectType);
        }

        /// <summary>
        /// Returns true once every type is appended, and false if anything throws, including a null
        /// array. An empty array appends nothing and returns true. Rows are added after any
        /// existing nodes.
        /// </summary>
        internal bool DisplayObjectTypes(ObjectTypeInfo[] aObjectType)
        {
            try
            {
                // Batching the appends between BeginUnboundLoad and EndUnboundLoad avoids a
                // relayout for each node.
                BeginUnboundLoad();

                for (int iObjectTypeCounter = 0; iObjectTypeCounter < aObjectType.Length; iObjectTypeCounter++)
                {
                    ObjectTypeInfo sObjectType = aObjectType[iObjectTypeCounter];

                    // The type's Name doubles as the image id, so the icon is looked up by type
                    // name.
                    int imageIndex = GetImageIndex(sObjectType.Name);

                    // Parent id -1 places the node at root level. The last argument is the state
                    // image index, drawn from StateImageList, which the constructor set to the
                    // shared image list.
                    TreeListNode oNode = AppendNode(new object[] { sObjectType.Name, sObjectType.DisplayName, sObjectType.Description, sObjectType.IsAbstract, sObjectType.IsBulk }, -1, imageIndex, -1, imageIndex);

                    oNode.Tag = sObjectType;
                }

                return true;

            }
            catch
            {
            }
            finally
            {
                // Runs on success and on failure, so the load is always closed and the height
                // matches whatever rows were added.
                EndUnboundLoad();
                FitHeightToContent();
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the image in the shared list, downloading it from the service once
        /// and caching it under imageId. Returns -1 (no image) if the service gives null or throws.
        /// </summary>
        private int GetImageIndex(string imageId)
        {
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    System.Drawing.Image img = null;
                    m_pService.ServiceGetImage(imageId, out img);

                    if (img == null)
                    {
                        return -1;
                    }

                    CImageHelper.AddImage(imageId, img);
                }

                return CImageHelper.GetIndex(imageId);
            }
            catch
            {
                return -1;
            }
        }

        public void FitHeightToContent()
        {
            // Refreshes the layout so the ViewInfo measurements below reflect the current nodes.
            UpdateLayout();
            int totalHeight = ViewInfo.ColumnPanelHeight + ViewInfo.BorderSize.Height;
            // Adds the full height of each root node. For example, with a 20 px header, 2 px
            // border and five 18 px rows, the total is 112; with a 300 px maximum, Height becomes
            // 112.
            foreach (TreeListNode node in Nodes) totalHeight += ViewInfo.GetTotalNodeHeight(node);

            if (Maximized)
            {
                Height = m_maximumHeight;
            }
            else
            {
                Height = Math.Min(totalHeight, m_maximumHeight);
            }
        }

        private void TreeControl_ShowingEditor(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void TreeControl_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // The untagged node keeps the default editors.
            if (e.Node.Tag == null)
            {
                return;
            }

            if (e.Column == m_pColumnIsAbstract)
            {
                // A new check editor is built on each call. It maps true and false so the boolean
                // IsAbstract value shows as a ticked box.
                RepositoryItemCheckEdit pRepositoryItemCheckEdit = new RepositoryItemCheckEdit();
                pRepositoryItemCheckEdit.ValueChecked = true;
                pRepositoryItemCheckEdit.ValueUnchecked = false;
                e.RepositoryItem = pRepositoryItemCheckEdit;
            }
            else
            if (e.Column == m_pColumnIsBulk)
            {
                RepositoryItemCheckEdit pRepositoryItemCheckEdit = new RepositoryItemCheckEdit();
                pRepositoryItemCheckEdit.ValueChecked = true;
                pRepositoryItemCheckEdit.ValueUnchecked = false;
                e.RepositoryItem = pRepositoryItemCheckEdit;
            }
        }

        private void TreeControl_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            bool bUpdateOK = true;

            ObjectTypeInfo sObjectType;

            // Handles only nodes carrying an ObjectTypeInfo. Other nodes, such as the untagged
            // one, are left alone.
            if (e.Node.Tag is ObjectTypeInfo)
            {
                sObjectType = (ObjectTypeInfo)e.Node.Tag;
            }
            else
            {
                return;
            }

            // Keeps the pre-edit values so the finally block can put the cell back if the update
            // fails.
            ObjectTypeInfo sObjTypeOriginal = sObjectType;

            try
            {
                if (e.Column == m_pColumnName)
                {
                    // An unchanged value returns early. The finally block still runs with
                    // bUpdateOK true and reassigns the same Tag. A null e.Value throws here and
                    // leads to a rollback.
                    if (sObjectType.Name == e.Value.ToString())
                    {
                        return;
                    }

                    sObjectType.Name = e.Value.ToString();
                }
                else if (e.Column == m_pColumnDisplayName)
                {
                    if (sObjectType.DisplayName == e.Value.ToString())
                    {
                        return;
                    }

                    sObjectType.DisplayName = e.Value.ToString();
                }
                else if (e.Column == m_pColumnDescription)
                {
                    if (sObjectType.Description == e.Value.ToString())
                    {
                        return;
                    }

                    sObjectType.Description = e.Value.ToString();
                }
                else
                {
                    // Edits in the Abstract and Bulk columns are never sent to the service.
                    return;
                }

                // A false result from the service is treated the same as an exception, so both
                // lead to a rollback.
                if (!m_pService.ObjTypeUpdate(sObjectType))
                {
                    bUpdateOK = false;
                }
            }
            catch
            {
                bUpdateOK = false;
            }
            finally
            {
                if (bUpdateOK)
                {
                    e.Node.Tag = sObjectType;
                }
                else
                {
                    // On failure, the cell value is reset to the original value for whichever text
                    // column was edited.
                    if (e.Column == m_pColumnName)
                    {
                        e.Value = sObjTypeOriginal.Name;
                    }
                    else
                    if (e.Column == m_pColumnDisplayName)
                    {
                        e.Value = sObjTypeOriginal.DisplayName;
                    }
                    else
                    if (e.Column == m_pColumnDescription)
                    {
                        e.Value = sObjTypeOriginal.Description;
                    }
                }
            }
        }
    }
}
