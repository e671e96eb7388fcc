/*
 * Shows an object's table-storage attribute values in a grid and lets the user edit, insert,
 * delete, reload and submit rows. LoadTable asks the service for the object's type and its
 * attribute definitions, then rebuilds the grid. Column 0 is a hidden "IX" ordering column, and
 * each table attribute gets its own column named by its definition id. SaveTable reads the grid
 * back into rows using those column names and sends them in one call. Enum-typed columns carry
 * their allowed values in the column Tag. While such a cell is being edited, a small overlay
 * button opens a menu of those values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;


namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Object
{
    [ItemDetailsContent(ItemType = ItemType.Object, MaximumHeight = 200, Priority = 4, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.ObjectGroup, MaximumHeight = 200, Priority = 4, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.ObjectInstance, MaximumHeight = 200, Priority = 4, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.ObjectType, MaximumHeight = 200, Priority = 4, Collapsed = true)]
    [ItemDetailsContent(ItemType = ItemType.ObjectTypeInstance, MaximumHeight = 200, Priority = 4, Collapsed = true)]
    public partial class TableAttributesControl : ContentBase, IContent
    {
        /// <summary>
        /// Overlay button, a child of the grid, shown only while an enum-tagged cell is being
        /// edited; its click fills the editor from the column's value list.
        /// </summary>
        Button pEnumEntryHelpButton;

        /// <summary>
        /// Reported through HeightRequired; CheckColumnsInTable drops it to 40 when the object's
        /// type has no table attributes.
        /// </summary>
        private int heightRequired = 300;

        #region Constructor

        /// <summary>
        /// InitializeComponent must run before InitializeEnumEntryHelp, because the latter attaches
        /// the overlay button and event handlers to dataGridView1.
        /// </summary>
        public TableAttributesControl(IDataService pService, string objectId, ItemType itemType)
            :base(pService, objectId, itemType)
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            InitializeEnumEntryHelp();
        }

        #endregion

        #region Base overrides

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+S runs the same save path as the Submit button; returning true marks the key as
            // handled so it is not processed further.
            if (keyData == (Keys.Control | Keys.S))
            {
                buttonSubmit_Click(null, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region IContent members

        /// <summary>
        /// Loads the grid first so that CheckColumnsInTable can see whether any columns were
        /// created; it reports true whatever the outcome.
        /// </summary>
        public bool UpdateContent()
        {
            LoadTable();
            CheckColumnsInTable();
            return true;
        }

        /// <summary>
        /// LoadTable creates no columns at all, not even IX, when the type has no table attribute,
        /// so zero columns means there is nothing to edit. In that case the grid and buttons are
        /// hidden and only the message remains.
        /// </summary>
        private void CheckColumnsInTable()
        {
            if (dataGridView1.ColumnCount > 0)
                return;

            dataGridView1.Visible = false;
            buttonSubmit.Visible = false;
            buttonReload.Visible = false;
            buttonInsertRow.Visible = false;
            buttonDeleteRows.Visible = false;
            labelMessage.Visible = true;

            labelMessage.Text = "Type of this object does not have any Table attribute.";
            heightRequired = 40;
        }

        public int HeightRequired
        {
            get
            {
                return heightRequired;
            }
        }

        public string Title
        {
            get
            {
                return "Table Attributes";
            }
        }

        #endregion

        #region Table methods

        /// <summary>
        /// Makes three service calls in order: object details to get its type id, the type's
        /// attribute definitions, and the object's table rows. It then discards the grid contents
        /// and rebuilds columns and rows from that data.
        /// </summary>
        public void LoadTable()
        {
            ObjectDetail detail;
            Service.ObjectGetDetails(ItemId, out detail);
            ObjectTypeInfo[] parentRelationships;
            ObjectTypeInfo[] childRelationships;
            WebProxy.AttrDefInfo[] attrDefs;
            Service.ObjTypeGetDetails(detail.ObjInfo.ObjTypeId, true, out parentRelationships, out childRelationships, out attrDefs);

            TableAttrValueRowInfo[] valueRows;
            Service.ObjectGetTableAttrValues(ItemId, out valueRows);

            // build list of assigned attribute value rows
            List<int> attrValueIndexes = new List<int>(attrDefs.Length);
            // For each table attribute, in schema order, records where its value sits inside a
            // server row. Positions are taken from the first row and used for every row. With no
            // rows, the indexes are simply 0, 1, 2….
            foreach (WebProxy.AttrDefInfo sAttrDef in attrDefs)
            {
                if (sAttrDef.StorageType == WebProxy.AttrStorageType.Table)
                {
                    // Example: schema table attributes A, B while the first row holds values as B,
                    // A gives indexes [1, 0], so grid column 1 (A) later reads AttrValues[1].
                    attrValueIndexes.Add(valueRows.Length == 0 ? attrValueIndexes.Count :
                        Array.FindIndex<WebProxy.AttrValueInfo>(valueRows[0].AttrValues, x => x.AttrDefId == sAttrDef.Id));
                }
            }

            //clear all rows and columns, rebuild it
            dataGridView1.Rows.Clear();
            // Rows are cleared before columns, so the grid is empty before its column set is
            // replaced.
            dataGridView1.Columns.Clear();

            // Is there any table attribute
            if (Array.FindIndex(attrDefs, x => x.StorageType == WebProxy.AttrStorageType.Table) >= 0)
            {
                // The hidden IX column holds each row's position for InsertTableRow's sort;
                // because it is column 0, attribute columns start at index 1.
                DataGridViewTextBoxColumn colRowIx = new DataGridViewTextBoxColumn();
                colRowIx.HeaderText = "IX";
                colRowIx.Name = "IX";
                colRowIx.Visible = false;
                dataGridView1.Columns.Add(colRowIx);

                // Build up table attribute columns
                foreach (WebProxy.AttrDefInfo sAttrDef in attrDefs)
                {
                    if (sAttrDef.StorageType == WebProxy.AttrStorageType.Table)
                    {
                        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                        column.HeaderText = sAttrDef.DisplayName;
                        // The column name is the attribute definition id; SaveTable reads it back
                        // as AttrDefId.
                        column.Name = sAttrDef.Id;
                        // Header clicks must not reorder rows; ordering is only changed by the
                        // programmatic sort on IX.
                        column.SortMode = DataGridViewColumnSortMode.NotSortable;

                        dataGridView1.Columns.Add(column);

                        // An EnumEntryHelpList in the column Tag is what
                        // dataGridView1_CellBeginEdit checks to decide whether to show the helper
                        // button.
                        if (sAttrDef.AttrTypeValueType == AttrValueType.Enum)
                        {
                            string[] enumValues;
                            Service.AttrTypeGetEnumValues(sAttrDef.AttrTypeId, out enumValues);
                            EnumEntryHelpList enumEntryHelpList = new EnumEntryHelpList();
                            enumEntryHelpList.AddRange(enumValues);
                            column.Tag = enumEntryHelpList;
                        }
                    }
                }

                // Now fill in the values
                foreach (TableAttrValueRowInfo sValueRow in valueRows)
                {
                    int rowIx = dataGridView1.Rows.Add();
                    var gridRow = dataGridView1.Rows[rowIx];

                    // for each attribute, use schema order index to find value(can be > index of row values)
                    for (int attrIx = 0; attrIx < sValueRow.AttrValues.Length; attrIx++)
                    {
                        // attrIx follows schema order and maps to grid column attrIx + 1; the
                        // mapped index picks the matching server value. Unassigned values leave
                        // the cell empty.
                        if (sValueRow.AttrValues[attrValueIndexes[attrIx]].IsValueAssigned)
                        {
                            gridRow.Cells[attrIx + 1].Value = sValueRow.AttrValues[attrValueIndexes[attrIx]].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each grid row becomes one TableAttrValueRowInfo with one value per attribute column, and
        /// all rows go to the service in a single call.
        /// </summary>
        private void SaveTable()
        {
            //load table attribute schema
            ObjectDetail detail;
            Service.ObjectGetDetails(ItemId, out detail);
            ObjectTypeInfo[] parentRelationships;
            ObjectTypeInfo[] childRelationships;
            WebProxy.AttrDefInfo[] attrDefs;
            Service.ObjTypeGetDetails(detail.ObjInfo.ObjTypeId, true, out parentRelationships, out childRelationships, out attrDefs);

            //collect the rows of the grid
            List<TableAttrValueRowInfo> valueRows = new List<TableAttrValueRowInfo>(dataGridView1.Rows.Count);
            for (int rowIx = 0; rowIx < dataGridView1.Rows.Count; rowIx++)
            {
                // The grid's trailing placeholder row for new entries holds no data, so it is
                // skipped.
                if (dataGridView1.Rows[rowIx].IsNewRow)
                {
                    continue;
                }

                TableAttrValueRowInfo sValuesRow = new TableAttrValueRowInfo();

                // One slot per attribute column; the hidden IX column is excluded.
                sValuesRow.AttrValues = new AttrValueInfo[dataGridView1.Columns.Count - 1];

                //load values in row, column by column, omit row index
                for (int colIx = 0; colIx < dataGridView1.Columns.Count - 1; colIx++)
                {
                    sValuesRow.AttrValues[colIx].AttrDefId = dataGridView1.Columns[colIx + 1].Name;
                    // An empty cell becomes "", which the next lines record as an unassigned
                    // value.
                    string value = (string)dataGridView1.Rows[rowIx].Cells[colIx + 1].Value ?? "";
                    
                    sValuesRow.AttrValues[colIx].Value = value;
                    sValuesRow.AttrValues[colIx].IsValueAssigned = !string.IsNullOrEmpty(value);
                }

                valueRows.Add(sValuesRow);
            }

            TableAttrValueRowInfo[] tableAttrValues = valueRows.ToArray();

            Service.ObjectSetTableAttrValues(ItemId, tableAttrValues);
        }

        /// <summary>
        /// Insert table row, if there is any row or cell selected - insert on these positions.
        /// Renumber the rows, shift the following ones, add the row and sort again.
        /// </summary>
        private void InsertTableRow()
        {
            //fix potential incovenience if some rows were deleted
            RenumberTableRows();

            //Insert >>after<< selected row or before selected cell - for this purpose row row needs to be found
            int insertRowAtIx = dataGridView1.SelectedRows.Count;
            // A selected row contributes its IX value, and a selected cell its row index. After
            // RenumberTableRows these match in display order. With nothing selected the position
            // stays 0, so the new row goes to the top.
            if (dataGridView1.SelectedRows.Count > 0)
                insertRowAtIx = (int)dataGridView1.SelectedRows[0].Cells["IX"].Value;
            else if (dataGridView1.SelectedCells.Count > 0)
                insertRowAtIx = dataGridView1.SelectedCells[0].RowIndex;

            //increase every row greater of equal as insert position
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // Example: rows IX 0, 1, 2 with a cell in row 1 selected. Rows 1 and 2 become 2
                // and 3, the new row gets IX 1, and the sort places it directly above the
                // previously selected row.
                if ((int)row.Cells["IX"].Value >= insertRowAtIx)
                    row.Cells["IX"].Value = (int)row.Cells["IX"].Value + 1;
            }

            // Rows are only added when LoadTable has built columns.
            if (dataGridView1.ColumnCount > 0)
            {
                dataGridView1.Rows.Add(new object[] { insertRowAtIx });
                dataGridView1.Sort(dataGridView1.Columns["IX"], ListSortDirection.Ascending);
            }

        }

        private void DeleteTableRows()
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                // With whole rows selected, every selected row is removed.
                foreach (DataGridViewRow row in dataGridView1.SelectedRows)
                {
                    dataGridView1.Rows.Remove(row);
                }
            }
            else if (dataGridView1.SelectedCells.Count > 0)
            {
                try
                {
                // Otherwise only the row of the first selected cell is removed. If that row is the
                // uncommitted new row, the grid throws, and the message is shown to the user.
                dataGridView1.Rows.RemoveAt(dataGridView1.SelectedCells[0].RowIndex);
            }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message
                        , "Error"
                        , MessageBoxButtons.OK);
                }
        }
        }

        /// <summary>
        /// Rewrites IX as 0, 1, 2… in current display order, closing gaps left by deleted rows.
        /// </summary>
        private void RenumberTableRows()
        {
            int rIx = 0;
            foreach (var row in dataGridView1.Rows)
            {
                ((DataGridViewRow)row).Cells["IX"].Value = rIx;
                rIx++;
            }
        }

        #endregion

        #region Controls handling

        private void buttonSubmit_Click(object sender, EventArgs e)
        {
            try
            {
                SaveTable();
            }
            catch (Exception ex)
            {
                // A failed save is reported through GUIExceptionHelper with a fixed caption, and
                // the grid is left as it is.
                GUIExceptionHelper.ManageException(this, "Cannot save table attributes", ex);
                return;
            }
        }

        private void buttonReload_Click(object sender, EventArgs e)
        {
            LoadTable();
        }

        private void buttonDeleteRows_Click(object sender, EventArgs e)
        {
            DeleteTableRows();
        }

        private void buttonInsertRow_Click(object sender, EventArgs e)
        {
            InsertTableRow();
        }

        #endregion

        #region Enum entry help

        /// <summary>
        /// The button belongs to the grid's own Controls, so its location uses the same coordinates
        /// that GetCellDisplayRectangle returns.
        /// </summary>
        private void InitializeEnumEntryHelp()
        {
            pEnumEntryHelpButton = new Button();
            pEnumEntryHelpButton.Visible = false;
            pEnumEntryHelpButton.Text = "";
            pEnumEntryHelpButton.UseVisualStyleBackColor = true;
            pEnumEntryHelpButton.Click += new EventHandler(EnumEntryHelpButton_Click);
            dataGridView1.Controls.Add(pEnumEntryHelpButton);

            dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridView1_CellBeginEdit);
            dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);
            dataGridView1.Scroll += new ScrollEventHandler(dataGridView1_Scroll);
            dataGridView1.ColumnWidthChanged += new DataGridViewColumnEventHandler(dataGridView1_ColumnWidthChanged);
        }

        void EnumEntryHelpButton_Click(object sender, EventArgs e)
        {
            // The maximum size caps the menu's height for long value lists.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.MaximumSize = new Size(1000, 460);
            // Reads the value list from the Tag of the current cell's column, which the
            // CellBeginEdit check has shown to be an EnumEntryHelpList.
            foreach (string helpLine in (EnumEntryHelpList)dataGridView1.Columns[dataGridView1.CurrentCell.ColumnIndex].Tag)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(helpLine);
                // The chosen text goes into the active editing text box rather than the cell
                // value, so it is committed the same way as typed text when editing ends.
                menuItem.Click += delegate(object sender2, EventArgs e2)
                {
                    ((DataGridViewTextBoxEditingControl)dataGridView1.EditingControl).Text = (sender2 as ToolStripMenuItem).Text;
                };
                menu.Items.Add(menuItem);
            }

            // Cursor.Position is in screen coordinates and is converted to this control's client
            // coordinates, so the menu opens at the pointer.
            menu.Show(this, PointToClient(Cursor.Position));
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // RowIndex > -1 excludes the column header row, and only enum-tagged columns get the
            // helper.
            if (dataGridView1.Columns[e.ColumnIndex].Tag != null && dataGridView1.Columns[e.ColumnIndex].Tag is EnumEntryHelpList && e.RowIndex > -1)
            {
                Rectangle rect = dataGridView1.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                SetEnumHelperPosition(rect);
                pEnumEntryHelpButton.Visible = true;
            }
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                pEnumEntryHelpButton.Visible = false;
            }
        }

        private void dataGridView1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // A width change moves cells the same way scrolling does, so it reuses the
            // repositioning logic; the scroll handler ignores its event args, which allows null
            // here.
            dataGridView1_Scroll(sender, null);
        }

        private void dataGridView1_Scroll(object sender, ScrollEventArgs e)
        {
            // Only a visible button needs to follow the current cell as the grid scrolls.
            if (pEnumEntryHelpButton.Visible)
            {
                Rectangle rect = dataGridView1.GetCellDisplayRectangle(dataGridView1.CurrentCell.ColumnIndex, dataGridView1.CurrentCell.RowIndex, true);
                SetEnumHelperPosition(rect);
            }
        }

        /// <summary>
        /// Builds a square button whose side is the cell height minus 4, set 2 pixels inside the
        /// cell's top-right corner. Example: a cell at (100, 22), 80×22, gives an 18×18 button at
        /// (160, 24).
        /// </summary>
        private void SetEnumHelperPosition(Rectangle textBoxRect)
        {
            int size = textBoxRect.Height - 4;
            int buttonSize1 = size;

            pEnumEntryHelpButton.Location = new Point(
                textBoxRect.X + textBoxRect.Width - 2 - buttonSize1,
                textBoxRect.Y + 2);
            pEnumEntryHelpButton.Size = new Size(size, buttonSize1);
        }

        /// <summary>
        /// A separate subtype lets the Tag type check tell enum value lists apart from any other
        /// object stored in a column's Tag.
        /// </summary>
        internal class EnumEntryHelpList : List<string>
        {
            public EnumEntryHelpList()
            {
            }
        }

        #endregion
    }
}
