/*
 * Shows attribute-type records as rows of a DevExpress tree list and saves single-cell edits
 * through a data service. The constructor builds six columns and appends one empty, untagged node.
 * DisplayAttributeTypes appends one node per record, with the record in the node's Tag, and then
 * sizes the control to its rows up to a maximum height. Edits are refused on untagged nodes and in
 * the value-type column. A changed cell is copied into its record and sent to AttrTypeUpdate. If
 * that fails, the cell value is put back from the old record.
 */
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType
{
    internal class TreeControl : TreeList
    {
        /// <summary>
        /// Key of the icon that DisplayAttributeTypes looks up in CImageHelper for every record
        /// node.
        /// </summary>
        private const string c_imageIdAttributeType = "System-AttributeType";
        //
        private IDataService m_pService;
        /// <summary>
        /// Upper bound for Height in FitHeightToContent; content taller than this is cut to it.
        /// </summary>
        private int m_maximumHeight;
        //
        private TreeListColumn m_pColumnName;
        private TreeListColumn m_pColumnDisplayName;
        private TreeListColumn m_pColumnDescription;
        private TreeListColumn m_pColumnValueType;
        private TreeListColumn m_pColumnUom;
        private TreeListColumn m_pColumnRangeSpecification;

        internal TreeControl(IDataService pService, int maximumHeight)
        {
            m_pService = pService;
            m_maximumHeight = maximumHeight;
            //
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;
            // Uses the shared image list as state images, so the state image index given in
            // DisplayAttributeTypes draws from it.
            StateImageList = CImageHelper.ImageList;
            //
            ShowingEditor += TreeControl_ShowingEditor;
            CustomNodeCellEdit += TreeControl_CustomNodeCellEdit;
            CellValueChanged += TreeControl_CellValueChanged;
            //
            m_pColumnName = Columns.Add();
            // Columns are added in record-field order, which is the order of the node values in
            // DisplayAttributeTypes. VisibleIndex only changes the on-screen order, so DisplayName
            // shows first and Name second.
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            m_pColumnName.VisibleIndex = 1;
            m_pColumnDisplayName = Columns.Add();
            m_pColumnDisplayName.Name = "DisplayName";
            m_pColumnDisplayName.Caption = CL10nHelper.L10n("General.DisplayName");
            m_pColumnDisplayName.VisibleIndex = 0;
            m_pColumnDescription = Columns.Add();
            m_pColumnDescription.Name = "Description";
            m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 2;
            m_pColumnValueType = Columns.Add();
            m_pColumnValueType.Name = "Value type";
            m_pColumnValueType.Caption = CL10nHelper.L10n("General.ValueType");
            m_pColumnValueType.VisibleIndex = 3;
            m_pColumnUom = Columns.Add();
            m_pColumnUom.Name = "UOM";
            m_pColumnUom.Caption = CL10nHelper.L10n("General.Uom");
            m_pColumnUom.VisibleIndex = 4;
            m_pColumnRangeSpecification = Columns.Add();
            m_pColumnRangeSpecification.Name = "Range specification";
            m_pColumnRangeSpecification.Caption = CL10nHelper.L10n("General.RangeSpecification");
            m_pColumnRangeSpecification.VisibleIndex = 5;
            //
            AppendNode(null, -1);
        }

        /// <summary>
        /// Returns true once every record has a node. Any exception gives false, and the nodes
        /// added before it stay in the tree.
        /// </summary>
        internal bool DisplayAttributeTypes(AttrTypeInfo[] aAttributeType)
        {
            try
            {
                // Paired with EndUnboundLoad in the finally block, so the tree redraws once after
                // all nodes are added.
                BeginUnboundLoad();
                //
                int index = CImageHelper.GetIndex(c_imageIdAttributeType);
                foreach (AttrTypeInfo info in aAttributeType)
                {
                    // Values must follow the order in which the columns were added, not their
                    // VisibleIndex. A parent of -1 puts each record at the top level.
                    TreeListNode node = AppendNode(new object[] {
                    info.Name,info.DisplayName,info.Description,info.ValueType,info.Uom,info.RangeSpec},
                    -1, index, -1, index);
                    // CellValueChanged reads the record back from the Tag, and ShowingEditor uses
                    // a null Tag to spot the constructor's empty node.
                    node.Tag = info as object;
                }
                //
                return true;
            }
            catch { }
            finally
            {
                EndUnboundLoad();
                // Runs even when loading failed, so the height matches whatever nodes were added.
                FitHeightToContent();
            }
            return false;
        }

        private int GetImageIndex(string imageId)
        {
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    System.Drawing.Image pImage = null;
                    m_pService.ServiceGetImage(imageId, out pImage);
                    if (pImage == null)
                        return -1;
                    //
                    CImageHelper.AddImage(imageId, pImage);
                }
                //
                return CImageHelper.GetIndex(imageId);
            }
            catch { return -1; }
        }

        /// <summary>
        /// Height is the column header plus the border plus each top-level node's total height,
        /// capped at m_maximumHeight. For example, with a 20 px header, a 2 px border and three 18
        /// px rows, the result is 76; with a maximum of 60 it is 60.
        /// </summary>
        private void FitHeightToContent()
        {
            // Refreshes ViewInfo so the measurements below match the current nodes.
            UpdateLayout();
            //
            int height = ViewInfo.ColumnPanelHeight + ViewInfo.BorderSize.Height;
            foreach (TreeListNode node in Nodes)
                height += ViewInfo.GetTotalNodeHeight(node);
            //
            Height = Math.Min(height, m_maximumHeight);
        }

        #region Event Handlers

        private void TreeControl_ShowingEditor(object sender, CancelEventArgs e)
        {
            // Blocks editing on the empty node and in the value-type column, which
            // CellValueChanged does not handle either.
            if (FocusedNode.Tag == null || FocusedColumn == m_pColumnValueType)
                e.Cancel = true;
        }

        private void TreeControl_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            object pItem = e.Node.Tag;
        }

        private void TreeControl_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            bool bSuccessful = true;
            //
            AttrTypeInfo info = default(AttrTypeInfo);
            // Nodes without a record, such as the empty first node, are ignored.
            if (e.Node.Tag is AttrTypeInfo)
                info = (AttrTypeInfo)(e.Node.Tag);
            else
                return;
            //
            AttrTypeInfo temp = info;
            //
            try
            {
                if (e.Column == m_pColumnName)
                {
                    // An unchanged value returns without calling the service. The finally block
                    // still runs with bSuccessful true and only sets the Tag again. A null e.Value
                    // throws here, which is caught and treated as a failed save.
                    if (info.Name == e.Value.ToString())
                        return;
                    //
                    info.Name = e.Value.ToString();
                }
                else if (e.Column == m_pColumnDisplayName)
                {
                    if (info.DisplayName == e.Value.ToString())
                        return;
                    //
                    info.DisplayName = e.Value.ToString();
                }
                else if (e.Column == m_pColumnDescription)
                {
                    if (info.Description == e.Value.ToString())
                        return;
                    //
                    info.Description = e.Value.ToString();
                }
                else if (e.Column == m_pColumnUom)
                {
                    if (info.Uom == e.Value.ToString())
                        return;
                    //
                    info.Uom = e.Value.ToString();
                }
                else if (e.Column == m_pColumnRangeSpecification)
                {
                    if (info.RangeSpec == e.Value.ToString())
                        return;
                    //
                    info.RangeSpec = e.Value.ToString();
                }
                else
                    return;
                //
                if (!m_pService.AttrTypeUpdate(info))
                    bSuccessful = false;
            }
            catch
            {
                bSuccessful = false;
            }
            finally
            {
                if (bSuccessful)
                    e.Node.Tag = info;
                else
                {
                    // Resets the edited cell's value to the field from temp that matches the
                    // edited column.
                    if (e.Column == m_pColumnName)
                        e.Value = temp.Name;
                    else if (e.Column == m_pColumnDisplayName)
                        e.Value = temp.DisplayName;
                    else if (e.Column == m_pColumnDescription)
                        e.Value = temp.Description;
                    else if (e.Column == m_pColumnUom)
                        e.Value = temp.Uom;
                    else if (e.Column == m_pColumnRangeSpecification)
                        e.Value = temp.RangeSpec;
                }
            }
        }

        #endregion
    }
}
