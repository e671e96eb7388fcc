/*
 * Provides an editable tree list of packages with name, display name, description and version
 * columns. DisplayPackages adds one node for each PackageInfo and tags the node with it. It then
 * sizes the control to fit its rows, up to the given maximum height. Editing is refused on nodes
 * without a tag, such as the blank node the constructor adds. When a cell changes, the matching
 * field of the tagged package is set and sent to the data service through PackageUpdate; on
 * failure, the cell value is set back from the tagged object's field for that column.
 */
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
    internal class TreeControl : TreeList
    {
        internal TreeControl(IDataService pService, int maximumHeight)
        {
            m_pService = pService;
            m_maximumHeight = maximumHeight;
            Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;

            // Node images come from the shared CImageHelper list, so the indexes from
            // CImageHelper.GetIndex point into it.
            StateImageList = CImageHelper.ImageList;

            ShowingEditor += TreeControl_ShowingEditor;
            CustomNodeCellEdit += TreeControl_CustomNodeCellEdit;
            CellValueChanged += TreeControl_CellValueChanged;

            m_pColumnName = Columns.Add();
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            m_pColumnName.VisibleIndex = 1;

            m_pColumnDisplayName = Columns.Add();
            m_pColumnDisplayName.Name = "DisplayName";
            m_pColumnDisplayName.Caption = CL10nHelper.L10n("General.DisplayName");
            // The display name is shown first (VisibleIndex 0) even though it is added second;
            // node data still follows the order in which the columns were added.
            m_pColumnDisplayName.VisibleIndex = 0;

            m_pColumnDescription = Columns.Add();
            m_pColumnDescription.Name = "Description";
            m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 2;

            m_pColumnVersion = Columns.Add();
            m_pColumnVersion.Name = "Version";
            m_pColumnVersion.Caption = CL10nHelper.L10n("General.Version");
            m_pColumnVersion.VisibleIndex = 3;

            // Adds an untagged blank node at root level; because its Tag is null,
            // TreeControl_ShowingEditor blocks editing on it.
            AppendNode(null, -1);
        }

        internal bool DisplayPackages(PackageInfo[] aPackage)
        {
            try
            {
                // Batches the node additions; EndUnboundLoad sits in finally so the batch is
                // closed even if an exception is thrown.
                BeginUnboundLoad();

                int iImageIndexPackage = CImageHelper.GetIndex(c_imageIdPackage);

                foreach (PackageInfo pPackage in aPackage)
                {
                    // Values are given in the order the columns were added (Name, DisplayName,
                    // Description, Version), not in their visible order; the parent id of -1 puts
                    // each package at root level.
                    TreeListNode pNode = AppendNode(new object[] {pPackage.Name, pPackage.DisplayName, pPackage.Description, pPackage.Version }, -1, iImageIndexPackage, -1, iImageIndexPackage);
                    // The Tag is what TreeControl_ShowingEditor and TreeControl_CellValueChanged
                    // rely on to allow and save edits.
                    pNode.Tag = pPackage;
                }

                return true;
            }
            catch
            {
            }
            finally
            {
                EndUnboundLoad();
                // Called after EndUnboundLoad so the measured heights include the new nodes.
                FitHeightToContent();
            }

            return false;
        }

        /// <summary>
        /// Returns the shared image-list index for imageId. If CImageHelper lacks the image, it
        /// first fetches it from the service and adds it. Returns -1 when the service gives no
        /// image or when anything throws.
        /// </summary>
        private int GetImageIndex(string? imageId)
        {
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    System.Drawing.Image? pImage = null;

                    m_pService.ServiceGetImage(imageId, out pImage);

                    if (pImage is null)
                    {
                        return -1;
                    }

                    CImageHelper.AddImage(imageId, pImage);
                }

                return CImageHelper.GetIndex(imageId);
            }
            catch
            {
            }

            return -1;
        }

        private void FitHeightToContent()
        {
            // Refreshes the layout so the ViewInfo measurements below reflect the current nodes.
            UpdateLayout();

            // Starts from the column header panel and the border, then adds the height of each
            // top-level node.
            int iTotalHeight = ViewInfo.ColumnPanelHeight + ViewInfo.BorderSize.Height;

            foreach (TreeListNode pNode in Nodes)
            {
                iTotalHeight += ViewInfo.GetTotalNodeHeight(pNode);
            }

            // For example, a header of 20, a border of 2 and three rows of 18 give 76, which stays
            // under a cap of 300; larger totals are clipped to the cap.
            Height = Math.Min(iTotalHeight, m_maximumHeight);
        }

        private void TreeControl_ShowingEditor(object? sender, CancelEventArgs e)
        {
            // Cancelling here keeps untagged nodes, like the constructor's blank node, read-only.
            if (FocusedNode.Tag is null)
            {
                e.Cancel = true;
            }
        }

        private void TreeControl_CustomNodeCellEdit(object? sender, GetCustomNodeCellEditEventArgs e)
        {
            _ = e.Node.Tag;
        }

        private void TreeControl_CellValueChanged(object? sender, CellValueChangedEventArgs e)
        {
            bool bOk = true;

            PackageInfo pPackageOldCopy;
            if (e.Node.Tag is PackageInfo pPackageTag)
            {
                pPackageOldCopy = pPackageTag;
            }
            else
            {
                return;
            }

            PackageInfo pPackageInfo = pPackageOldCopy;

            try
            {
                // An unchanged value or an unknown column returns early without a service call;
                // since bOk is still true, finally stores pPackageInfo back into the Tag.
                string? displayName = e.Value.ToString();
                if (e.Column == m_pColumnName)
                {
                    if (pPackageInfo.Name == displayName)
                    {
                        return;
                    }

                    pPackageInfo.Name = displayName;
                }
                else if (e.Column == m_pColumnDisplayName)
                {
                    if (pPackageInfo.DisplayName == displayName)
                    {
                        return;
                    }

                    pPackageInfo.DisplayName = displayName;
                }
                else if (e.Column == m_pColumnDescription)
                {
                    if (pPackageInfo.Description == displayName)
                    {
                        return;
                    }

                    pPackageInfo.Description = displayName;
                }
                else if (e.Column == m_pColumnVersion)
                {
                    if (pPackageInfo.Version == displayName)
                    {
                        return;
                    }

                    pPackageInfo.Version = displayName;
                }
                else
                {
                    return;
                }

                // A false result from PackageUpdate makes finally set the cell value back instead
                // of saving.
                if (!m_pService.PackageUpdate(pPackageInfo))
                {
                    bOk = false;
                }
            }
            catch
            {
                bOk = false;
            }
            finally
            {
                if (bOk)
                {
                    // Storing the Tag means later edits are compared against the updated package.
                    e.Node.Tag = pPackageInfo;
                }
                else
                {
                    // Sets e.Value from pPackageOldCopy's field for the same column that was
                    // edited.
                    if (e.Column == m_pColumnName)
                    {
                        e.Value = pPackageOldCopy.Name;
                    }
                    else if (e.Column == m_pColumnDisplayName)
                    {
                        e.Value = pPackageOldCopy.DisplayName;
                    }
                    else if (e.Column == m_pColumnDescription)
                    {
                        e.Value = pPackageOldCopy.Description;
                    }
                    else if (e.Column == m_pColumnVersion)
                    {
                        e.Value = pPackageOldCopy.Version;
                    }
                }
            }
        }

        /// <summary>
        /// Key passed to CImageHelper.GetIndex to find the package icon.
        /// </summary>
        private const string c_imageIdPackage = "System-Package";

        private IDataService m_pService;
        /// <summary>
        /// The height cap applied by FitHeightToContent.
        /// </summary>
        private int m_maximumHeight;
        private TreeListColumn m_pColumnName;
        private TreeListColumn m_pColumnDisplayName;
        private TreeListColumn m_pColumnDescription;
        private TreeListColumn m_pColumnVersion;
    }
}
