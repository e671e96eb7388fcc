/*
 * Builds the rows of an ASP.NET filter table: a pair of rows with one visibility checkbox per
 * column, then one row per filter whose inputs depend on the filter's field type or, for attribute
 * filters, on the attribute's value type. Filter inputs are stored back into the caller's
 * FieldObject entries (CheckBox, TextBox1, TextBox2, DropDownList), so the caller reads the
 * entered values from the same dictionary it passed in. Inputs are prefilled from the selected
 * FieldConstraint with the matching name. Each input is registered through AddControl together
 * with a hidden field, and FillResetInputs later copies the current values into those hidden
 * fields by position. AddColumnRow adds its rows to the table itself, while AddFilterRows only
 * returns its rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// Not a control itself: it creates controls inside a Table handed in by the page and keeps its
    /// own lists of every input it registered.
    /// </summary>
    public class FilterBuilder
    {
        /// <summary>
        /// The three control lists and the three hidden lists are parallel. AddControl appends to a
        /// control list and its hidden list together, so index i in tbList pairs with index i in
        /// tbListHidden, and the same holds for the other two pairs; FillResetInputs relies on
        /// this.
        /// </summary>
        private List<DropDownList> ddlList = new List<DropDownList>();
        private List<CheckBox> cbList = new List<CheckBox>();
        private List<TextBox> tbList = new List<TextBox>();
        private List<HtmlInputHidden> tbListHidden = new List<HtmlInputHidden>();
        private List<HtmlInputHidden> cbListHidden = new List<HtmlInputHidden>();
        private List<HtmlInputHidden> ddlListHidden = new List<HtmlInputHidden>();
        /// <summary>
        /// Taken from the running application in the constructor and used to resolve object types
        /// by id or by name.
        /// </summary>
        private readonly IDatabaseRepository dbInt;

        /// <summary>
        /// One filter. The string fields come from the caller, while the control fields are filled
        /// in by AddFilterRows so the caller can read the entered values back.
        /// </summary>
        public class FieldObject
        {
            public string FieldName;
            /// <summary>
            /// Compared with "Find" and with FindFieldType member names to choose a row's inputs; a
            /// value matching none of the branches yields a row with no cells.
            /// </summary>
            public string FieldType;
            /// <summary>
            /// An ItemType of "ObjTypeName" keeps a non-Find filter from being picked as the one
            /// that receives the exact-type checkbox.
            /// </summary>
            public string ItemType;
            /// <summary>
            /// Used only for Attr filters: AttrDefDeclTypeName is looked up in the repository, then
            /// AttrDefName on that type.
            /// </summary>
            public string AttrDefName;
            public string AttrDefDeclTypeName;
            /// <summary>
            /// Compared with the exact string "true"; any other value, including "True" or null,
            /// leaves the column checked.
            /// </summary>
            public string Hide;
            public ColumnObject Column;
            /// <summary>
            /// Set within this class only by AddFilterEqualToNull, which writes DateTime.
            /// </summary>
            public AttrValueType ValueType;
            public CheckBox CheckBox;
            /// <summary>
            /// When a row is rebuilt, TextBox1 shows Param0 of the matching constraint and TextBox2
            /// shows Param1.
            /// </summary>
            public TextBox TextBox1;
            public TextBox TextBox2;
            public DropDownList DropDownList;
        }

        /// <summary>
        /// A column the user can show or hide. Caption is the fallback when CaptionKey has no
        /// localized text, and it also becomes the checkbox ID suffix when Name is empty.
        /// </summary>
        public class ColumnObject
        {
            public string Name;
            public string Caption;
            public string CaptionKey;
        }

        /// <summary>
        /// Resource component passed to L10n; the shorter constructor sets it to "Web".
        /// </summary>
        private string LocalizationComponent;
        private string pObjectTypeID;
        private Table tableFilter;
        private List<ColumnObject> listColumns;
        /// <summary>
        /// Caller-supplied list. AddColumnRow appends each column checkbox to it, so the list grows
        /// with every call.
        /// </summary>
        private List<CheckBox> ltColumnBox;
        /// <summary>
        /// Never null after construction, so the FirstOrDefault lookups need no null check. A
        /// missing constraint yields null, and the inputs stay empty.
        /// </summary>
        private IList<FilterQuery.FieldConstraint> selectedFilters;
        /// <summary>
        /// Caller's dictionary. Its FieldObject values are mutated to receive the created controls.
        /// </summary>
        private Dictionary<string, FieldObject> filters;
        /// <summary>
        /// These three are set by AddFilterRows. The fill helpers read ddlFindType and ddlAttrType
        /// from the fields, so each must be assigned before its fill call.
        /// </summary>
        private DropDownList ddlFindType;
        private DropDownList ddlAttrType;
        private CheckBox checkExact;

		#region public methods

        /// <summary>
        /// Uses "Web" as the localization component.
        /// </summary>
        public FilterBuilder(Table pTable, List<ColumnObject> ltColumns, Dictionary<string, FieldObject> dictFilters, List<CheckBox> ltColBox, string pObjectTypeId, IList<FilterQuery.FieldConstraint> selectedFilters)
            : this(pTable, ltColumns, dictFilters, ltColBox, pObjectTypeId, selectedFilters, "Web") { }

        public FilterBuilder(Table pTable, List<ColumnObject> ltColumns, Dictionary<string, FieldObject> dictFilters, List<CheckBox> ltColBox, string pObjectTypeId, IList<FilterQuery.FieldConstraint> selectedFilters, string textComponent)
        {
            dbInt = IceNetHttpApplication.Current.Repository;
            tableFilter = pTable;
            // View state is disabled for the table and, by inheritance, its children, so nothing
            // built here is kept in view state. Earlier selections are restored from
            // selectedFilters instead.
            tableFilter.EnableViewState = false;
            listColumns = ltColumns;
            ltColumnBox = ltColBox;
            filters = dictFilters;
            pObjectTypeID = pObjectTypeId;
            LocalizationComponent = textComponent;
            this.selectedFilters = selectedFilters ?? new List<FilterQuery.FieldConstraint>();
        }

        /// <summary>
        /// Adds two rows to the table and also returns them: a label row, then a row with one
        /// checkbox per column in listColumns order. A second call would add rows with the same IDs
        /// "rcol1" and "rcol2" again.
        /// </summary>
        public TableRow[] AddColumnRow()
        {
            List<TableRow> resultRows = new List<TableRow>();
            TableRow tr = new TableRow();
            tr = new TableRow();
            tr.ID = "rcol1";
            tableFilter.Rows.Add(tr);
            tr.CssClass = "ice_datatable";
            TableCell tc = new TableCell();
            tc.ID = "rc1";
            tr.Cells.Add(tc);
            tc.ColumnSpan = 4;
            tc.Style["width"] = "100%";
            tc.CssClass = "ice_datatable";
            tc.HorizontalAlign = HorizontalAlign.Left;
            Label lbShCol = new Label();
            lbShCol.ID = "lbShCol";
            lbShCol.Text = SR.Filter_SelectVisibleColumns + ":";
            tc.Controls.Add(lbShCol);
            resultRows.Add(tr);

            tr = new TableRow();
            tr.ID = "rcol2";
            tableFilter.Rows.Add(tr);
            tr.CssClass = "ice_datatable";
            tc = new TableCell();
            tr.Cells.Add(tc);
            tc.ID = "rc2";
            tc.ColumnSpan = 4;
            tc.Style["width"] = "100%";
            tc.CssClass = "ice_datatable";
            tc.HorizontalAlign = HorizontalAlign.Left;

            int i = 0;
            foreach (ColumnObject colObj in listColumns)
            {
                CheckBox cb = new CheckBox();
                cb.Text = L10n(colObj.CaptionKey, colObj.Caption);

                // Columns start visible. The loop unchecks a column if any filter other than
                // QueryType points at it with Hide set to "true"; for example, a filter with
                // Column.Name "Size" and Hide "true" unchecks the Size box. The FieldName test
                // runs first, so only QueryType filters may have a null Column.
                cb.Checked = true;
                foreach (FieldObject filter in filters.Values)
                {
                    if (filter.FieldName != "QueryType" && filter.Column.Name == colObj.Name && filter.Hide == "true")
                    {
                        cb.Checked = false;
                    }
                }

                // Uses Name when it is present, otherwise Caption: Name "" with Caption "Size"
                // gives "colbSize".
                cb.ID = "colb" + (string.IsNullOrEmpty(colObj.Name) ? colObj.Caption : colObj.Name);
                tc.Controls.Add(cb);
                // Shared with the caller through ltColumnBox, and registered with a hidden "_h"
                // input by AddControl.
                this.ltColumnBox.Add(cb);
                AddControl(cb, tc);
                i++;
            }
            resultRows.Add(tr);

            return resultRows.ToArray();
        }

        /// <summary>
        /// Builds one row per filter in dictionary enumeration order and returns the rows without
        /// adding them to the table. Row IDs are "r" plus a counter that starts at 1 and advances
        /// for every filter, so a dropped row leaves a gap in the IDs.
        /// </summary>
        public TableRow[] AddFilterRows(bool hideTypeRow)
        {
            List<TableRow> rows = new List<TableRow>();
            TableCell tc;

            // Picks the filter that will share the exact-type checkbox: one that is neither the
            // Find filter nor an ObjTypeName item. When several match, the last one enumerated
            // wins; for filters Find, Name, ChangedOn, attrDefObj is ChangedOn.
            bool attrDefExist = false;
            FieldObject attrDefObj = null;
            foreach (var filter in filters.Values)
            {
                if (filter.FieldType != "Find" && filter.ItemType != "ObjTypeName")
                {
                    attrDefExist = true;
                    attrDefObj = filter;
                }
            }

            int i = 1;
            foreach (var filter in filters.Values)
            {
                // Null when no constraint with this FieldName was selected. The branch helpers
                // repeat this lookup themselves.
                FilterQuery.FieldConstraint filterArg = selectedFilters.FirstOrDefault(f => f.Name == filter.FieldName);

                TableRow tr = new TableRow();
                tr.ID = "r" + i.ToString();
                tr.CssClass = "ice_datatable";

                // True means the row is left out of the result. Only the Find branch sets it, when
                // the type row is hidden or no object type id was given.
                bool insertRow = false;

                if (filter.FieldType == "Find")
                {
                    if (!hideTypeRow)
                    {
                        if (pObjectTypeID != null)
                        {
                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c1";
                            tr.Cells.Add(tc);
                            tc.Style["width"] = "25%";
                            tc.CssClass = "ice_datatable";
                            Label lbFindType = new Label();
                            lbFindType.ID = "lb" + filter.FieldName;
                            tc.Controls.Add(lbFindType);
                            lbFindType.Text = SR.Filter_FindType + ":";

                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c2";
                            tr.Cells.Add(tc);
                            tc.ColumnSpan = 3;
                            tc.Style["width"] = "75%";
                            tc.CssClass = "ice_datatable";
                            // Assigned to the field, not to a local, because
                            // FillFindTypeWithSubtypes fills this.ddlFindType.
                            this.ddlFindType = new DropDownList();
                            this.ddlFindType.Style["width"] = "64ex";
                            this.ddlFindType.CssClass = "ice_input";
                            this.ddlFindType.ID = "ddl" + filter.FieldName;
                            FillFindTypeWithSubtypes(pObjectTypeID);
                            filter.DropDownList = this.ddlFindType;
                            AddControl(this.ddlFindType, tc);

                            // The exact-type checkbox shares the type list's cell. The checkbox
                            // and the type list are also attached to attrDefObj, so they can be
                            // read through that entry as well.
                            if (attrDefExist)
                            {
                                checkExact = new CheckBox();
                                tc.Controls.Add(checkExact);
                                checkExact.ID = "cb" + filter.FieldName; ;
                                checkExact.Text = SR.Filter_ExactType;
                                attrDefObj.CheckBox = checkExact;
                                attrDefObj.DropDownList = this.ddlFindType;
                                AddControl(checkExact, tc);
                            }
                        }
                        else
                        {
                            insertRow = true;
                        }
                    }
                    else
                    {
                        insertRow = true;
                    }
                }
                else if (filter.FieldType == FindFieldType.Name.ToString())
                {
                    AddFilterText(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.FileName.ToString())
                {
                    AddFilterText(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.FileContentId.ToString())
                {
                    AddFilterEqualToNull(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.FileVersion.ToString())
                {
                    AddFilterText(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.LockedBy.ToString())
                {
                    AddFilterEqualToNull(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.FileContentSize.ToString())
                {
                    AddFilterText(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.Description.ToString())
                {
                    AddFilterText(i, filter, tr);
                }
                else if (filter.FieldType == FindFieldType.ChangedOn.ToString())
                {
                    // The first branch runs only when no filter qualified as attrDefObj, which
                    // means this ChangedOn filter itself has ItemType "ObjTypeName". Otherwise the
                    // row gets no cells and is returned empty, and it copies attrDefObj's checkbox
                    // and dropdown as they are at this moment. Those are null unless the Find row
                    // was built earlier in the enumeration or the caller preset them.
                    if (!attrDefExist)
                    {
                        tc = new TableCell();
                        tc.ID = "r" + i.ToString() + "c1";
                        tr.Cells.Add(tc);
                        tc.Style["width"] = "25%";
                        tc.CssClass = "ice_datatable";
                        Label lbExactDateTime = new Label();
                        lbExactDateTime.ID = "lb" + filter.FieldName;
                        tc.Controls.Add(lbExactDateTime);
                        lbExactDateTime.Text = SR.Filter_ExactType + ":";

                        tc = new TableCell();
                        tc.ID = "r" + i.ToString() + "c2";
                        tr.Cells.Add(tc);
                        tc.ColumnSpan = 3;
                        tc.Style["width"] = "75%";
                        tc.CssClass = "ice_datatable";
                        // Assigned to the field because FillAttrTypeWithSubtypes fills
                        // this.ddlAttrType.
                        ddlAttrType = new DropDownList();
                        ddlAttrType.Style["width"] = "64ex";
                        ddlAttrType.CssClass = "ice_input";
                        ddlAttrType.ID = "ddl" + filter.FieldName;
                        FillAttrTypeWithSubtypes(pObjectTypeID);
                        filter.DropDownList = ddlAttrType;
                        AddControl(ddlAttrType, tc);
                    }
                    else
                    {
                        filter.CheckBox = attrDefObj.CheckBox;
                        filter.DropDownList = attrDefObj.DropDownList;
                    }
                }
                else if (filter.FieldType == FindFieldType.Attr.ToString())
                {
                    // Resolves the attribute's type from the declaring type name and the attribute
                    // name. A null AttrType, or a value type with no branch below, yields a row
                    // without cells.
                    IObjType iot = dbInt.GetObjTypeByName(filter.AttrDefDeclTypeName);
                    IAttrDef iad = iot.GetAttrDefByName(filter.AttrDefName);
                    IAttrType iat = iad.AttrType;
                    if (iat != null)
                    {
                        if (iat.ValueType == AttrValueType.Enum)
                        {
                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c1";
                            tr.Cells.Add(tc);
                            tc.Style["width"] = "25%";
                            tc.CssClass = "ice_datatable";
                            Label lbEnum = new Label();
                            lbEnum.ID = "lb" + filter.FieldName;
                            tc.Controls.Add(lbEnum);
                            lbEnum.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c2";
                            tr.Cells.Add(tc);
                            tc.Style["width"] = "25%";
                            tc.CssClass = "ice_datatable";
                            DropDownList ddlenum = new DropDownList();
                            tc.ColumnSpan = 3;
                            ddlenum.EnableViewState = false;
                            ddlenum.ID = "enum" + filter.FieldName;
                            ddlenum.Items.Clear();
                            ddlenum.Style["width"] = "20em";
                            ddlenum.CssClass = "ice_input";
                            // "*" comes first as the "any" entry. Each enum item shows its display
                            // text but keeps the raw enum value as its value.
                            ddlenum.Items.Add(new ListItem("*", "*"));
                            foreach (string ev in iat.GetEnumValues())
                            {
                                ddlenum.Items.Add(new ListItem(ModelUtils.GetEnumDisplayValue(iat, ev), ev));
                            }

                            // A null Param0 falls back to "*", which is the "any" item. Setting
                            // SelectedValue to a value not in the list throws in ASP.NET.
                            if (filterArg != null)
                            {
                                ddlenum.SelectedValue = (filterArg.Param0 ?? "*").ToString();
                            }

                            filter.DropDownList = ddlenum;
                            AddControl(ddlenum, tc);
                        }
                        else if (iat.ValueType == AttrValueType.Bool)
                        {
                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c1";
                            tr.Cells.Add(tc);
                            tc.Style["width"] = "25%";
                            tc.CssClass = "ice_datatable";
                            Label lbBool = new Label();
                            lbBool.ID = "lb" + filter.FieldName;
                            tc.Controls.Add(lbBool);
                            lbBool.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

                            tc = new TableCell();
                            tc.ID = "r" + i.ToString() + "c2";
                            tr.Cells.Add(tc);
                            tc.ColumnSpan = 3;
                            tc.Style["width"] = "75%";
                            tc.CssClass = "ice_datatable";
                            DropDownList ddlBool = new DropDownList();
                            ddlBool.EnableViewState = false;
                            ddlBool.ID = "ddl" + filter.FieldName;
                            ddlBool.Items.Clear();
                            ddlBool.Style["width"] = "64ex";
                            ddlBool.CssClass = "ice_input";
                            ddlBool.Items.Add(new ListItem("*", "*"));
                            ddlBool.Items.Add(new ListItem(IceNetTexts.False, "false"));
                            ddlBool.Items.Add(new ListItem(IceNetTexts.True, "true"));

                            filter.DropDownList = ddlBool;

                            if (filterArg != null)
                            {
                                // ToLower makes a bool Param0 match the lowercase item values:
                                // true.ToString() gives "True", which becomes "true". A null
                                // Param0 selects "*".
                                ddlBool.SelectedValue = (filterArg.Param0 ?? "*").ToString().ToLower();
                            }

                            AddControl(ddlBool, tc);

                        }
                        else if (iat.ValueType == AttrValueType.DateTime)
                        {
                            AddFilterEqualToNull(i, filter, tr);
                        }
                        else if (iat.ValueType == AttrValueType.Integer)
                        {
                            tc = AddFilterCompare(i, filter, tr);
                        }
                        else if (iat.ValueType == AttrValueType.String)
                        {
                            AddFilterText(i, filter, tr);
                        }
                        else if (iat.ValueType == AttrValueType.Real)
                        {
                            tc = AddFilterMatch(i, filter, tr);
                        }
                    }
                }

                // The counter advances before the skip check, so a dropped Find row still uses up
                // its number.
                i++;
                if (!insertRow)
                {
                    rows.Add(tr);
                }
            }

            return rows.ToArray();
        }

        /// <summary>
        /// Lays out four 25% cells: the caption label, a six-way comparison dropdown, and two text
        /// boxes for Param0 and Param1 of the selected constraint. Returns the last cell (c4). Used
        /// for Integer attributes.
        /// </summary>
        private TableCell AddFilterCompare(int i, FieldObject filter, TableRow tr)
        {
            TableCell tc;

            FilterQuery.FieldConstraint filterArg = selectedFilters.FirstOrDefault(f => f.Name == filter.FieldName);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c1";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            Label lbExactLogical1 = new Label();
            lbExactLogical1.ID = "lb" + filter.FieldName;
            tc.Controls.Add(lbExactLogical1);
            lbExactLogical1.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c2";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            DropDownList ddlExactLogical1 = new DropDownList();
            ddlExactLogical1.EnableViewState = false;
            ddlExactLogical1.ID = "ddl" + filter.FieldName;
            ddlExactLogical1.Style["width"] = "20em";
            ddlExactLogical1.CssClass = "ice_input";
            ddlExactLogical1.Items.Clear();
            ddlExactLogical1.Items.Add(new ListItem("=", "equal"));
            ddlExactLogical1.Items.Add(new ListItem(WebTexts.Between, "between"));
            ddlExactLogical1.Items.Add(new ListItem("<", "less"));
            ddlExactLogical1.Items.Add(new ListItem("<=", "less_equal"));
            ddlExactLogical1.Items.Add(new ListItem(">", "greater"));
            ddlExactLogical1.Items.Add(new ListItem(">=", "greater_equal"));

            // ConstraintType must be one of equal, between, less, less_equal, greater or
            // greater_equal, because SelectedValue accepts only values that are in the list.
            if (filterArg != null)
            {
                ddlExactLogical1.SelectedValue = filterArg.ConstraintType;
            }

            filter.DropDownList = ddlExactLogical1;
            AddControl(ddlExactLogical1, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c3";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            TextBox tb1 = new TextBox();
            tb1.ID = "tb1" + filter.FieldName;
            tb1.Columns = 50;
            tb1.Style["width"] = "32ex";
            tb1.CssClass = "ice_input";

            if (filterArg != null)
            {
                // A null parameter shows as an empty box; any other value is shown through
                // ToString.
                tb1.Text = (filterArg.Param0 ?? "").ToString();
            }

            filter.TextBox1 = tb1;
            AddControl(tb1, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c4";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            // The variable is reused for the second box, which gets the "tb2" prefix and the
            // Param1 value.
            tb1 = new TextBox();
            tb1.ID = "tb2" + filter.FieldName;
            tb1.Columns = 50;
            tb1.Style["width"] = "32ex";
            tb1.CssClass = "ice_input";

            if (filterArg != null)
            {
                tb1.Text = (filterArg.Param1 ?? "").ToString();
            }

            filter.TextBox2 = tb1;
            AddControl(tb1, tc);
            return tc;
        }
        /// <summary>
        /// Same layout and IDs as AddFilterCompare, but offers only between, less and greater, so
        /// ConstraintType must be one of those three. Used for Real attributes.
        /// </summary>
        private TableCell AddFilterMatch(int i, FieldObject filter, TableRow tr)
        {
            TableCell tc;

            FilterQuery.FieldConstraint filterArg = selectedFilters.FirstOrDefault(f => f.Name == filter.FieldName);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c1";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            Label lbExactLogical1 = new Label();
            lbExactLogical1.ID = "lb" + filter.FieldName;
            tc.Controls.Add(lbExactLogical1);
            lbExactLogical1.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c2";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            DropDownList ddlExactLogical1 = new DropDownList();
            ddlExactLogical1.EnableViewState = false;
            ddlExactLogical1.ID = "ddl" + filter.FieldName;
            ddlExactLogical1.Style["width"] = "20em";
            ddlExactLogical1.CssClass = "ice_input";
            ddlExactLogical1.Items.Clear();
            ddlExactLogical1.Items.Add(new ListItem(WebTexts.Between, "between"));
            ddlExactLogical1.Items.Add(new ListItem("<", "less"));
            ddlExactLogical1.Items.Add(new ListItem(">", "greater"));

            if (filterArg != null)
            {
                ddlExactLogical1.SelectedValue = filterArg.ConstraintType;
            }

            filter.DropDownList = ddlExactLogical1;
            AddControl(ddlExactLogical1, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c3";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            TextBox tb1 = new TextBox();
            tb1.ID = "tb1" + filter.FieldName;
            tb1.Columns = 50;
            tb1.Style["width"] = "32ex";
            tb1.CssClass = "ice_input";

            if (filterArg != null)
            {
                tb1.Text = (filterArg.Param0 ?? "").ToString();
            }

            filter.TextBox1 = tb1;
            AddControl(tb1, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c4";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            tb1 = new TextBox();
            tb1.ID = "tb2" + filter.FieldName;
            tb1.Columns = 50;
            tb1.Style["width"] = "32ex";
            tb1.CssClass = "ice_input";

            if (filterArg != null)
            {
                tb1.Text = (filterArg.Param1 ?? "").ToString();
            }

            filter.TextBox2 = tb1;
            AddControl(tb1, tc);
            return tc;
        }

        /// <summary>
        /// Lays out three cells: the label, a like/equal dropdown, and one text box whose cell
        /// spans two columns at 50%, so the row still fills four columns. Only TextBox1 is set
        /// here.
        /// </summary>
        private TableCell AddFilterText(int i, FieldObject filter, TableRow tr)
        {
            TableCell tc;
            
            FilterQuery.FieldConstraint filterArg = selectedFilters.FirstOrDefault(f => f.Name == filter.FieldName);
            
            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c1";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            Label lbAttrType = new Label();
            lbAttrType.ID = "lb" + filter.FieldName;
            tc.Controls.Add(lbAttrType);
            lbAttrType.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c2";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            // This local shadows the ddlAttrType field, so the field is left untouched.
            DropDownList ddlAttrType = new DropDownList();
            ddlAttrType.EnableViewState = false;
            ddlAttrType.ID = "ddl" + filter.FieldName;
            ddlAttrType.Style["width"] = "20em";
            ddlAttrType.CssClass = "ice_input";
            ddlAttrType.Items.Clear();
            ddlAttrType.Items.Add(new ListItem(WebTexts.MatchPattern, "like"));
            ddlAttrType.Items.Add(new ListItem(WebTexts.MatchExact, "equal"));

            if (filterArg != null)
            {
                // ConstraintType must be "like" or "equal" for SelectedValue to accept it.
                ddlAttrType.SelectedValue = filterArg.ConstraintType;
            }

            filter.DropDownList = ddlAttrType;
            AddControl(ddlAttrType, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c3";
            tr.Cells.Add(tc);
            tc.Style["width"] = "50%";
            tc.ColumnSpan = 2;
            tc.CssClass = "ice_datatable";
            TextBox tb1 = new TextBox();
            tb1.Style["width"] = "32ex";
            tb1.CssClass = "ice_input";
            tb1.ID = "tb1" + filter.FieldName;

            if (filterArg != null)
            {
                tb1.Text = (filterArg.Param0 ?? "").ToString();
            }

            filter.TextBox1 = tb1;
            AddControl(tb1, tc);
            return tc;
        }

        /// <summary>
        /// Builds a date row: a label, an operator dropdown, and two text boxes, each paired with a
        /// DhtmlCalendar that targets it by ID. It sets the filter's ValueType to DateTime for
        /// every caller, including the FileContentId and LockedBy branches.
        /// </summary>
        private TableCell AddFilterEqualToNull(int i, FieldObject filter, TableRow tr)
        {
            TableCell tc;
            
            FilterQuery.FieldConstraint filterArg = selectedFilters.FirstOrDefault(f => f.Name == filter.FieldName);

            filter.ValueType = AttrValueType.DateTime;
            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c1";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            Label lbAttrType = new Label();
            lbAttrType.ID = "lb" + filter.FieldName;
            tc.Controls.Add(lbAttrType);
            lbAttrType.Text = L10n(filter.Column.CaptionKey, filter.Column.Caption) + ":";

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c2";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            DropDownList ddlAttrType = new DropDownList();
            ddlAttrType.Style["width"] = "20em";
            ddlAttrType.CssClass = "ice_input";
            ddlAttrType.EnableViewState = false;
            ddlAttrType.ID = "ddl" + filter.FieldName;
            ddlAttrType.Items.Add(new ListItem("=", "equal"));
            ddlAttrType.Items.Add(new ListItem(WebTexts.Between, "between"));
            // Before maps to less_equal and LaterThan to greater_equal.
            ddlAttrType.Items.Add(new ListItem(WebTexts.Before, "less_equal"));
            ddlAttrType.Items.Add(new ListItem(WebTexts.LaterThan, "greater_equal"));

            if (filterArg != null)
            {
                ddlAttrType.SelectedValue = filterArg.ConstraintType;
            }

            filter.DropDownList = ddlAttrType;
            AddControl(ddlAttrType, tc);

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c3";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            // The literal markup wraps the box and its calendar in a one-row inner table, so the
            // two sit side by side in the cell.
            tc.Controls.Add(new LiteralControl("<table><tr><td>"));
            TextBox tb1 = new TextBox();
            tb1.Style["width"] = "25ex";
            tb1.CssClass = "ice_input";
            tb1.ID = "tb1" + filter.FieldName;

            if (filterArg != null)
            {
                // DateTime parameters are written with DateTimeUtils.SerializeUtc; any other value
                // is shown through ToString, and null shows as empty.
                if (filterArg.Param0 is DateTime)
                {
                    tb1.Text = DateTimeUtils.SerializeUtc((DateTime)filterArg.Param0);
                }
                else
                {
                    tb1.Text = (filterArg.Param0 ?? "").ToString();
                }
            }

            filter.TextBox1 = tb1;
            AddControl(tb1, tc);
            tc.Controls.Add(new LiteralControl("</td><td>"));
            DhtmlCalendar dc = new DhtmlCalendar();
            // Calendar IDs use the row counter rather than FieldName, so row 3 gets "c13" and
            // "c23".
            dc.ID = "c1" + i.ToString();
            dc.TargetControlId = tb1.ID;
            tc.Controls.Add(dc);
            tc.Controls.Add(new LiteralControl("</td></tr></table>"));

            tc = new TableCell();
            tc.ID = "r" + i.ToString() + "c4";
            tr.Cells.Add(tc);
            tc.Style["width"] = "25%";
            tc.CssClass = "ice_datatable";
            tc.Controls.Add(new LiteralControl("<table><tr><td>"));
            TextBox tb2 = new TextBox();
            tb2.Style["width"] = "25ex";
            tb2.ID = "tb2" + filter.FieldName;
            tb2.CssClass = "ice_input";
            filter.TextBox2 = tb2;

            if (filterArg != null)
            {
                if (filterArg.Param1 is DateTime)
                {
                    tb2.Text = DateTimeUtils.SerializeUtc((DateTime)filterArg.Param1);
                }
                else
                {
                    tb2.Text = (filterArg.Param1 ?? "").ToString();
                }
            }

            AddControl(tb2, tc);
            tc.Controls.Add(new LiteralControl("</td><td>"));
            dc = new DhtmlCalendar();
            dc.ID = "c2" + i.ToString();
            dc.TargetControlId = tb2.ID;
            tc.Controls.Add(dc);
            tc.Controls.Add(new LiteralControl("</td></tr></table>"));
            return tc;
        }

        /// <summary>
        /// Fills the ddlFindType field, so AddFilterRows must assign that field first.
        /// </summary>
        private void FillFindTypeWithSubtypes(string pObjectTypeID)
        {
            FillDDLWithSubtypes(this.ddlFindType, pObjectTypeID);
        }

        /// <summary>
        /// Fills the ddlAttrType field, so the ChangedOn branch must assign that field first.
        /// </summary>
        private void FillAttrTypeWithSubtypes(string pObjectTypeID)
        {
            FillDDLWithSubtypes(this.ddlAttrType, pObjectTypeID);
        }

        /// <summary>
        /// Puts "*" first, then the types returned by ModelUtils.GetAllSubtypes for the type with
        /// this id, sorted by display text, and selects "*". Each item's value is the type Id;
        /// subtypes shown as "Report" and "Drawing" give the items "*", "Drawing", "Report".
        /// </summary>
        private void FillDDLWithSubtypes(DropDownList pDDL, string pObjectTypeID)
        {
            ICollection<IObjType> subtypes = ModelUtils.GetAllSubtypes(dbInt.GetObjTypeById(pObjectTypeID));
            pDDL.Items.Add(new ListItem("*", "*"));
            if (subtypes != null && subtypes.Count > 0)
            {
                ListItem[] typeNames = new ListItem[subtypes.Count];
                int i = 0;
                foreach (IObjType curType in subtypes)
                {
                    typeNames[i] = new ListItem(ModelUtils.GetDisplayName(curType), curType.Id);
                    i++;
                }
                // The sort uses string.CompareTo, which is culture-sensitive. "*" was added before
                // the sorted range, so it stays first.
                Array.Sort(typeNames, delegate (ListItem l1, ListItem l2) { return l1.Text.CompareTo(l2.Text); });
                pDDL.Items.AddRange(typeNames);
            }
            // Index 0 exists in every case because "*" is added unconditionally above.
            pDDL.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies each registered control's current value into its paired hidden "_h" input: text
        /// as is, checkbox state as "true" or "false", and the dropdown's SelectedValue. Controls
        /// and hidden inputs are paired by position, so only controls built before this call are
        /// covered; with none built, the loops do nothing.
        /// </summary>
        public void FillResetInputs()
        {
            for (int i = 0; i < tbList.Count; i++)
            {
                this.tbListHidden[i].Value = this.tbList[i].Text;
            }
            for (int i = 0; i < cbList.Count; i++)
            {
                // Checked.ToString() gives "True" or "False", which is lowered to "true" or
                // "false".
                this.cbListHidden[i].Value = this.cbList[i].Checked.ToString().ToLower();
            }
            for (int i = 0; i < ddlList.Count; i++)
            {
                this.ddlListHidden[i].Value = this.ddlList[i].SelectedValue;
            }
        }

        /// <summary>
        /// Adds the control, then a hidden input right after it in the same container. The hidden
        /// input's ID is the control's ID plus "_h", so the control ID must be set before this
        /// call.
        /// </summary>
        private void AddControl(TextBox tb, Control cc)
        {
            cc.Controls.Add(tb);
            this.tbList.Add(tb);
            HtmlInputHidden hidden = new HtmlInputHidden();
            hidden.ID = tb.ID + "_h";
            cc.Controls.Add(hidden);
            this.tbListHidden.Add(hidden);
        }

        /// <summary>
        /// Same pattern as the TextBox overload; the pair goes into ddlList and ddlListHidden.
        /// </summary>
        private void AddControl(DropDownList ddl, Control cc)
        {
            cc.Controls.Add(ddl);
            this.ddlList.Add(ddl);
            HtmlInputHidden hidden = new HtmlInputHidden();
            hidden.ID = ddl.ID + "_h";
            cc.Controls.Add(hidden);
            this.ddlListHidden.Add(hidden);
        }

        /// <summary>
        /// Same pattern for checkboxes; the pair goes into cbList and cbListHidden.
        /// </summary>
        private void AddControl(CheckBox cb, Control cc)
        {
            cc.Controls.Add(cb);
            this.cbList.Add(cb);
            HtmlInputHidden hidden = new HtmlInputHidden();
            hidden.ID = cb.ID + "_h";
            cc.Controls.Add(hidden);
            this.cbListHidden.Add(hidden);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Looks up key in LocalizationComponent's resources through TextUtils.GetResourceText and
        /// passes defaultValue as the fallback. Every caption label and column checkbox text goes
        /// through it.
        /// </summary>
        protected string L10n(string key, string defaultValue)
        {
            return TextUtils.GetResourceText(LocalizationComponent, key, defaultValue);
        }
        #endregion

    }
}
