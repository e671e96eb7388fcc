/*
 * Lists where a stream file's content is used, one row per using file and version, in a DevExpress
 * tree. UpdateContent fetches the usages for the control's ItemId from the data service and passes
 * them to the nested tree. The tree rebuilds its rows and fits its height to the content, and the
 * outer control then records the height it needs. Each row keeps its usage record in the node's
 * Tag. The "Show object" link reads that Tag back from the selection and opens the using file's
 * details in the main frame.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item
{
    /// <summary>
    /// Registered only for stream files, starting collapsed, with a 250-pixel height cap that the
    /// constructor passes to the tree.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.StreamFile, Priority = 30, Collapsed = true, MaximumHeight = 250)]
    public class UsageControl : ContentBase, IContent, IAuthControl
    {
        private TreeControl m_pTreeList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel m_pPanelTreeControl;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.LinkLabel linkShowObjectType;
        /// <summary>
        /// Stays -1 until UpdateContent completes without an exception.
        /// </summary>
        private int m_heightRequired = -1;

        public string Title => "Usages";

        public int HeightRequired => m_heightRequired;

        public UsageControl(IDataService pService, string itemId, ItemType itemType)
            : base(pService, itemId, itemType)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            // This resolves to the nested TreeControl below, which is built from the item id and
            // the height cap only.
            m_pTreeList = new TreeControl(ItemId, GetAttributes(itemType).MaximumHeight);
            m_pPanelTreeControl.Controls.Add(m_pTreeList);
            m_pTreeList.Size = m_pPanelTreeControl.Size;
        }


        /// <summary>
        /// Only builds the designer layout; m_pTreeList stays null, so UpdateContent on such an
        /// instance ends in the catch.
        /// </summary>
        public UsageControl()
        {
            InitializeComponent();
        }

        public bool UpdateContent()
        {
            try
            {
                SuspendLayout();
                FileContentUsage[] aFilesContentUsage;
                // Neither the service's return value nor DisplayContents' result is consulted, so
                // the method returns true unless an exception escapes.
                Service.FileContentGetUsagesByUuid(ItemId, out aFilesContentUsage);
                // The message label is hidden and the tree shown on every reload.
                labelMessage.Visible = false;
                m_pTreeList.Visible = true;
                m_pTreeList.DisplayContents(aFilesContentUsage);
                // Example: a 100-pixel control with its 72-pixel panel and a tree fitted to 150
                // pixels gives 100 + 150 - 72 = 178.
                m_heightRequired = Height + m_pTreeList.Height - m_pPanelTreeControl.Height;
                return true;
            }
            catch (Exception e)
            {
                // The exception's text is shown to the user, and the method then falls through to
                // return false.
                MessageBox.Show(e.Message);
            }
            finally
            {
                ResumeLayout();
            }

            return false;
        }

        /// <summary>
        /// Both arguments are ignored; the reload always uses the ItemId given at construction.
        /// </summary>
        public void ShowItemDetails(string Uuid, AuthItemType itemType)
        {
            UpdateContent();
        }

        /// <summary>
        /// Acts only on a left click, and only on the first selected node.
        /// </summary>
        private void linkShowObjectType_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                var selectedNodes = m_pTreeList.Selection;

                if (selectedNodes.Count > 0)
                {
                    var selectedNode = selectedNodes[0];

                    // Nodes without a Tag, such as the blank placeholder row, are skipped; every
                    // other node holds the FileContentUsage that DisplayContents stored.
                    if (selectedNode != null && selectedNode.Tag != null)
                    {
                        FileContentUsage pFileContentUsage = (FileContentUsage)selectedNode.Tag;

                        // Opens the details of the file that uses the content, typed as a file,
                        // with its id passed both as the item id and as the last argument.
                        IItemDetailsControl displayControl = new ItemDetailsControl(
                            ControlsConfig.Settings.DataService,
                            ControlsConfig.Settings.MainFrame,
                            typeof(ItemDetailsControl).Name,
                            pFileContentUsage.File.Id,
                            ItemType.File,
                            pFileContentUsage.File.Id);
                        ControlsConfig.Settings.MainFrame.DisplayControl(displayControl, DisplayStyle.ChildControl);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Child Class

        /// <summary>
        /// Read-only tree listing usages with eight file columns followed by seven version columns.
        /// </summary>
        internal class TreeControl : ContentTreeListBase
        {
            #region Fields

            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileId;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileType;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileName;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileDescription;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileCreatedBy;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileCreatedOn;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileChangedBy;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectFileChangedOn;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersion;
                      
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionDescription;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionCreatedOn;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionCreatedBy;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionChangedBy;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionChangedOn;
            private DevExpress.XtraTreeList.Columns.TreeListColumn m_pColumnObjectVersionFileName;
            private System.String m_itemId = "";

            #endregion

            internal TreeControl(string itemId, int maximumHeight)
            {
                // Stored on the base class; FitHeightToContent runs after each load.
                MaximumHeight = maximumHeight;
                m_itemId = itemId;

                Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);

                // No row indicator, root lines, filtering or drag and drop, so the tree is a plain
                // flat list.
                OptionsView.ShowIndicator = false;
                OptionsView.ShowRoot = false;
                OptionsCustomization.AllowFilter = false;
                AllowDrop = false;

                //
                // tree column definitions
                // 
                m_pColumnObjectFileType = Columns.Add();
                // The fifteen columns are added in the same order as the values DisplayContents
                // passes, and VisibleIndex 0 to 14 follows that order.
                m_pColumnObjectFileType.Name = "FileObjectType";
                m_pColumnObjectFileType.Caption = "Object type";
                m_pColumnObjectFileType.VisibleIndex = 0;
                m_pColumnObjectFileType.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileType.OptionsColumn.AllowEdit = false;

                m_pColumnObjectFileName = Columns.Add();
                m_pColumnObjectFileName.Name = "FileName";
                m_pColumnObjectFileName.Caption = "Name";
                m_pColumnObjectFileName.VisibleIndex = 1;
                m_pColumnObjectFileName.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileName.OptionsColumn.AllowEdit = false;

                m_pColumnObjectFileDescription = Columns.Add();
                m_pColumnObjectFileDescription.Name = "FileDescription";
                m_pColumnObjectFileDescription.Caption = "Description";
                m_pColumnObjectFileDescription.VisibleIndex = 2;
                m_pColumnObjectFileDescription.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileDescription.OptionsColumn.AllowEdit = false;

                // The ID column is set read-only only; AllowEdit is left as it is.
                m_pColumnObjectFileId = Columns.Add();
                m_pColumnObjectFileId.Name = "FileID";
                m_pColumnObjectFileId.Caption = "ID";
                m_pColumnObjectFileId.VisibleIndex = 3;
                m_pColumnObjectFileId.OptionsColumn.ReadOnly = true;

                m_pColumnObjectFileCreatedBy = Columns.Add();
                m_pColumnObjectFileCreatedBy.Name = "FileCreatedBy";
                m_pColumnObjectFileCreatedBy.Caption = "Created by";
                m_pColumnObjectFileCreatedBy.VisibleIndex = 4;
                m_pColumnObjectFileCreatedBy.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileCreatedBy.OptionsColumn.AllowEdit = false;

                m_pColumnObjectFileCreatedOn = Columns.Add();
                m_pColumnObjectFileCreatedOn.Name = "FileCreatedOn";
                m_pColumnObjectFileCreatedOn.Caption = "Created on";
                m_pColumnObjectFileCreatedOn.VisibleIndex = 5;
                m_pColumnObjectFileCreatedOn.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileCreatedOn.OptionsColumn.AllowEdit = false;

                m_pColumnObjectFileChangedBy = Columns.Add();
                m_pColumnObjectFileChangedBy.Name = "FileChangedBy";
                m_pColumnObjectFileChangedBy.Caption = "Changed by";
                m_pColumnObjectFileChangedBy.VisibleIndex = 6;
                m_pColumnObjectFileChangedBy.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileChangedBy.OptionsColumn.AllowEdit = false;

                m_pColumnObjectFileChangedOn = Columns.Add();
                m_pColumnObjectFileChangedOn.Name = "FileChangedOn";
                m_pColumnObjectFileChangedOn.Caption = "Changed on";
                m_pColumnObjectFileChangedOn.VisibleIndex = 7;
                m_pColumnObjectFileChangedOn.OptionsColumn.ReadOnly = true;
                m_pColumnObjectFileChangedOn.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersion = Columns.Add();
                m_pColumnObjectVersion.Name = "Version";
                m_pColumnObjectVersion.Caption = "Version";
                m_pColumnObjectVersion.VisibleIndex = 8;
                m_pColumnObjectVersion.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersion.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionDescription = Columns.Add();
                m_pColumnObjectVersionDescription.Name = "VersionDescription";
                m_pColumnObjectVersionDescription.Caption = "Description";
                m_pColumnObjectVersionDescription.VisibleIndex = 9;
                m_pColumnObjectVersionDescription.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersionDescription.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionCreatedBy = Columns.Add();
                m_pColumnObjectVersionCreatedBy.Name = "VersionCreatedBy";
                m_pColumnObjectVersionCreatedBy.Caption = "Created by";
                m_pColumnObjectVersionCreatedBy.VisibleIndex = 10;
                m_pColumnObjectVersionCreatedBy.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersionCreatedBy.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionCreatedOn = Columns.Add();
                m_pColumnObjectVersionCreatedOn.Name = "VersionCreatedOn";
                m_pColumnObjectVersionCreatedOn.Caption = "Created on";
                m_pColumnObjectVersionCreatedOn.VisibleIndex = 11;
                m_pColumnObjectVersionCreatedOn.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersionCreatedOn.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionChangedBy = Columns.Add();
                m_pColumnObjectVersionChangedBy.Name = "VersionChangedBy";
                m_pColumnObjectVersionChangedBy.Caption = "Changed by";
                m_pColumnObjectVersionChangedBy.VisibleIndex = 12;
                m_pColumnObjectVersionChangedBy.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersionChangedBy.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionChangedOn = Columns.Add();
                m_pColumnObjectVersionChangedOn.Name = "VersionChangedOn";
                m_pColumnObjectVersionChangedOn.Caption = "Changed on";
                m_pColumnObjectVersionChangedOn.VisibleIndex = 13;
                m_pColumnObjectVersionChangedOn.OptionsColumn.ReadOnly = true;
                m_pColumnObjectVersionChangedOn.OptionsColumn.AllowEdit = false;

                m_pColumnObjectVersionFileName = Columns.Add();
                m_pColumnObjectVersionFileName.Name = "VersionFileName";
                m_pColumnObjectVersionFileName.Caption = "File name";
                m_pColumnObjectVersionFileName.VisibleIndex = 14;
                m_pColumnObjectVersionFileName.OptionsColumn.ReadOnly = true;

                // Starts with one blank row, so the tree shows an empty line before the first
                // load.
                AppendNode(null, -1);
            }

            internal bool DisplayContents(FileContentUsage[] aFilesContentUsage)
            {
                try
                {
                    // Paired with EndUnboundLoad in the finally block so the bulk update is closed
                    // even when an exception occurs.
                    BeginUnboundLoad();

                    // A fresh blank row is added first so the tree is never empty while the old
                    // rows are removed.
                    DevExpress.XtraTreeList.Nodes.TreeListNode dummyNode = AppendNode(null, -1);

                    TopVisibleNodeIndex = 0;

                    // Nodes are copied to an array first because deleting from the live collection
                    // while enumerating it would break the loop.
                    DevExpress.XtraTreeList.Nodes.TreeListNode[] allNodes = new DevExpress.XtraTreeList.Nodes.TreeListNode[Nodes.Count];
                    Nodes.CopyTo(allNodes, 0);
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in allNodes)
                    {
                        if (node != dummyNode)
                        {
                            DeleteNode(node);
                        }
                    }

                    // For an empty array the blank row stays as the only node; a null array throws
                    // here and the method returns false.
                    if (aFilesContentUsage.Length > 0)
                    {
                        foreach (FileContentUsage pFileContentUsage in aFilesContentUsage)
                        {
                            // Each value lands in the column at the same position, so reordering
                            // the column definitions means reordering this array too.
                            DevExpress.XtraTreeList.Nodes.TreeListNode newNode = AppendNode(
                                   new object[] { pFileContentUsage.File.ObjTypeDisplayName,
                                                  pFileContentUsage.File.Name,
                                                  pFileContentUsage.File.Description,
                                                  pFileContentUsage.File.Id,
                                                  pFileContentUsage.File.CreatedBy,
                                                  pFileContentUsage.File.CreatedOn,
                                                  pFileContentUsage.File.ChangedBy,
                                                  pFileContentUsage.File.ChangedOn,

                                                  pFileContentUsage.Version.Version,
                                                  pFileContentUsage.Version.Description,
                                                  pFileContentUsage.Version.CreatedBy,
                                                  pFileContentUsage.Version.CreatedOn,
                                                  pFileContentUsage.Version.ChangedBy,
                                                  pFileContentUsage.Version.ChangedOn,
                                                  pFileContentUsage.Version.FileName }, -1);

                            // The usage record is kept on the node for the "Show object" link.
                            newNode.Tag = pFileContentUsage;
                        }

                        // The placeholder row is removed only after real rows exist.
                        DeleteNode(dummyNode);
                    }

                    return true;
                }
                catch
                {
                }
                finally
                {
                    // Fitting the height after ending the load lets the outer control measure the
                    // final tree height.
                    EndUnboundLoad();
                    FitHeightToContent();
                }

                return false;
            }
        }

        #endregion

        /// <summary>
        /// Designer layout: the message label sits inside the scrolling tree panel, and the "Show
        /// object" link is anchored bottom right and wired to its click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelTreeControl = new System.Windows.Forms.Panel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.linkShowObjectType = new System.Windows.Forms.LinkLabel();
            this.m_pPanelTreeControl.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_pPanelTreeControl
            // 
            this.m_pPanelTreeControl.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pPanelTreeControl.AutoScroll = true;
            this.m_pPanelTreeControl.Controls.Add(this.labelMessage);
            this.m_pPanelTreeControl.Location = new System.Drawing.Point(3, 3);
            this.m_pPanelTreeControl.Name = "m_pPanelTreeControl";
            this.m_pPanelTreeControl.Size = new System.Drawing.Size(277, 72);
            this.m_pPanelTreeControl.TabIndex = 1;

            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Location = new System.Drawing.Point(15, 13);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(35, 13);
            this.labelMessage.TabIndex = 7;
            this.labelMessage.Text = "label1";

            // 
            // linkShowObjectType
            // 
            this.linkShowObjectType.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Right));
            this.linkShowObjectType.AutoSize = true;
            this.linkShowObjectType.Location = new System.Drawing.Point(177, 78);
            this.linkShowObjectType.Name = "linkShowObjectType";
            this.linkShowObjectType.Size = new System.Drawing.Size(66, 13);
            this.linkShowObjectType.TabIndex = 9;
            this.linkShowObjectType.TabStop = true;
            this.linkShowObjectType.Text = "Show object";
            this.linkShowObjectType.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowObjectType_LinkClicked);

            // 
            // UsageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkShowObjectType);
            this.Controls.Add(this.m_pPanelTreeControl);
            this.Name = "UsageControl";
            this.Size = new System.Drawing.Size(283, 100);
            this.m_pPanelTreeControl.ResumeLayout(false);
            this.m_pPanelTreeControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
