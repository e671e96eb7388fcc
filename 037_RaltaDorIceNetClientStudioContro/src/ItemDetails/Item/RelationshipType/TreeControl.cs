/*
 * Shows relationship types as flat rows in a DevExpress tree list and opens a details document for
 * one when its display name is left-clicked or its context menu is used. The constructor builds
 * the columns, the cardinality combo editor and the event wiring. A caller then fills rows through
 * one of the two DisplayRelationshipTypes overloads, and each row keeps its RelTypeInfo in the
 * node Tag, which the click, editor and value-change handlers read back. Images come from the
 * shared CImageHelper list, which is filled on demand from the data service. The control's height
 * is recomputed after every fill and capped at the maximum passed to the constructor, and changed
 * name, display name, description and cardinality values are sent to the service and rolled back
 * in the cell when the update fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using RaltaDor.IceNet.Client.Studio.Controls.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.RelationshipType
{
    /// <summary>
    /// Every node is appended at root level (parent id -1), so the list is flat and the root-only
    /// loops in FitHeightToContent and in the duplicate check see every row.
    /// </summary>
    internal class TreeControl : TreeList
    {
        /// <summary>
        /// Image key that GetImageIndex looks up in CImageHelper and fetches from the data service
        /// when it is not there yet.
        /// </summary>
        private const string c_imageIdRelationshipType = "System-RelationshipType";

        /// <summary>
        /// Used for image fetches and relationship type updates; ShowDetails takes its data service
        /// from ControlsConfig.Settings instead.
        /// </summary>
        private IDataService m_pService;
        /// <summary>
        /// Upper bound in pixels for the height set by FitHeightToContent; a value of 0 makes
        /// Math.Min give a height of 0.
        /// </summary>
        private int m_maximumHeight = 0;

        private TreeListColumn m_pColumnName;
        private TreeListColumn m_pColumnDisplayName;
        private TreeListColumn m_pColumnDescription;

        /// <summary>
        /// Both cardinality columns hold display strings from MapCardinality and get the shared
        /// combo editor in TreeControl_CustomNodeCellEdit.
        /// </summary>
        private TreeListColumn m_pColumnCardinalityFrom;
        private TreeListColumn m_pColumnCardinalityTo;

        /// <summary>
        /// Direction and Inherited get no visible index here; only the second
        /// DisplayRelationshipTypes overload places them at 5 and 6, and the first overload hides
        /// Inherited.
        /// </summary>
        private TreeListColumn m_pColumnDirection;
        private TreeListColumn m_pColumnInherited;

        /// <summary>
        /// One combo editor is shared by both cardinality columns; its text box is disabled, so a
        /// value can only be picked from the five listed cardinalities.
        /// </summary>
        private RepositoryItemComboBox m_pEditorCardinality;

        internal TreeControl(
                IDataService pService,
                int maximumHeight)
        {
            m_pService = pService;
            m_maximumHeight = maximumHeight;

            Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            OptionsCustomization.AllowFilter = false;
            // State images come from the shared image list, so the index returned by GetImageIndex
            // refers to this same list.
            StateImageList = CImageHelper.ImageList;

            m_pEditorCardinality = new();
            m_pEditorCardinality.TextEditStyle = TextEditStyles.DisableTextEditor;
            m_pEditorCardinality.Items.AddRange(
                    new string[] { MapCardinality.GetDisplayValueFromCardinality(Cardinality._11),
                                   MapCardinality.GetDisplayValueFromCardinality(Cardinality._1N),
                                   MapCardinality.GetDisplayValueFromCardinality(Cardinality._0N),
                                   MapCardinality.GetDisplayValueFromCardinality(Cardinality._N0),
                                   MapCardinality.GetDisplayValueFromCardinality(Cardinality._N1) });

            // ShowingEditor cancels every editor, so cells are not edited in place;
            // CustomNodeCellEdit still decides how cardinality and inherited cells are drawn, and
            // CellValueChanged pushes changed values to the service.
            ShowingEditor += TreeControl_ShowingEditor;
            CustomNodeCellEdit += TreeControl_CustomNodeCellEdit;
            CellValueChanged += TreeControl_CellValueChanged;

            // The event manager reports mouse-up on a node together with the button and position;
            // pTreeEventManager_NodeMouseUp handles the right-button and left-button cases.
            Common.Tree.CTreeEventManager pTreeEventManager = new(this);
            pTreeEventManager.NodeMouseUp += pTreeEventManager_NodeMouseUp;

            m_pColumnName = Columns.Add();
            m_pColumnName.Name = "Name";
            m_pColumnName.Caption = CL10nHelper.L10n("General.Name");
            m_pColumnName.VisibleIndex = 1;

            m_pColumnDisplayName = Columns.Add();
            m_pColumnDisplayName.Name = "DisplayName";
            m_pColumnDisplayName.Caption = CL10nHelper.L10n("General.DisplayName");
            // Display name is the first visible column and is drawn underlined in blue, matching
            // the left-click action that opens details.
            m_pColumnDisplayName.VisibleIndex = 0;
            m_pColumnDisplayName.AppearanceCell.Font = new Font(m_pColumnDisplayName.AppearanceCell.Font, FontStyle.Underline);
            m_pColumnDisplayName.AppearanceCell.ForeColor = Color.Blue;

            m_pColumnDescription = Columns.Add();
            m_pColumnDescription.Name = "Description";
            m_pColumnDescription.Caption = CL10nHelper.L10n("General.Description");
            m_pColumnDescription.VisibleIndex = 2;

            m_pColumnCardinalityFrom = Columns.Add();
            m_pColumnCardinalityFrom.Name = "CardinalityFrom";
            m_pColumnCardinalityFrom.Caption = CL10nHelper.L10n("General.Cardinality") + " " + CL10nHelper.L10n("General.From");
            m_pColumnCardinalityFrom.VisibleIndex = 3;

            m_pColumnCardinalityTo = Columns.Add();
            m_pColumnCardinalityTo.Name = "CardinalityTo";
            m_pColumnCardinalityTo.Caption = CL10nHelper.L10n("General.Cardinality") + " " + CL10nHelper.L10n("General.To");
            m_pColumnCardinalityTo.VisibleIndex = 4;

            m_pColumnDirection = Columns.Add();
            m_pColumnDirection.Name = "Direction";
            m_pColumnDirection.Caption = CL10nHelper.L10n("General.Direction");

            m_pColumnInherited = Columns.Add();
            m_pColumnInherited.Name = "Inherited";
            m_pColumnInherited.Caption = CL10nHelper.L10n("ItemDetails.Inherited");

            // Adds a root node with no data and no Tag; every handler skips nodes without a Tag,
            // and the fill methods append after it without clearing it, so it stays in the list
            // and in the height sum.
            AppendNode(null, -1);
        }

        private void pTreeEventManager_NodeMouseUp(
                object? sender,
                Common.Tree.TreeNodeEventArgs e)
        {
            // Only rows created by the fill methods carry a RelTypeInfo Tag; the empty node and
            // clicks outside rows are ignored.
            if (e.Node != null &&
                e.Node.Tag != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    ContextMenuStrip pContextMenu = new();
                    pContextMenu.ImageList = CImageHelper.ImageList;

                    // Selection is cleared and the clicked row is focused before the menu opens.
                    Selection.Clear();
                    FocusedNode = e.Node;

                    ToolStripMenuItem pShowDetails = new(CL10nHelper.L10n("ContextMenu.ShowDetails"));
                    pShowDetails.ImageIndex = CImageHelper.GetIndex("System-ShowDetails");
                    pShowDetails.Click += pShowDetails_Click;
                    // The row's RelTypeInfo travels on the menu item Tag, so pShowDetails_Click
                    // can read it without asking the tree which row is focused.
                    pShowDetails.Tag = e.Node.Tag;
                    pContextMenu.Items.Add(pShowDetails);

                    if (pContextMenu.Items.Count > 0)
                    {
                        pContextMenu.Show(PointToScreen(new Point(e.X, e.Y)));
                    }
                }
                else
                if (e.Button == MouseButtons.Left)
                {
                    // A left click opens details only when the focused column is the display name;
                    // clicks on other cells of the row do nothing.
                    if (FocusedColumn == m_pColumnDisplayName)
                    {
                        RelTypeInfo pRelationshipType = (RelTypeInfo)e.Node.Tag;
                        ShowDetails(pRelationshipType);
                    }
                }
            }
        }

        private void pShowDetails_Click(
                object? sender,
                EventArgs e)
        {
            // The sender is the menu item built in pTreeEventManager_NodeMouseUp, whose Tag holds
            // the row's RelTypeInfo.
            RelTypeInfo pRelationshipType = (RelTypeInfo)((ToolStripMenuItem)sender!).Tag!;
            ShowDetails(pRelationshipType);
        }

        private void ShowDetails(RelTypeInfo pRelationshipType)
        {
            // The details control receives the relationship type Id in two argument positions
            // together with the RelationshipType item type, and the main frame shows it as a
            // document.
            IItemDetailsControl pDetailsControl = new ItemDetailsControl(ControlsConfig.Settings.DataService,
                                                                         ControlsConfig.Settings.MainFrame,
                                                                         typeof(ItemDetailsControl).Name,
                                                                         pRelationshipType.Id!,
                                                                         ItemType.RelationshipType,
                                                                         pRelationshipType.Id!);
            ControlsConfig.Settings.MainFrame.DisplayControl(pDetailsControl,
                                                             DisplayStyle.Document);
        }

        /// <summary>
        /// Fills the five basic columns for each relationship type and hides the Inherited column.
        /// Rows are appended after the existing nodes without any duplicate check. Returns true
        /// when every row was added; any exception is swallowed and yields false, and the rows
        /// added before it are kept.
        /// </summary>
        internal bool DisplayRelationshipTypes(RelTypeInfo[] aRelationshipType)
        {
            try
            {
                // BeginUnboundLoad batches the appends; the finally block always ends the batch
                // and refits the height, even after an exception.
                BeginUnboundLoad();

                // Looked up once per call, and -1 when the image is unavailable.
                int imageIndex = GetImageIndex(c_imageIdRelationshipType);

                m_pColumnInherited.VisibleIndex = -1;

                foreach (RelTypeInfo pRelationshipType in aRelationshipType)
                {
                    // The order of this array matches the order in which the constructor added the
                    // columns (Name, DisplayName, Description, CardinalityFrom, CardinalityTo), so
                    // Direction and Inherited stay empty; the RelTypeInfo goes into Tag for the
                    // handlers.
                    AppendNode(new object?[] { pRelationshipType.Name,
                                               pRelationshipType.DisplayName,
                                               pRelationshipType.Description,
                                               MapCardinality.GetDisplayValueFromCardinality(pRelationshipType.CardinalityFrom),
                                               MapCardinality.GetDisplayValueFromCardinality(pRelationshipType.CardinalityTo) },
                               -1,
                               imageIndex,
                               -1,
                               imageIndex)
                    .Tag = pRelationshipType;
                }

                return true;
            }
            catch
            {
            }
            finally
            {
                EndUnboundLoad();
                FitHeightToContent();
            }

            return false;
        }

        /// <summary>
        /// Adds relationship types for one direction and shows the Direction and Inherited columns.
        /// Calling it for Outgoing and then Incoming on the same control merges types that appear
        /// in both lists. For example, type X in the outgoing list gets a row with Direction
        /// Outgoing; when X appears again in the incoming list, that same row's Direction cell
        /// becomes the localized "Both" text and no second row is added.
        /// </summary>
        internal bool DisplayRelationshipTypes(RelTypeInfo[] aRelationshipType,
                                               string objectTypeReference,
                                               Direction pDirection)
        {
            try
            {
                BeginUnboundLoad();

                int imageIndex = GetImageIndex(c_imageIdRelationshipType);

                m_pColumnDirection.VisibleIndex = 5;
                m_pColumnInherited.VisibleIndex = 6;

                foreach (RelTypeInfo pRelationshipType in aRelationshipType)
                {
                    bool alreadyExists = false;

                    // Scans root nodes only, which covers every row because all nodes are appended
                    // at root; the empty constructor node has no Tag and never matches.
                    foreach (TreeListNode node in Nodes)
                    {
                        if (node.Tag is RelTypeInfo pExisting &&
                            pExisting.Id == pRelationshipType.Id)
                        {
                            node[m_pColumnDirection] = CL10nHelper.L10n("General.Both");
                            alreadyExists = true;
                        }
                    }

                    if (!alreadyExists)
                    {
                        // A type counts as inherited unless objectTypeReference appears among its
                        // source object types (Outgoing) or its target object types (Incoming).
                        // For example, Outgoing with ObjTypesFrom = {A, B} and reference B gives
                        // false, while {A} gives true; any other direction value leaves it true.
                        bool isInherited = true;

                        if (pDirection == Direction.Outgoing)
                        {
                            foreach (ObjectTypeInfo pObjectType in pRelationshipType.ObjTypesFrom)
                            {
                                if (pObjectType.Id == objectTypeReference)
                                {
                                    isInherited = false;
                                    break;
                                }
                            }
                        }
                        else
                        if (pDirection == Direction.Incoming)
                        {
                            foreach (ObjectTypeInfo pObjectType in pRelationshipType.ObjTypesTo)
                            {
                                if (pObjectType.Id == objectTypeReference)
                                {
                                    isInherited = false;
                                    break;
                                }
                            }
                        }

                        // Same layout as the first overload, plus the direction value itself and
                        // the inherited flag, which the check editor from
                        // TreeControl_CustomNodeCellEdit draws as a box.
                        AppendNode(new object?[] { pRelationshipType.Name,
                                                   pRelationshipType.DisplayName,
                                                   pRelationshipType.Description,
                                                   MapCardinality.GetDisplayValueFromCardinality(pRelationshipType.CardinalityFrom),
                                                   MapCardinality.GetDisplayValueFromCardinality(pRelationshipType.CardinalityTo),
                                                   pDirection,
                                                   isInherited },
                                   -1,
                                   imageIndex,
                                   -1,
                                   imageIndex)
                        .Tag = pRelationshipType;
                    }
                }

                return true;
            }
            catch
            {
            }
            finally
            {
                EndUnboundLoad();
                FitHeightToContent();
            }

            return false;
        }

        /// <summary>
        /// Returns the index of imageId in the shared image list, first adding the image from the
        /// data service when it is not cached. Returns -1 when the service gives no image or any
        /// call throws, and the callers pass that value on as the node image index.
        /// </summary>
        private int GetImageIndex(string? imageId)
        {
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    Image? pImage = null;
                    m_pService.ServiceGetImage(imageId, out pImage);

                    if (pImage == null)
                    {
                        return -1;
                    }

                    CImageHelper.AddImage(imageId,
                                          pImage);
                }

                return CImageHelper.GetIndex(imageId);
            }
            catch
            {
            }

            return -1;
        }

        /// <summary>
        /// Sizes the control to its rows: the column header height plus the border plus the total
        /// height of each root node, capped at m_maximumHeight. For example, a header of 20, a
        /// border of 2 and three rows of 18 give 76; with a maximum of 60 the height becomes 60.
        /// </summary>
        private void FitHeightToContent()
        {
            // Refreshes ViewInfo so the measurements below include nodes that were just added.
            UpdateLayout();

            int height = ViewInfo.ColumnPanelHeight + ViewInfo.BorderSize.Height;

            foreach (TreeListNode rootNode in Nodes)
            {
                height += ViewInfo.GetTotalNodeHeight(rootNode);
            }

            Height = Math.Min(height,
                              m_maximumHeight);
        }

        /// <summary>
        /// Cancels every editor request, so the user cannot edit any cell in place.
        /// </summary>
        private void TreeControl_ShowingEditor(
                object? sender,
                CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Chooses the repository item for each cell; rows without a Tag keep the default editor.
        /// </summary>
        private void TreeControl_CustomNodeCellEdit(
                object? sender,
                GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node.Tag == null)
            {
                return;
            }

            if (e.Column == m_pColumnCardinalityFrom ||
                e.Column == m_pColumnCardinalityTo)
            {
                e.RepositoryItem = m_pEditorCardinality;
            }

            if (e.Column == m_pColumnInherited)
            {
                // A new check editor is created for each request; checked maps to true and
                // unchecked to false, matching the bool isInherited stored in the row.
                RepositoryItemCheckEdit  pEditorInherited = new();

                pEditorInherited.ValueChecked = true;
                pEditorInherited.ValueUnchecked = false;

                e.RepositoryItem = pEditorInherited;
            }
        }

        /// <summary>
        /// Sends a changed Name, DisplayName, Description or cardinality cell to the data service.
        /// Unchanged values and other columns return early; the finally block still runs and, with
        /// succeeded still true, stores the RelTypeInfo back into the Tag. When RelTypeUpdate
        /// returns false or anything throws, the cell value is set back from pOldRelationshipType
        /// for the edited column.
        /// </summary>
        private void TreeControl_CellValueChanged(
                object? sender,
                CellValueChangedEventArgs e)
        {
            bool succeeded = true;

            RelTypeInfo pOldRelationshipType;

            if (e.Node.Tag is RelTypeInfo relationshipType)
            {
                pOldRelationshipType = relationshipType;
            }
            else
            {
                return;
            }

            RelTypeInfo pNewRelationshipType = pOldRelationshipType;

            try
            {
                // A null e.Value throws here and is handled like a failed update, so the cell is
                // rolled back.
                string? stringValue = e.Value!.ToString();

                if (e.Column == m_pColumnName)
                {
                    if (pNewRelationshipType.Name == stringValue)
                    {
                        return;
                    }

                    pNewRelationshipType.Name = stringValue;
                }
                else
                if (e.Column == m_pColumnDisplayName)
                {
                    if (pNewRelationshipType.DisplayName == stringValue)
                    {
                        return;
                    }

                    pNewRelationshipType.DisplayName = stringValue;
                }
                else
                if (e.Column == m_pColumnDescription)
                {
                    if (pNewRelationshipType.Description == stringValue)
                    {
                        return;
                    }

                    pNewRelationshipType.Description = stringValue;
                }
                else
                if (e.Column == m_pColumnCardinalityFrom)
                {
                    // Cardinality cells hold display strings, so they are mapped back to a
                    // Cardinality value before comparing and storing.
                    if (pNewRelationshipType.CardinalityFrom == MapCardinality.GetCardinalityFromDisplayValue(stringValue))
                    {
                        return;
                    }

                    pNewRelationshipType.CardinalityFrom = MapCardinality.GetCardinalityFromDisplayValue(stringValue);
                }
                else
                if (e.Column == m_pColumnCardinalityTo)
                {
                    if (pNewRelationshipType.CardinalityTo == MapCardinality.GetCardinalityFromDisplayValue(stringValue))
                    {
                        return;
                    }

                    pNewRelationshipType.CardinalityTo = MapCardinality.GetCardinalityFromDisplayValue(stringValue);
                }
                else
                {
                    // Direction, Inherited and any other column are never sent to the service.
                    return;
                }

                if (!m_pService.RelTypeUpdate(pNewRelationshipType))
                {
                    succeeded = false;
                }

                // Returning from inside try still runs finally, which is where the success or
                // rollback is applied.
                return;
            }
            catch
            {
                succeeded = false;
            }
            finally
            {
                if (succeeded)
                {
                    e.Node.Tag = pNewRelationshipType;
                }
                else
                if (e.Column == m_pColumnName)
                {
                    e.Value = pOldRelationshipType.Name;
                }
                else
                if (e.Column == m_pColumnDisplayName)
                {
                    e.Value = pOldRelationshipType.DisplayName;
                }
                else
                if (e.Column == m_pColumnDescription)
                {
                    e.Value = pOldRelationshipType.Description;
                }
                else
                if (e.Column == m_pColumnCardinalityFrom)
                {
                    e.Value = MapCardinality.GetDisplayValueFromCardinality(pOldRelationshipType.CardinalityFrom);
                }
                else
                if (e.Column == m_pColumnCardinalityTo)
                {
                    e.Value = MapCardinality.GetDisplayValueFromCardinality(pOldRelationshipType.CardinalityTo);
                }
            }
        }
    }
}
