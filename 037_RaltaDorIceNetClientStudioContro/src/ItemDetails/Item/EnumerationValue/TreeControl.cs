/*
 * Shows the enumeration values of one attribute type as a single-column tree list, lets the user
 * rename a value in place or delete it from a right-click menu, and keeps the net additions and
 * removals. Each change goes to the data service at once, unless SkipDatabaseUpdate was called, in
 * which case only the local lists change. DisplayEnumerationValue and DisplayEnumerationValues
 * fill the list and store each value in its node's Tag, which the rename and delete paths read as
 * the last committed value. A rename is a delete of the old value followed by an add of the new
 * one, and the cell text is restored if either step fails.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using ClientResources = RaltaDor.IceNet.Client.Studio.Resources;
using ClientUI = RaltaDor.IceNet.Client.Studio.UI;
using ClientUtils = RaltaDor.IceNet.Client.Studio.UI.Utils;
using WebProxy  = RaltaDor.IceNet.Client.Studio.WebProxy;
using ControlsTree = RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;

using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

#endregion

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.EnumerationValue
{
    internal class TreeControl  : ContentTreeListBase
    {
        #region Constants

        /// <summary>
        /// Image key for every value node; its index is used for both the state and the select
        /// image.
        /// </summary>
        private const string c_imageIdEnumerationValue = "System-Enum";

        #endregion

        #region Private members

        /// <summary>
        /// Attribute type id passed to every service add and remove call.
        /// </summary>
        private string m_referenceAttributeTypeId;

        private WebProxy.IDataService m_pService;
        private TreeListColumn m_pColumnName;
        /// <summary>
        /// When false, service calls are skipped and changes go only into the two lists; nothing in
        /// this class sets it back to true.
        /// </summary>
        private bool m_bStoreInDatabase = true;


        /// <summary>
        /// Together with m_pRemovedValues this forms a net change set: a value sits in at most one
        /// of the two lists, once. Removing a value that was added earlier drops it from this list
        /// instead of recording a removal, and adding a removed value works the same way in
        /// reverse.
        /// </summary>
        private List<string> m_pAddedValues = new List<string>();
        private List<string> m_pRemovedValues = new List<string>();
        #endregion

        #region Constructor
        internal TreeControl(string attrTypeId, int maximumHeight)
        {
            m_referenceAttributeTypeId = attrTypeId;

            m_pService = ClientUI.Configuration.ControlsConfig.Settings.DataService;


            this.MaximumHeight = maximumHeight;

            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Left
                | AnchorStyles.Right;

            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowRoot = false;

            this.OptionsCustomization.AllowFilter = false;
            this.StateImageList = ClientResources.Images.Utils.CImageHelper.ImageList;

            // Blocks the editor on nodes without a Tag, because the rename handler needs the Tag
            // as the old value.
            this.ShowingEditor += new CancelEventHandler(TreeControl_ShowingEditor);
            this.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(TreeControl_CustomNodeCellEdit);
            this.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(TreeControl_CellValueChanged);

            m_pColumnName = this.Columns.Add();
            m_pColumnName.Name = "Value";
            m_pColumnName.Caption = ClientResources.Texts.CL10nHelper.L10n("General.Value");
            m_pColumnName.VisibleIndex = 0;


            ControlsTree.CTreeEventManager pTreeEventManager = 
                new ControlsTree.CTreeEventManager(this);
            pTreeEventManager.NodeMouseUp += new ControlsTree.TreeNodeEventHandler(pTreeEventManager_NodeMouseUp);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the list instance the control keeps changing, so later edits show up in it.
        /// </summary>
        public List<string> AddedValues()
        {
            return (m_pAddedValues);
        }

        public List<string> RemovedValues()
        {
            return (m_pRemovedValues);
        }

        /// <summary>
        /// Affects only changes made after the call; earlier ones have already reached the service.
        /// </summary>
        public void SkipDatabaseUpdate()
        {
            m_bStoreInDatabase = false;
        }

        private void pTreeEventManager_NodeMouseUp(object sender, ControlsTree.TreeNodeEventArgs e)
        {
            // Only a right-click on a value node, one with a Tag, opens the menu.
            if ((e.Node != null) && 
                (e.Node.Tag != null) &&
                (e.Button == MouseButtons.Right))
            {
                ContextMenuStrip pContextMenu = new ContextMenuStrip();
                pContextMenu.ImageList = ClientResources.Images.Utils.CImageHelper.ImageList;

                // Focuses the clicked node alone, so the menu visibly acts on that row.
                Selection.Clear();
                FocusedNode = e.Node;

                ToolStripMenuItem pDelete = new ToolStripMenuItem(ClientResources.Texts.CL10nHelper.L10n("ContextMenu.Delete"));
                pDelete.ImageIndex = ClientResources.Images.Utils.CImageHelper.GetIndex("System-Delete");
                pDelete.Click += new EventHandler(pDelete_Click);
                // The node travels in the menu item's Tag to pDelete_Click.
                pDelete.Tag = e.Node;
                pContextMenu.Items.Add(pDelete);


                if (pContextMenu.Items.Count > 0)
                {
                    pContextMenu.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                }
            }
        }

        private void pDelete_Click(object sender, EventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode pNode = (sender as ToolStripMenuItem).Tag 
                as DevExpress.XtraTreeList.Nodes.TreeListNode;
            DeleteEnumValue(pNode);
        }

        /// <summary>
        /// Returns false only when the service reports failure; service exceptions pass to the
        /// callers, which catch them. Example: with added ["B"], deleting "B" leaves both lists
        /// empty, and deleting a loaded "A" adds "A" to removed.
        /// </summary>
        private bool DeleteEnumValue(String enumValue)
        {
            if (m_bStoreInDatabase == true)
            {
                if (!ClientUI.Configuration.ControlsConfig.Settings.DataService.AttrTypeRemoveEnumValue(m_referenceAttributeTypeId, enumValue))
                {
                    return (false);
                }
            }

            if (false == m_pAddedValues.Remove(enumValue))
            {
                if (m_pRemovedValues.IndexOf(enumValue) == -1)
                {
                    m_pRemovedValues.Add(enumValue);
                }
            }

            return (true);
        }

        /// <summary>
        /// Ignores nodes without a string Tag and shows service or other errors in a message box
        /// instead of throwing.
        /// </summary>
        private void DeleteEnumValue(TreeListNode pNode)
        {
            String enumValue = (pNode.Tag as String);
            if (enumValue == null)
            {
                return;
            }
            try
            {
                if (DeleteEnumValue(enumValue))
                {
                    // The node is removed only after the value was removed, so a failure leaves
                    // the row visible.
                    DeleteNode(pNode);
                }

            }
            catch (WebProxy.ServiceErrorException ex)
            {
                MessageBox.Show(ex.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void RemoveSelected()
        {
            if (null != FocusedNode)
            {
                DeleteEnumValue(FocusedNode);
            }
        }

        /// <summary>
        /// Returns false if appending throws, with the exception swallowed; the finally block
        /// always ends the unbound load and resizes the control to its rows.
        /// </summary>
        internal bool DisplayEnumerationValue(String enumerationValue)
        {
            try
            {
                BeginUnboundLoad();

                int nImageIndex = ClientResources.Images.Utils.CImageHelper.GetIndex(c_imageIdEnumerationValue);

                TreeListNode pNode = AppendNode(
                    new object[] { enumerationValue },
                    -1,
                    nImageIndex,
                    -1,
                    nImageIndex);
                pNode.Tag = enumerationValue;


                return (true);
            }
            catch
            {
            }
            finally
            {
                EndUnboundLoad();

                FitHeightToContent();
            }

            return (false);
        }

        /// <summary>
        /// If an exception stops the loop, nodes appended before it stay in the list and false is
        /// returned.
        /// </summary>
        internal bool DisplayEnumerationValues(String[] aEnumerationValue)
        {
            try
            {
                BeginUnboundLoad();

                int nImageIndex = ClientResources.Images.Utils.CImageHelper.GetIndex(c_imageIdEnumerationValue);

                foreach (String enumerationValue in aEnumerationValue)
                {
                    TreeListNode pNode = AppendNode(
                        new object[] { enumerationValue },
                        -1,
                        nImageIndex,
                        -1,
                        nImageIndex);
                    pNode.Tag = enumerationValue;
                }

                return (true);
            }
            catch
            {
            }
            finally
            {
                EndUnboundLoad();

                FitHeightToContent();
            }

            return (false);
        }
        #endregion

        #region Event handling
        private void TreeControl_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.FocusedNode.Tag == null)
            {
                e.Cancel = true;
            }
        }
        private void TreeControl_CustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
        }

        /// <summary>
        /// When this runs, the cell already holds the new text, while the node's Tag still holds
        /// the last committed value, so the Tags give the old values by node position.
        /// </summary>
        private void TreeControl_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            bool bChangedSuccessful = true;

            //store current tags
            String[] aEnumValues = new string[this.Nodes.Count];

            foreach (TreeListNode pNode in Nodes)
            {
                aEnumValues[Nodes.IndexOf(pNode)] = pNode.Tag.ToString();
            }

            //clone current tags
            String[] aEnumValuesOld = (String[])aEnumValues.Clone();
            try
            {

                if (e.Column == m_pColumnName)
                {
                    // Same text as before: return, and the finally block writes the same value
                    // back into the Tag.
                    if (aEnumValues[Nodes.IndexOf(e.Node)] == e.Value.ToString())
                    {
                        return;
                    }
                    aEnumValues[Nodes.IndexOf(e.Node)] = e.Value.ToString();
                }
                else
                {
                    // Other columns are ignored; the finally block leaves the Tag unchanged.
                    return;
                }

                String strOldEnumValue = aEnumValuesOld[Nodes.IndexOf(e.Node)];

                // The old value is removed first; if that fails, the new value is never added.
                if (DeleteEnumValue(strOldEnumValue) == false)
                {
                    bChangedSuccessful = false;
                    return;
                }

                // Example: renaming the loaded "Red" to "Crimson" leaves removed ["Red"] and added
                // ["Crimson"]; renaming it back to "Red" drops both, and the lists end empty.
                if (m_bStoreInDatabase == true)
                {
                    if (!m_pService.AttrTypeAddEnumValue(m_referenceAttributeTypeId, e.Value.ToString()))
                    {
                        bChangedSuccessful = false;
                        return;
                    }
                }

                if (false == m_pRemovedValues.Remove(e.Value.ToString()))
                {
                    if (m_pAddedValues.IndexOf(e.Value.ToString()) == -1)
                    {
                        m_pAddedValues.Add(e.Value.ToString());
                    }
                }
            }
            catch (WebProxy.ServiceErrorException ex)
            {
                bChangedSuccessful = false;
                MessageBox.Show(ex.Message, "Server error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                bChangedSuccessful = false;
                MessageBox.Show(ex.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // On success the Tag takes the new text and becomes the committed value for the
                // next rename; otherwise the cell text is restored from the snapshot.
                if (bChangedSuccessful == true)
                {
                    e.Node.Tag = aEnumValues[Nodes.IndexOf(e.Node)];
                }
                else
                {
                    if (e.Column == m_pColumnName)
                    {
                        String strColumnValue = aEnumValuesOld[this.Nodes.IndexOf(e.Node)];
                        // If this raises CellValueChanged again, the restored text equals the
                        // unchanged Tag, so the handler returns at the equality check.
                        e.Node.SetValue(e.Column, strColumnValue);
                    }
                }
            }
        }

        #endregion
    }
}
