/*
 * Shows the stored content versions of a file item in a tree grid and lets the user delete
 * selected versions or open one for preview. UpdateContent asks the service whether the item is a
 * file. If it is, UpdateContent fetches the version list and hands it to the nested TreeControl,
 * which rebuilds its rows and tags each row with its ContentVersionInfo. The two link handlers
 * read those tags from the current selection, so they act only on rows that DisplayContents
 * created. After each load or delete the tree is fitted to its content, and HeightRequired reports
 * the height the host should give the whole control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    [ItemDetailsContent(ItemType = ItemType.File, Priority = 30, Collapsed = true, MaximumHeight = 250)]
    public partial class FilesControl : ContentBase , IContent, IAuthControl
    {
        /// <summary>
        /// Created only by the service constructor and placed inside m_pPanelTreeControl; it stays
        /// null when the parameterless constructor is used.
        /// </summary>
        TreeControl m_pTreeList;

        public string Title
        {
            get { return CL10nHelper.L10n("ItemDetails.FileVersions");} 
        }

        /// <summary>
        /// Stays -1 until UpdateContent has run once. After that it holds either the measured
        /// height for a file or the fixed 40 for a non-file object.
        /// </summary>
        int m_heightRequired = -1;
        public int HeightRequired
        {
            get { return m_heightRequired; }
        }

        public FilesControl(IDataService pService, string itemId, ItemType itemType)
            : base(pService, itemId, itemType)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            // Breite vom Treecontrol anpassen:
            m_pTreeList = new TreeControl(ItemId, GetAttributes(itemType).MaximumHeight);
            m_pPanelTreeControl.Controls.Add(m_pTreeList);
            // Matching the panel size gives the tree its starting width and height. The tree is
            // anchored left, right and top, so it follows the panel's width while its height is
            // left to FitHeightToContent.
            m_pTreeList.Size = m_pPanelTreeControl.Size;
        }

        /// <summary>
        /// Builds only the designer layout; no tree is created and no service or item is set here.
        /// </summary>
        public FilesControl()
        {
            InitializeComponent();
        }

        #region IItemDetailsControl implementation

        public bool UpdateContent()
        {
            try
            {
                // Layout is suspended for the whole refresh and resumed in finally, so it is
                // restored on success, on failure and on the early return.
                SuspendLayout();
                
                ObjectDetail aDetails;
                Service.ObjectGetDetails(ItemId, out aDetails);

                // Versions are fetched only for file objects; any other object gets a message
                // instead of the tree.
                if (aDetails.ObjInfo.IsFile)
                {
                    ContentVersionInfo[] aDescriptions;
                    Service.FileGetContentVersions(ItemId, out aDescriptions);
                    labelMessage.Visible = false;
                    m_pTreeList.Visible = true;
                    m_pTreeList.DisplayContents(aDescriptions);
                    // The control grows by as much as the fitted tree exceeds the panel. With the
                    // designer sizes (control 99, panel 72), a tree fitted to 150 pixels gives 99
                    // + 150 - 72 = 177.
                    m_heightRequired = Height + m_pTreeList.Height - m_pPanelTreeControl.Height;
                }
                else
                {
                    m_pTreeList.Visible = false;
                    labelMessage.Visible = true;
                    labelMessage.Text = "This object is not a file.";
                    // Only the message label is shown, so a fixed height is reported instead of
                    // one measured from the tree.
                    m_heightRequired = 40;
                }

                return true;
            }
            catch (Exception)
            {
            }
            finally
            {
                ResumeLayout();
            }

            // Reached only when a service call or the tree update threw; the exception is dropped
            // and the caller sees false.
            return false;
        }

        #endregion

        #region IAuthControl implementation
        /// <summary>
        /// Both parameters are ignored; the refresh always uses the ItemId given to the
        /// constructor.
        /// </summary>
        public void ShowItemDetails(string itemId, AuthItemType itemType)
        {
            UpdateContent();
        }
        #endregion

        #region TreeControl

        /// <summary>
        /// A tree grid with one flat level of rows and ten read-only columns, whose order matches
        /// the value array built in DisplayContents.
        /// </summary>
        internal class TreeControl : ContentTreeListBase
        {
            #region member
            TreeListColumn m_pColumnVersion;
            TreeListColumn m_pColumnFile;
            TreeListColumn m_pColumnDescription;
            TreeListColumn m_pColumnCreated;
            TreeListColumn m_pColumnCreatedBy;
            TreeListColumn m_pColumnModified;
            TreeListColumn m_pColumnModifiedBy;
            TreeListColumn m_pColumnUuid;
            TreeListColumn m_pColumnSize;
            TreeListColumn m_pColumnVault;
            #endregion

            string  m_itemId;

            /// <summary>
            /// Constructor.
            /// </summary>
            internal TreeControl(string itemId, int maximumHeight)
            {
                MaximumHeight = maximumHeight;
                m_itemId = itemId;
                // It is not anchored at the bottom, so height changes of the panel do not stretch
                // the tree.
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                OptionsView.ShowIndicator = false;
                OptionsView.ShowRoot = false;
                OptionsCustomization.AllowFilter = false;
                AllowDrop = false;
                // Visible indexes 0 to 9 must stay in the same order as the values appended per
                // row in DisplayContents, because AppendNode fills the cells by position.
                m_pColumnVersion = Columns.Add();
                m_pColumnVersion.Name = "File";       
                m_pColumnVersion.Caption = CL10nHelper.L10n("General.Version");    // Abfrage Version
                m_pColumnVersion.VisibleIndex = 0;
                m_pColumnVersion.OptionsColumn.ReadOnly = true;
                m_pColumnVersion.OptionsColumn.AllowEdit = false;
                m_pColumnFile = Columns.Add();
                m_pColumnFile.Name = "File";       
                m_pColumnFile.Caption = CL10nHelper.L10n("General.FileName");    // Abfrage File
                m_pColumnFile.VisibleIndex = 1;
                m_pColumnFile.OptionsColumn.ReadOnly = true;
                m_pColumnFile.OptionsColumn.AllowEdit = false;
                m_pColumnDescription = Columns.Add();
                m_pColumnDescription.Name = "Description";
                m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
                m_pColumnDescription.VisibleIndex = 2;
                m_pColumnDescription.OptionsColumn.ReadOnly = true;
                m_pColumnDescription.OptionsColumn.AllowEdit = false;
                m_pColumnCreated = Columns.Add();
                m_pColumnCreated.Name = "Created";
                m_pColumnCreated.Caption = CL10nHelper.L10n("General.CreatedOn");
                m_pColumnCreated.VisibleIndex = 3;
                m_pColumnCreated.OptionsColumn.ReadOnly = true;
                m_pColumnCreated.OptionsColumn.AllowEdit = false;
                m_pColumnCreatedBy = Columns.Add();
                m_pColumnCreatedBy.Name = "CreatedBy";
                m_pColumnCreatedBy.Caption = CL10nHelper.L10n("General.CreatedBy");
                m_pColumnCreatedBy.VisibleIndex = 4;
                m_pColumnCreatedBy.OptionsColumn.ReadOnly = true;
                m_pColumnCreatedBy.OptionsColumn.AllowEdit = false;
                m_pColumnModified = Columns.Add();
                m_pColumnModified.Name = "Modified";
                m_pColumnModified.Caption = CL10nHelper.L10n("General.ModifiedOn");
                m_pColumnModified.VisibleIndex = 5;
                m_pColumnModified.OptionsColumn.ReadOnly = true;
                m_pColumnModified.OptionsColumn.AllowEdit = false;
                m_pColumnModifiedBy = Columns.Add();
                m_pColumnModifiedBy.Name = "ModifiedBy";
                m_pColumnModifiedBy.Caption = CL10nHelper.L10n("General.ModifiedBy");
                m_pColumnModifiedBy.VisibleIndex = 6;
                m_pColumnModifiedBy.OptionsColumn.ReadOnly = true;
                m_pColumnModifiedBy.OptionsColumn.AllowEdit = false;
                m_pColumnUuid = Columns.Add();
                m_pColumnUuid.Name = "Uuid";
                m_pColumnUuid.Caption =  CL10nHelper.L10n("General.UUID");
                m_pColumnUuid.VisibleIndex = 7;
                m_pColumnUuid.OptionsColumn.ReadOnly = true;
                m_pColumnSize = Columns.Add();
                m_pColumnSize.Name = "Size";
                m_pColumnSize.Caption = CL10nHelper.L10n("General.Size");    // Abfrage Size
                m_pColumnSize.VisibleIndex = 8;
                m_pColumnSize.OptionsColumn.ReadOnly = true;
                m_pColumnSize.OptionsColumn.AllowEdit = false;
                m_pColumnVault = Columns.Add();
                m_pColumnVault.Name = "Vault";
                m_pColumnVault.Caption = CL10nHelper.L10n("General.Vault");
                m_pColumnVault.VisibleIndex = 9;
                m_pColumnVault.OptionsColumn.ReadOnly = true;
                m_pColumnVault.OptionsColumn.AllowEdit = false;
                // Starts the tree with one empty row, so it is not empty before the first
                // DisplayContents call.
                AppendNode(null, -1);   // add root node
            }

            internal bool DisplayContents(ContentVersionInfo[] aVersions)
            {
                try
                {
                    BeginUnboundLoad();
                    // A fresh empty node is appended first so that something remains after
                    // clearing; it is the one node the loop below keeps.
                    TreeListNode pRootNode = AppendNode(null, -1);
                    TopVisibleNodeIndex = 0;
                    // The nodes are copied to an array so the loop does not enumerate Nodes while
                    // DeleteNode removes entries from it.
                    TreeListNode[] aChildren = new TreeListNode[Nodes.Count];
                    Nodes.CopyTo(aChildren, 0);
                    foreach (TreeListNode pChildNode in aChildren)
                    {
                        if (pChildNode != pRootNode)
                        {
                            DeleteNode(pChildNode);
                        }
                    }
                    // With an empty array the empty placeholder row is kept, and the method still
                    // returns true.
                    if (aVersions.Length > 0)
                    {
                        foreach (ContentVersionInfo aValue in aVersions)
                        {
                            TreeListNode pNode = AppendNode(new object[]
                                { 
                                    aValue.Version,
                                    aValue.FileName,
                                    aValue.Description,
                                    aValue.CreatedOn,
                                    aValue.CreatedBy,
                                    aValue.ChangedOn,
                                    aValue.ChangedBy,
                                    aValue.Uuid,
                                    aValue.Size,
                                    aValue.VaultName
                                }, 
                                -1);
                            // The delete and show-content handlers read this tag back; rows
                            // without a tag, such as the placeholder, are ignored there.
                            pNode.Tag = aValue;
                        }
                        // The placeholder is removed only after real rows exist, so an empty
                        // version list leaves one blank row rather than none.
                        DeleteNode(pRootNode);
                    }
                    return true;
                }
                catch (Exception)
                {
                }
                finally
                {
                    // EndUnboundLoad runs even after an exception. The height is fitted after it,
                    // so it measures the final set of rows.
                    EndUnboundLoad();
                    FitHeightToContent();
                }

                // Reached only if an exception was caught; the tree keeps whatever rows were built
                // before it.
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Asks once for confirmation, destroys every selected tagged version on the server, then
        /// removes the matching rows.
        /// </summary>
        private void linkDeleteVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                TreeListMultiSelection pSelectedNodes = m_pTreeList.Selection;
                if (pSelectedNodes.Count > 0)
                {
                    // Declining the prompt returns before any server call; the finally below still
                    // refits the tree.
                    if (MessageBox.Show("Are you sure you want to delete selected items?", "Delete version...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                    // Rows are gathered here and deleted after the loop, so Selection is not
                    // changed while it is being enumerated.
                    List<TreeListNode> pRemovedNodes = new List<TreeListNode>(pSelectedNodes.Count);
                    try
                    {
                        foreach (TreeListNode pNode in pSelectedNodes)
                        {
                            if (      pNode != null
                                  &&  pNode.Tag != null)
                            {
                                ContentVersionInfo aInfo = (ContentVersionInfo)pNode.Tag;
                                // Versions are destroyed on the server one by one. If a call throws,
                                // the versions already destroyed are still removed from the tree,
                                // and the error is shown to the user.
                                Service.FileDestroyContentVersion(ItemId, aInfo.Version);
                                pRemovedNodes.Add(pNode);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Delete version...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // This removal runs whether or not the loop finished, so rows whose server
                    // call was never made stay in the tree.
                    foreach (TreeListNode pRemovedNode in pRemovedNodes)
                    {
                        m_pTreeList.DeleteNode(pRemovedNode);
                    }
                }
            }
            finally
            {
                // Refits in every case, including an empty selection or a cancelled prompt.
                m_pTreeList.FitHeightToContent();
            }
        }

        // zeigt Dateiinhalt der ausgewählten Datei
        private void linkShowFileContent_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only left-button clicks open a preview.
            if (e.Button == MouseButtons.Left)
            {
                TreeListMultiSelection pSelectedNodes = m_pTreeList.Selection;
                if (pSelectedNodes.Count > 0)
                {
                    // When several rows are selected, only the first one is opened.
                    TreeListNode pNode = pSelectedNodes[0];
                    if (    pNode != null
                        &&  pNode.Tag != null)
                    {
                        ContentVersionInfo aInfo = (ContentVersionInfo)pNode.Tag;
                        String uuid = aInfo.Uuid;
                        // Opens a new details view of type FilePreview for the version's Uuid,
                        // passing the Uuid both as the item id and as the last argument. It uses
                        // the data service and main frame from ControlsConfig, not this control's
                        // Service.
                        IItemDetailsControl pDetails = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, uuid, ItemType.FilePreview, uuid);
                        ControlsConfig.Settings.MainFrame.DisplayControl(pDetails, DisplayStyle.ItemDetails);
                    }
                }
            }
        }
    }
}
