/*
 * Renders the table attributes of one repository object as an ASP.NET Web Forms table and lets the
 * user edit, add, reorder, delete and select its rows. CreateChildControls fetches the template
 * row and the stored value rows from the object. It builds a header, one row per stored row with
 * inputs for the row at EditIndex, and an input row for new entries, recording those inputs in
 * dictionaries keyed by attribute definition id. Button handlers record which action happened and
 * which row it targets, then raise public events. The public row methods read the recorded inputs
 * and write the whole value table back to the object, so they depend on CreateChildControls having
 * run in the same request. EditIndex survives postbacks through control state, and every
 * layout-affecting setter clears ChildControlsCreated so the table is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Application;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System.ComponentModel;
using System.Globalization;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// ParseChildren(true) with PersistChildren(false) makes inner markup set properties rather
    /// than add child controls, which is how the three AttrDefSpec lists marked as inner properties
    /// below can be filled from page markup.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
    [DefaultProperty("ReadOnly")]
    [DefaultEvent("SubmitButtonClicked")]
    public class ObjectTableAttributesControl : IceNetWebControl, INamingContainer
    {
        #region Enums and Delegates

        /// <summary>
        /// Delegate to handle customizable attribute creation
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event parameters</param>
        public delegate void CustomizableAttributeEventHandler(object sender, CustomizableAttributeEventArgs e);

        /// <summary>
        /// Enum for event to be raised when PostBack
        /// </summary>
        public enum RaisedEvent
        {
            /// <summary>
            /// No event
            /// </summary>
            None = 0,
            /// <summary>
            /// Add event
            /// </summary>
            Add = 1,
            /// <summary>
            /// Edit event
            /// </summary>
            Edit = 2,
            /// <summary>
            /// Delete event
            /// </summary>
            Delete = 3,
            /// <summary>
            /// Move up event
            /// </summary>
            MoveUp = 4,
            /// <summary>
            /// Move down event
            /// </summary>
            MoveDown = 5,
            /// <summary>
            /// Save event
            /// </summary>
            Submit = 6
        }

        
        /// <summary>
        /// Unit display presentation style
        /// </summary>
        public enum UnitDisplayStyle
        {
            /// <summary>
            /// Display unit behind value
            /// </summary>
            BehindValue,
            /// <summary>
            /// Display unit in caption
            /// </summary>
            Caption
        }

        #endregion

        #region Events

        /// <summary>
        /// Add button clicked event
        /// </summary>
        public event EventHandler AddClicked;

        /// <summary>
        /// Save button clicked event
        /// </summary>
        public event EventHandler SubmitClicked;

        /// <summary>
        /// Move up button clicked event
        /// </summary>
        public event EventHandler MoveUpClicked;

        /// <summary>
        /// Move down button clicked event
        /// </summary>
        public event EventHandler MoveDownClicked;

        /// <summary>
        /// Delete button clicked event
        /// </summary>
        public event EventHandler DeleteClicked;


        /// <summary>
        /// Raised only when a handler is attached and the attribute matches CustomizableAttributes.
        /// For edit and new-row cells the handler must create a control, add it to e.Cell and
        /// assign it to e.Control: this class only records e.Control for AddRow or SubmitRow and
        /// never adds it to the cell itself. For display cells the event fires after the rendered
        /// text has been placed in the cell.
        /// </summary>
        public event CustomizableAttributeEventHandler CustomizableAttributeAdded;

        #endregion

        #region Members

        /// <summary>
        /// Parser used to parse values into a specific view format
        /// </summary>
        protected IGuiAttrValueParsingHelper m_pAttrValueParsingHelper;

        /// <summary>
        /// Passed to the parsing helper when it is created; changing it discards the cached helper.
        /// </summary>
        private bool _acceptCommaAsFloatingPoint = false;

        /// <summary>
        /// Attributes left out of the header, the data rows and the new-row inputs.
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> _collExcludedAttributes;
        /// <summary>
        /// Attributes whose inputs or display cells are handed to CustomizableAttributeAdded
        /// instead of the default rendering.
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> _collCustomizableAttributes;
        /// <summary>
        /// Attributes shown but never turned into inputs, and skipped by AddRow and SubmitRow.
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> _collReadOnlyAttributes;
        private bool _readOnly;
        /// <summary>
        /// Inputs of the new-row line, keyed by attribute definition id; read by AddRow.
        /// </summary>
        private Dictionary<string, Control> _templateControlsDict;
        /// <summary>
        /// Inputs of the row being edited, keyed by attribute definition id; read by SubmitRow.
        /// </summary>
        private Dictionary<string, Control> _editableControlsDict;
        /// <summary>
        /// Table rows values
        /// </summary>
        private List<AttrValue[]> _valueTable;
        /// <summary>
        /// Calendar popups keyed by the ID of the input they fill; re-targeted in the Load handler.
        /// </summary>
        private Dictionary<string, DhtmlCalendar> _calendarControls;
        /// <summary>
        /// Row index in edit mode; -1 means no row is being edited and no Save button is shown.
        /// </summary>
        private int _addEditIndex = -1;
        private bool _allowNewRows = true;
        private RaisedEvent _raisedEvent;
        /// <summary>
        /// Row index targeted by the last move-up, move-down or delete click; read by MoveUpRow,
        /// MoveDownRow and DeleteRow.
        /// </summary>
        private int _moveDeleteIndex = -1;
        /// <summary>
        /// One checkbox per data row, rebuilt on every CreateChildControls; SelectedItems reads
        /// their checked state.
        /// </summary>
        protected List<CheckBox> m_ltCheckBoxes;
        /// <summary>
        /// Header "select page" checkbox; its "cbpage" CSS class is what the registered client
        /// script can look for.
        /// </summary>
        private CheckBox m_cbpage;
        /// <summary>
        /// Used both as the ID prefix of each row checkbox and as the shared name attribute of all
        /// of them.
        /// </summary>
        private string _selectionClientIdPrefix;
        private bool _showActionColumn;
        private bool _showCheckboxes;
        private bool _showAddButton;
        private bool _showSaveButton;
        private string _strObjectId = null;
        private UnitDisplayStyle _unitDisplayStyle;

        #endregion

        #region Properties

        /// <summary>
        /// Prefix to set for selection client ID attribute
        /// </summary>
        [DefaultValue("sel_")]
        public string SelectionClientIdPrefix
        {
            get { return _selectionClientIdPrefix; }
            set { _selectionClientIdPrefix = value; }
        }

        /// <summary>
        /// Whether to show the action column
        /// </summary>
        [DefaultValue(true)]
        public bool ShowActionColumn
        {
            get { return _showActionColumn; }
            set { _showActionColumn = value; }
        }

        /// <summary>
        /// Flag, if control shows checkboxes
        /// </summary>
        [DefaultValue(false)]
        public bool ShowCheckboxes
        {
            get { return _showCheckboxes; }
            set { _showCheckboxes = value; }
        }

        /// <summary>
        /// Whether to show the add button
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAddButton
        {
            get { return _showAddButton; }
            set { _showAddButton = value; }
        }

        /// <summary>
        /// Whether to show the save button
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSaveButton
        {
            get { return _showSaveButton; }
            set { _showSaveButton = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ObjectTableAttributesControl()
        {
            // The constructor sets the same defaults the DefaultValue attributes advertise, so
            // design-time defaults and runtime values agree.
            EnableViewState = true;
            ShowActionColumn = true;
            ShowAddButton = true;
            ShowSaveButton = true;
            ShowCheckboxes = false;
            SelectionClientIdPrefix = "sel_";
            _raisedEvent = RaisedEvent.None;

            // Hooked in the constructor so the calendar re-targeting runs on every Load of this
            // control.
            Load += new EventHandler(ObjectTableAttributesControl_Load);
        }

        /// <summary>
        /// Register for viewstate
        /// </summary>
        /// <param name="e">Event data</param>
        protected override void OnInit(EventArgs e)
        {
            // Registration is required before ASP.NET calls SaveControlState/LoadControlState for
            // this control; it keeps EditIndex even when view state is disabled.
            Page.RegisterRequiresControlState(this);
            base.OnInit(e);
        }

        /// <summary>
        /// Needed to keep edit mode in control due to user interaction changes
        /// </summary>
        protected override object SaveControlState()
        {
            // Nothing is persisted while no row is edited; LoadControlState maps a missing state
            // back to -1.
            if (_addEditIndex == -1)
            {
                return null;
            }
            return _addEditIndex;
        }

        /// <summary>
        /// Needed to keep edit mode in control due to user interaction changes
        /// </summary>
        protected override void LoadControlState(object state)
        {
            if (state != null)
            {
                // Restores the edit row straight into the field, bypassing the EditIndex setter so
                // ChildControlsCreated is not cleared.
                _addEditIndex = (int)state;
            }
            else
            {
                _addEditIndex = -1;
            }
        }

        void ObjectTableAttributesControl_Load(object sender, EventArgs e)
        {
            // Forces the table, and with it _calendarControls, to exist before the loop; without
            // it the dictionary could still be null here.
            EnsureChildControls();
            // (need Page)
            foreach (string id in _calendarControls.Keys)
            {
                // Looks the input up inside this naming container by its ID and copies that ID to
                // the calendar; an ID key that no longer resolves leaves ic null.
                Control ic = FindControl(id);
                _calendarControls[id].TargetControlId = ic.ID;
            }
        }

        /// <summary>
        /// Shared by all three attribute lists: any change to them forces the table to be rebuilt
        /// with the new filtering.
        /// </summary>
        void ExludeAttributes_Changed(object sender, EventArgs e)
        {
            ChildControlsCreated = false;
        }

        /// <summary>
        /// Major Id of a object that provides the table attributes
        /// </summary>
        public string ObjectId
        {
            get { return _strObjectId; }
            set
            {
                _strObjectId = value;
                // A different object means different rows and columns, so the child controls are
                // marked for rebuilding.
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Whether and where to display the unit of an uninitialized value
        /// </summary>
        [DefaultValue(UnitDisplayStyle.BehindValue)]
        public UnitDisplayStyle UnitDisplay
        {
            get { return _unitDisplayStyle; }
            set
            {
                _unitDisplayStyle = value;
                // The unit moves between header and value cells, so the table layout must be
                // rebuilt.
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Readonly object property
        /// </summary>
        protected IObject Object
        {
            // No object instance is cached: every read calls Repository.GetObject again, and
            // returns null while ObjectId is unset.
            get
            {
                if (ObjectId != null)
                {
                    return Repository.GetObject(ObjectId);
                }
                return null;
            }
        }

        /// <summary>
        /// Row shown with inputs, or -1 for none. Setting it marks child controls for rebuilding so
        /// the next EnsureChildControls or render shows the chosen row in edit mode; the edit
        /// button handler uses this.
        /// </summary>
        [DefaultValue(-1)]
        public int EditIndex
        {
            get { return _addEditIndex; }
            set
            {
                _addEditIndex = value;
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Row index of the selected row for action add, edit, etc.
        /// </summary>
        [DefaultValue(-1)]
        public int CurrentIndex
        {
            // Set by the move and delete handlers from the clicked button's CommandArgument; a
            // host can also set it before calling MoveUpRow, MoveDownRow or DeleteRow.
            get { return _moveDeleteIndex; }
            set { _moveDeleteIndex = value; }
        }

        /// <summary>
        /// Rebuilds and resets the parsing helper only when the value actually changes, so repeated
        /// assignments of the same value keep existing controls.
        /// </summary>
        [DefaultValue(false)]
        public bool AcceptCommaAsFloatingPoint
        {
            get { return _acceptCommaAsFloatingPoint; }
            set
            {
                if (_acceptCommaAsFloatingPoint != value)
                {
                    ChildControlsCreated = false;
                    m_pAttrValueParsingHelper = null;
                }
                _acceptCommaAsFloatingPoint = value;
            }
        }

        /// <summary>
        /// Read-only hides the action column, the edit column header and the whole new-row area;
        /// changing it forces a rebuild.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (_readOnly != value)
                {
                    ChildControlsCreated = false;
                }
                _readOnly = value;
            }
        }

        /// <summary>
        /// Controls whether the new-row input line and Add button are built; AddRow depends on
        /// those inputs existing.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowNewRows
        {
            get { return _allowNewRows; }
            set
            {
                if (_allowNewRows != value)
                {
                    ChildControlsCreated = false;
                }
                _allowNewRows = value;
            }
        }

        /// <summary>
        /// Raised event after control post back
        /// </summary>
        public RaisedEvent RaisedPostBackEvent
        {
            // Holds only the last action recorded in this request; it is not persisted, so it
            // reads None on a postback that clicked nothing in this control.
            get { return _raisedEvent; }
        }
        
        /// <summary>
        /// The selected row items of the control.
        /// </summary>
        [Browsable(false)]
        public int[] SelectedItems
        {
            // Returns an empty array until CreateChildControls has created the checkboxes.
            get
            {
                int[] itemIndexes = new int[] { };
                if (m_ltCheckBoxes != null)
                {
                    List<int> intValueElements = new List<int>();
                    foreach (CheckBox checkBox in m_ltCheckBoxes)
                    {
                        if (checkBox.Checked)
                        {
                            // data-id holds the row index written in CreateChildControls, so if
                            // rows 0 and 2 are checked the result is [0, 2], in table order.
                            int item = int.Parse(checkBox.InputAttributes["data-id"], CultureInfo.InvariantCulture);
                            intValueElements.Add(item);
                        }
                    }
                    itemIndexes = intValueElements.ToArray();
                }
                return itemIndexes;
            }
        }
        
        /// <summary>
        /// The collection is created lazily and subscribed once, so changes made through markup or
        /// code always trigger the rebuild handler.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<AttrDefSpec> ExcludedAttributes
        {
            get
            {
                if (_collExcludedAttributes == null)
                {
                    _collExcludedAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _collExcludedAttributes.CollectionChanged += new EventHandler(ExludeAttributes_Changed);
                }
                return _collExcludedAttributes;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<AttrDefSpec> CustomizableAttributes
        {
            get
            {
                if (_collCustomizableAttributes == null)
                {
                    _collCustomizableAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _collCustomizableAttributes.CollectionChanged += new EventHandler(ExludeAttributes_Changed);
                }
                return _collCustomizableAttributes;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<AttrDefSpec> ReadOnlyAttributes
        {
            get
            {
                if (_collReadOnlyAttributes == null)
                {
                    _collReadOnlyAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _collReadOnlyAttributes.CollectionChanged += new EventHandler(ExludeAttributes_Changed);
                }
                return _collReadOnlyAttributes;
            }
        }

        #endregion

        #region HtmlGeneration

        /// <summary>
        /// Created on first use with the current comma setting; AcceptCommaAsFloatingPoint nulls
        /// the field so a later read builds a helper with the new setting.
        /// </summary>
        protected virtual IGuiAttrValueParsingHelper AttrValueParsingHelper
        {
            get
            {
                if (m_pAttrValueParsingHelper == null)
                {
                    m_pAttrValueParsingHelper = new GuiAttrValueParsingHelper(AcceptCommaAsFloatingPoint);
                }
                return m_pAttrValueParsingHelper;
            }
        }


        /// <summary>
        /// Each build starts from fresh input dictionaries; they and _valueTable are what AddRow,
        /// SubmitRow and the move/delete methods operate on afterwards.
        /// </summary>
        protected override void CreateChildControls()
        {
            _templateControlsDict = new Dictionary<string, Control>();
            _editableControlsDict = new Dictionary<string, Control>();
            _calendarControls = new Dictionary<string, DhtmlCalendar>();
            // on postback, child controls are created before LoadControlState, so add controls again.
            m_ltCheckBoxes = new List<CheckBox>();
            // The three early exits add only a message span and leave _valueTable unset, so the
            // row methods cannot work on such a control.
            if (Object == null)
            {
                Controls.Add(new IceNetSpan("Object must be set.", IceNetStyleClass.Italic));
                return;
            }
            if (Object.GetTableAttrTemplateRow().Length == 0)
            {
                // nichts zu tun!
                Controls.Add(new IceNetSpan(WebTexts.ObjectHasNoTableAttributes, IceNetStyleClass.Italic));
                return;
            }
            if (Page == null)
            {
                Controls.Add(new IceNetSpan("Page is required in order to render this control.", IceNetStyleClass.Italic));
                return;
            }
            // Clears anything from an earlier build before adding the table.
            Controls.Clear();
            string iconEdit = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), @"RaltaDor.IceNet.Web.UI.Images.Edit.gif");
            string iconMoveUp= Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), @"RaltaDor.IceNet.Web.UI.Images.ArrowUp.gif");
            string iconMoveDown = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), @"RaltaDor.IceNet.Web.UI.Images.ArrowDown.gif");
            string iconDelete = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), @"RaltaDor.IceNet.Web.UI.Images.delete.gif");

            // Registers the row-selection script shared with QueryTableControl; the startup call
            // below only runs when checkboxes are shown.
            ScriptManager.RegisterClientScriptResource(this, typeof(QueryTableControl), "RaltaDor.IceNet.Web.UI.Controls.QueryTableControl.js");
            
            Table table = new Table();
            Controls.Add(table);
            table.Width = Width;
            TableBuilder tb = new TableBuilder(table, null, TableBuilder.CssStyles.DataTable);
            table.CssClass += " fullRowSelectTable";
            // The template row supplies column order and headers; its length drives every
            // ColumnSpan below.
            AttrValue[] row = Object.GetTableAttrTemplateRow();
            _valueTable = Object.GetTableAttrValues();
            if (ShowCheckboxes)
            {
                tb.NewHeaderCell("");
                tb.CurrentCell.Controls.Clear();
                m_cbpage = new CheckBox();
                m_cbpage.ID = "cbpage";
                m_cbpage.InputAttributes["class"] = "cbpage";
                tb.CurrentCell.Controls.Add(m_cbpage);
                ScriptManager.RegisterStartupScript(this, this.GetType(), "tableRowSelectorScript",
                                                    "tableRowSelector();", true);
            }
            bool visibleColumns = false;
            foreach (AttrValue attrValue in row)
            {
                // The header uses Contains with a new AttrDefSpec, while data and input rows test
                // spec.Match, so filtering depends on both agreeing for the same spec.
                if (!ExcludedAttributes.Contains(new AttrDefSpec(attrValue.AttrDef)))
                {
                    TableCell th = tb.NewHeaderCell("");
                    th.Text += Html(ModelUtils.GetDisplayName(attrValue.AttrDef));
                    // In Caption mode a unit such as "kg" is appended as a second header line
                    // "[kg]" and no unit cell is added next to values.
                    if (UnitDisplay == UnitDisplayStyle.Caption && !string.IsNullOrEmpty(attrValue.AttrDef.AttrType.Uom))
                    {
                        th.Text += "<br />" + Html("[" + attrValue.AttrDef.AttrType.Uom + "]");
                    }
                    visibleColumns = true;
                }
            }
            // If every attribute is excluded, the half-built table is discarded and only a message
            // remains.
            if (!visibleColumns)
            {
                // nichts zu tun!
                Controls.Clear();
                Controls.Add(new IceNetSpan(WebTexts.NoTableAttributesToBeDisplayed, IceNetStyleClass.Italic));
                return;
            }
            if (ShowActionColumn && !ReadOnly)
            {
                tb.NewHeaderCell(WebTexts.Edit);
            }
            // Despite its name this counts data rows: it is the row index used in IDs, checkbox
            // data-id, command arguments and the EditIndex comparison.
            int colIndex = -1;
            foreach (AttrValue[] valueRow in _valueTable)
            {
                colIndex++;
                tb.NewRow().ID = "row_" + colIndex;
                if (ShowCheckboxes)
                {
                    tb.NewCell();
                    CheckBox cb = new CheckBox();
                    // With the default prefix, row 3 gets checkbox ID "sel_3" and data-id "3".
                    cb.ID = SelectionClientIdPrefix + colIndex.ToString(CultureInfo.InvariantCulture);
                    cb.Attributes["name"] = SelectionClientIdPrefix;
                    cb.InputAttributes["data-id"] = colIndex.ToString(CultureInfo.InvariantCulture);
                    cb.InputAttributes["class"] = "rowCheckBox";
                    m_ltCheckBoxes.Add(cb);
                    tb.CurrentCell.Controls.Add(cb);
                }
                bool rowHasContent = false;
                foreach (AttrValue de in valueRow)
                {
                    if (ExcludedAttributes.Any(spec => spec.Match(de.AttrDef)))
                    {
                        continue;
                    }
                    // Tracks whether any column was shown so rows without visible values get no
                    // action buttons.
                    rowHasContent = true;
                    // Each value sits in its own nested table so value, calendar and unit cells
                    // line up side by side within one column.
                    Table valueTable = new Table();
                    TableBuilder tbValue = new TableBuilder(valueTable, null, null);
                    tb.NewCell().Controls.Add(valueTable);

                    // A row is editable only at EditIndex, and read-only attributes in that row
                    // still render as plain text.
                    if (colIndex == EditIndex && !ReadOnlyAttributes.Any(spec => spec.Match(de.AttrDef)))
                    {
                        // Edit Mode
                        TableCell customizableAttrCell = tbValue.NewCell();
                        Control c;
                        if (CustomizableAttributeAdded != null 
                            && CustomizableAttributes.Any(spec => spec.Match(de.AttrDef)))
                        {
                            CustomizableAttributeEventArgs ear =
                                new CustomizableAttributeEventArgs(de, colIndex, customizableAttrCell, true);
                            CustomizableAttributeAdded(this, ear);
                            c = ear.Control;
                        }
                        else
                        {
                            // Edit inputs are named "edit_<row>_<attribute id>", keeping them
                            // distinct from the "template_" inputs of the new-row line.
                            CreateInputControl(de, customizableAttrCell, "edit_" + colIndex + "_", out c);
                        }
                        // Adding the same attribute id twice in one row would throw, so each
                        // attribute may appear only once per template row.
                        _editableControlsDict.Add(de.AttrDef.Id, c);

                        if (de.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            // The calendar needs the input's ID, so it is added after the input
                            // has been created.
                            AddDateControl(tbValue.NewCell(), c);
                        }
                    }
                    else
                    {
                        // NotEditMode
                        TableCell customizableAttrCell = tbValue.NewCell(AttrValueParsingHelper.RenderValueModel2UI(de));
                        // Display cells for customizable attributes are passed with isEditMode
                        // false, so the handler can restyle or replace the rendered text.
                        if (CustomizableAttributeAdded != null
                            && CustomizableAttributes.Any(spec => spec.Match(de.AttrDef)))
                        {
                            CustomizableAttributeAdded(this, new CustomizableAttributeEventArgs(de, colIndex, customizableAttrCell, false));
                        }
                    }

                    // In BehindValue mode each value cell is followed by a unit cell in the same
                    // nested table.
                    if (UnitDisplay == UnitDisplayStyle.BehindValue)
                    {
                        tbValue.NewCell(AttrValueParsingHelper.RenderUnitModel2UI(de.AttrDef));
                    }
                }
                // Every row gets edit, move up, move down and delete buttons carrying its index as
                // CommandArgument; bounds are checked only later by MoveUpRow and MoveDownRow.
                if (ShowActionColumn && !ReadOnly && rowHasContent)
                {
                    TableCell action = tb.NewCell();
                    Table actionTable = new Table();
                    action.Controls.Add(actionTable);
                    TableBuilder actionTableBuilder = new TableBuilder(actionTable, null, null);
                    IceNetImageButton ibEdit = new IceNetImageButton(iconEdit, WebTexts.Edit, EditButtonClicked);
                    ibEdit.CommandArgument = colIndex.ToString();
                    ibEdit.ID = "edit_" + colIndex;
                    actionTableBuilder.NewCell().Controls.Add(ibEdit);
                    IceNetImageButton ibMoveUp = new IceNetImageButton(iconMoveUp, WebTexts.MoveUp, MoveUpButtonClicked);
                    ibMoveUp.CommandArgument = colIndex.ToString();
                    ibMoveUp.ID = "moveup_" + colIndex;
                    actionTableBuilder.NewCell().Controls.Add(ibMoveUp);
                    IceNetImageButton ibMoveDown = new IceNetImageButton(iconMoveDown, WebTexts.MoveDown, MoveDownButtonClicked);
                    ibMoveDown.CommandArgument = colIndex.ToString();
                    ibMoveDown.ID = "movedown_" + colIndex;
                    actionTableBuilder.NewCell().Controls.Add(ibMoveDown);
                    IceNetImageButton ibDelete = new IceNetImageButton(iconDelete, WebTexts.Delete, DeleteButtonClicked);
                    ibDelete.CommandArgument = colIndex.ToString();
                    ibDelete.ID = "delete_" + colIndex;
                    actionTableBuilder.NewCell().Controls.Add(ibDelete);
                }
            }
            // With no stored rows a single "no items" cell spans the template length plus one
            // column.
            if (_valueTable.Count == 0)
            {
                tb.NewRow();
                tb.NewCell(WebTexts.NoItemsFound).ColumnSpan = row.Length + 1;
            }

            // The Save button appears for any edit index above -1, even when it is beyond the row
            // count.
            if (EditIndex > -1 && ShowSaveButton)
            {
                tb.NewRow();
                TableCell action = tb.NewCell(TableBuilder.CellStyle.Button);
                IceNetButton ibSubmit = new IceNetButton(WebTexts.Save, SubmitButtonClicked);
                ibSubmit.ID = "submitbutton";
                ibSubmit.EnableViewState = true;
                action.Controls.Add(ibSubmit);
                action.ColumnSpan = row.Length + 1;
            }
            if (!ReadOnly && AllowNewRows)
            {
                tb.NewRow();
                // The new-row area gets its own header spanning the template length plus one
                // column.
                tb.NewHeaderCell(WebTexts.AddItem(IceNetTexts.TableAttributes)).ColumnSpan = row.Length + 1;
                tb.NewRow();
                // An empty leading cell keeps inputs aligned under the checkbox column.
                if (ShowCheckboxes)
                {
                    tb.NewCell();
                }
                foreach (AttrValue de in row)
                {
                    if (ExcludedAttributes.Any(spec => spec.Match(de.AttrDef)))
                    {
                        continue;
                    }
                    Table valueTable = new Table();
                    TableBuilder tbValue = new TableBuilder(valueTable, null, null);
                    tb.NewCell().Controls.Add(valueTable);
                    // Read-only attributes still get an empty cell to keep columns aligned, but no
                    // input.
                    if (ReadOnlyAttributes.Any(spec => spec.Match(de.AttrDef)))
                    {
                        continue;
                    }
                    TableCell customizableAttrCell = tbValue.NewCell();
                    // Here the unit cell comes before a calendar cell, whereas in edit rows the
                    // calendar precedes the unit.
                    if (UnitDisplay == UnitDisplayStyle.BehindValue)
                    {
                        tbValue.NewCell(AttrValueParsingHelper.RenderUnitModel2UI(de.AttrDef));
                    }
                    Control c;
                    if (CustomizableAttributeAdded != null 
                        && CustomizableAttributes.Any(spec => spec.Match(de.AttrDef)))
                    {
                        // The new-row constructor sets IsNewRow and leaves Attribute null; Index
                        // receives the last data row index, or -1 when there are no rows.
                        CustomizableAttributeEventArgs ear = new CustomizableAttributeEventArgs(de.AttrDef, colIndex, customizableAttrCell);
                        CustomizableAttributeAdded(this, ear);
                        c = ear.Control;
                    }
                    else
                    {
                        // New-row inputs are named "template_<attribute id>" and start from the
                        // template row's values.
                        CreateInputControl(de, customizableAttrCell, "template_", out c);
                    }
                    if (de.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
                    {
                        AddDateControl(tbValue.NewCell(), c);
                    }
                    _templateControlsDict.Add(de.AttrDef.Id, c);
                }
                if (ShowActionColumn && !ReadOnly)
                {
                    // Fills the action column so the input row lines up with the data rows.
                    tb.NewCell(" ");
                }
                if (ShowAddButton)
                {
                    tb.NewRow();
                    TableCell action = tb.NewCell(TableBuilder.CellStyle.Button);
                    action.Controls.Add(new IceNetButton(WebTexts.Add, AddButtonClicked));
                    action.ColumnSpan = row.Length + 1;
                }
            }
            // Runs after the table is complete so the base class sees the finished control tree.
            base.CreateChildControls();
        }

        /// <summary>
        /// Registers the calendar by the input's ID so the Load handler can re-target it once the
        /// control tree is complete.
        /// </summary>
        private void AddDateControl(TableCell contol, Control input)
        {
            DhtmlCalendar cal = new DhtmlCalendar();
            cal.TargetControlId = input.ID;
            contol.Controls.Add(cal);
            _calendarControls[input.ID] = cal;
        }

        /// <summary>
        /// Creates the input for one attribute, adds it to the cell and returns it; textual types
        /// may become a list box when a reference value list exists.
        /// </summary>
        private void CreateInputControl(AttrValue pVA, TableCell cell, string controlIdPrefix, out Control controlAdded)
        {
            IAttrType at = pVA.AttrDef.AttrType;
            if (at.ValueType == AttrValueType.Integer || at.ValueType == AttrValueType.String ||
                at.ValueType == AttrValueType.Real || at.ValueType == AttrValueType.DateTime)
            {
                // Nach Enum-Wertliste und textuelle Repraesentation (Anzeigeform) suchen
                ApplicationConfig.ReferenceValueListConfig valueList;
                // Reference value lists are looked up by attribute type name in the repository
                // configuration; a hit gives a single-row list box instead of free text.
                if (RepositoryConfigBase<ApplicationConfig>.Settings[Repository].ReferenceValueLists.TryGetValue(at.Name, out valueList))
                {
                    IceNetListBox textControl = new IceNetListBox(1);
                    textControl.ID = controlIdPrefix + pVA.AttrDef.Id;
                    textControl.EnableViewState = true;
                    // Every list starts with a "?" entry whose value is empty; AddRow and
                    // SubmitRow treat an empty selection as no value.
                    textControl.Items.Add(new ListItem("?", ""));
                    foreach (string val in valueList.Values)
                    {
                        textControl.Items.Add(new ListItem(val, val));
                    }
                    // The rendered value has to match one of the item values, with an empty string
                    // selecting "?".
                    textControl.SelectedValue = AttrValueParsingHelper.RenderValueModel2UI(pVA);
                    cell.Controls.Add(textControl);
                    controlAdded = textControl;
                }
                else
                {
                    IceNetTextBox control = new IceNetTextBox(controlIdPrefix + pVA.AttrDef.Id);
                    cell.Controls.Add(control);
                    control.Text = AttrValueParsingHelper.RenderValueModel2UI(pVA);
                    // The validator compares against the rendered current value and uses the type
                    // and storage type to decide whether the entered text is acceptable.
                    IceNetValidator v = new IceNetValidator(control.ID, "<br />" + Html(WebTexts.InvalidAttributeValue), new AttributesValidateHelper(pVA.AttrDef.AttrType, AttrValueParsingHelper.RenderValueModel2UI(pVA), control, pVA.AttrDef.StorageType).Validate);
                    // Validator IDs share the input prefix, for example "edit_2_validator_<id>",
                    // so they stay unique per row.
                    v.ID = controlIdPrefix + "validator_" + pVA.AttrDef.Id;
                    cell.Controls.Add(v);
                    controlAdded = control;
                }
            }
            else if (at.ValueType == AttrValueType.Bool || at.ValueType == AttrValueType.Enum)
            {
                IceNetListBox textControl = new IceNetListBox(1);
                textControl.ID = controlIdPrefix + pVA.AttrDef.Id;
                textControl.EnableViewState = true;
                cell.Controls.Add(textControl);

                if (at.ValueType == AttrValueType.Bool)
                {
                    textControl.Items.Add(new ListItem("?", ""));
                    // Bool lists carry "true"/"false" as values with localized captions, so
                    // parsing sees fixed strings regardless of language.
                    textControl.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
                    textControl.Items.Add(new ListItem(IceNetTexts.No, "false"));
                }
                else
                {
                    textControl.Items.Add(new ListItem("?", ""));
                    foreach (string pSV in at.GetEnumValues())
                    {
                        // Enum items show a display value but keep the raw enum string as the item
                        // value that is parsed back.
                        textControl.Items.Add(new ListItem(ModelUtils.GetEnumDisplayValue(at, pSV), pSV));
                    }
                }

                textControl.SelectedValue = AttrValueParsingHelper.RenderValueModel2UI(pVA);
                controlAdded = textControl;
            }
            else
            {
                // Any value type other than the six handled above cannot be rendered as an input
                // and aborts the build.
                throw new ApplicationException("Unhandled value type");
            }
        }


        /// <summary>
        /// Each click handler records the action in _raisedEvent first, so it is readable through
        /// RaisedPostBackEvent from inside the raised event.
        /// </summary>
        void AddButtonClicked(object sender, EventArgs e)
        {
            _raisedEvent = RaisedEvent.Add;
            if (AddClicked != null)
            {
                AddClicked(this, new EventArgs());
            }
        }

        void SubmitButtonClicked(object sender, EventArgs e)
        {
            _raisedEvent = RaisedEvent.Submit;
            if (SubmitClicked != null)
            {
                SubmitClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises no public event; setting EditIndex clears ChildControlsCreated so the table is
        /// rebuilt with this row's inputs and a Save button.
        /// </summary>
        void EditButtonClicked(object sender, ImageClickEventArgs e)
        {
            EditIndex = Convert.ToInt32(((IceNetImageButton)sender).CommandArgument);
            _raisedEvent = RaisedEvent.Edit;
        }

        void MoveUpButtonClicked(object sender, ImageClickEventArgs e)
        {
            // The button's CommandArgument carries the row index it was built for.
            _moveDeleteIndex = Convert.ToInt32(((IceNetImageButton)sender).CommandArgument);
            _raisedEvent = RaisedEvent.MoveUp;
            if (MoveUpClicked != null)
            {
                MoveUpClicked(this, new EventArgs());
            }
        }

        void MoveDownButtonClicked(object sender, ImageClickEventArgs e)
        {
            _moveDeleteIndex = Convert.ToInt32(((IceNetImageButton)sender).CommandArgument);
            _raisedEvent = RaisedEvent.MoveDown;
            if (MoveDownClicked != null)
            {
                MoveDownClicked(this, new EventArgs());
            }
        }

        void DeleteButtonClicked(object sender, ImageClickEventArgs e)
        {
            _moveDeleteIndex = Convert.ToInt32(((IceNetImageButton)sender).CommandArgument);
            _raisedEvent = RaisedEvent.Delete;
            if (DeleteClicked != null)
            {
                DeleteClicked(this, new EventArgs());
            }
        }

        #endregion

        #region Events and Methodes

        /// <summary>
        /// Add row in table.
        /// </summary>
        public void AddRow()
        {
            // Starts from a fresh template row, so excluded and read-only attributes keep their
            // template values in the new row.
            AttrValue[] row = Object.GetTableAttrTemplateRow();
            for (int i = 0; i < row.Length; i++)
            {
                if (ExcludedAttributes.Any(spec => spec.Match(row[i].AttrDef)))
                {
                    continue;
                }
                if (ReadOnlyAttributes.Any(spec => spec.Match(row[i].AttrDef)))
                {
                    continue;
                }
                // Requires the template inputs built in this request; if the new-row line was not
                // created the dictionary lookup throws.
                Control c = _templateControlsDict[row[i].AttrDef.Id];
                // Any input other than a TextBox is cast to ListBox, so a control returned by a
                // CustomizableAttributeAdded handler must be one of the two.
                string sValue = c is TextBox ? ((TextBox)c).Text : ((ListBox)c).SelectedValue;
                if (String.IsNullOrEmpty(sValue))
                {
                    // An empty text or the "?" entry leaves the attribute unassigned.
                    row[i].IsValueAssigned = false;
                    continue;
                }
                object oValue = AttrValueParsingHelper.ParseValueUI2Model(row[i].AttrDef, sValue);
                if (oValue != null)
                {
                    row[i].Value = oValue;
                }
                // A parse that yields null also leaves the attribute unassigned while keeping its
                // template value.
                row[i].IsValueAssigned = oValue != null;
            }
            _valueTable.Add(row);
            // The whole table, with the new row appended last, is written back to the object.
            Object.SetTableAttrValues(_valueTable);
        }

        /// <summary>
        /// Set row with new values in object.
        /// </summary>
        public void SubmitRow()
        {
            // Without an edit row there are no edit inputs to read, so nothing is changed.
            if (EditIndex <= -1)
            {
                return;
            }
            for (int i = 0; i < _valueTable[EditIndex].Length; i++)
            {
                if (ExcludedAttributes.Any(spec => spec.Match(_valueTable[EditIndex][i].AttrDef)))
                {
                    continue;
                }
                if (ReadOnlyAttributes.Any(spec => spec.Match(_valueTable[EditIndex][i].AttrDef)))
                {
                    continue;
                }
                Control c = _editableControlsDict[_valueTable[EditIndex][i].AttrDef.Id];
                string sValue = c is TextBox ? ((TextBox) c).Text : ((ListBox) c).SelectedValue;
                // Clearing a previously assigned value unassigns it; an empty input on an
                // unassigned value falls through to parsing.
                if (String.IsNullOrEmpty(sValue) && _valueTable[EditIndex][i].IsValueAssigned)
                {
                    // user cleared a value
                    _valueTable[EditIndex][i].IsValueAssigned = false;
                    continue;
                }
                bool bSuccess;
                // On a failed parse the old value and assignment flag are kept unchanged.
                object oValue = AttrValueParsingHelper.ParseValueUI2Model(_valueTable[EditIndex][i], sValue, out bSuccess);
                if (bSuccess)
                {
                    _valueTable[EditIndex][i].IsValueAssigned = true;
                    _valueTable[EditIndex][i].Value = oValue;
                }
            }
            // All rows are written back, not only the edited one.
            Object.SetTableAttrValues(_valueTable);
        }

        /// <summary>
        /// Sets the moved up row in the object.
        /// </summary>
        public void MoveUpRow()
        {
            // Row 0 has no row above it, and indexes past the end are ignored.
            if (_moveDeleteIndex <= 0 || _moveDeleteIndex >= _valueTable.Count)
            {
                return;
            }
            AttrValue[] tmpRow = _valueTable[_moveDeleteIndex];
            _valueTable.RemoveAt(_moveDeleteIndex);
            // Example: with rows A, B, C and index 2, C is removed and reinserted at 1, giving A,
            // C, B.
            _valueTable.Insert((_moveDeleteIndex - 1), tmpRow);
            Object.SetTableAttrValues(_valueTable);
        }

        /// <summary>
        /// Sets the moved down row in the object.
        /// </summary>
        public void MoveDownRow()
        {
            // The last row cannot move down; with three rows, indexes 2 and above are ignored.
            if (_moveDeleteIndex <= -1 || _moveDeleteIndex >= _valueTable.Count - 1)
            {
                return;
            }
            AttrValue[] tmpRow = _valueTable[_moveDeleteIndex];
            _valueTable.RemoveAt(_moveDeleteIndex);
            // Example: with rows A, B, C and index 0, A is removed and reinserted at 1, giving B,
            // A, C.
            _valueTable.Insert((_moveDeleteIndex + 1), tmpRow);
            Object.SetTableAttrValues(_valueTable);
        }

        /// <summary>
        /// Deletes the row in the object.
        /// </summary>
        public void DeleteRow()
        {
            // Only negative indexes are ignored; the row at _moveDeleteIndex is removed from the
            // list loaded in CreateChildControls.
            if (_moveDeleteIndex <= -1)
            {
                return;
            }
            _valueTable.RemoveAt(_moveDeleteIndex);
            Object.SetTableAttrValues(_valueTable);
        }
        
        /// <summary>
        /// Carries one attribute's context to CustomizableAttributeAdded handlers and returns the
        /// handler's input control through Control.
        /// </summary>
        public class CustomizableAttributeEventArgs : EventArgs
        {
            private AttrValue _attribute;

            private IAttrDef _attrDef;

            private Control _control;
            
            private TableCell _cell;

            private int _index;

            private bool _editMode;

            private bool _isNewRow;

            #region Properties

            public AttrValue Attribute
            {
                get { return _attribute; }
                private set { _attribute = value; }
            }

            public IAttrDef AttrDef
            {
                get { return _attrDef; }
                private set { _attrDef = value; }
            }

            /// <summary>
            /// The only settable property; handlers assign the input they created here so AddRow or
            /// SubmitRow can read it.
            /// </summary>
            public Control Control
            {
                get { return _control; }
                set { _control = value;}
            }

            public TableCell Cell
            {
                get { return _cell; }
                private set { _cell = value; }
            }

            public int Index
            {
                get { return _index; }
                private set { _index = value; }
            }

            public bool IsEditMode
            {
                get { return _editMode; }
                private set { _editMode = value; }
            }

            public bool IsNewRow
            {
                get { return _isNewRow; }
                private set { _isNewRow = value; }
            }

            #endregion

            /// <summary>
            /// Used for stored rows, in both display and edit cells; the attribute definition is
            /// taken from the value.
            /// </summary>
            internal CustomizableAttributeEventArgs(AttrValue attribute, int index, TableCell cell, bool isEditMode)
            {
                IsEditMode = isEditMode;
                Attribute = attribute;
                AttrDef = Attribute.AttrDef;
                Index = index;
                Cell = cell;
            }

            /// <summary>
            /// Used for the new-row line, where no value exists yet, so Attribute stays null and
            /// IsEditMode stays false.
            /// </summary>
            internal CustomizableAttributeEventArgs(IAttrDef pAttrDef, int index, TableCell cell)
            {
                IsNewRow = true;
                AttrDef = pAttrDef;
                Index = index;
                Cell = cell;
            }
        }
        #endregion
    }
}
