/*
 * Builds an ASP.NET composite control that shows a relationship, or a new relationship of a given
 * type, as a table. The table holds optional title rows, a type list or label, a description box,
 * one row per attribute, change info and a submit button. CreateChildControls builds the rows in
 * that order, and the Load handler then fills values on the first request, populates the type list
 * and enables the button. Save and GetChangedAttributes read the controls back through the
 * _controls map, keyed by attribute definition Id. The row maps let callers add picker cells or
 * extra rows after the table exists.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Application;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// INamingContainer makes child IDs such as "typeslist" or "attr_" plus an attribute Id unique
    /// within the page, so several instances can sit on one form.
    /// </summary>
    public class RelationshipDetailsControl : IceNetCompositeControl, INamingContainer, IRelationshipAttributesControl
    {
        /// <summary>
        /// Raised by SubmitButton_Click with an empty ItemEventArgs; the control itself writes
        /// nothing back, so a handler is expected to call Save.
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;
        /// <summary>
        /// Raised from DisplayAttributeRow once per attribute row whose name appears in
        /// CustomizableAttributes, and only when a handler is attached.
        /// </summary>
        public event CustomizableRelAttributeRowEventHandler CustomizableRowAdded;

        /// <summary>
        /// Created lazily by AttrValueParsingHelper and reset to null when
        /// AcceptCommaAsFloatingPoint changes, so the next use builds a helper with the new
        /// setting.
        /// </summary>
        private IGuiAttrValueParsingHelper _attrValueParsingHelper;

        private IceNetTable _attrTable;
        private ListBox _relTypesList;
        private Label _relTypeLabel;
        private TextBox _descrTextBox;
        private Label _descrLabel;
        private IceNetButton _submitButton;

        private IRelationship _relationship;
        private IRelType _relType;
        /// <summary>
        /// Maps an attribute definition Id to its input or label; replaced on every
        /// CreateChildControls. FillAttributeControls and GetChangedAttributes cast entries to the
        /// control type that DisplayAttributeControls picked for that attribute's value type.
        /// </summary>
        private Hashtable _controls;

        private string _buttonCaption;
        private IRelType[] _possibleTypes;
        private bool _sortTypes;
        private bool _preSelectType;
        private IRelType _preselectType;
        private bool _showAttributes;
        private bool _displayType;
        private bool _enableDescription = true;
        private bool _readOnly;
        private bool _showChangeInfo;
        private bool _displayButton = true;
        private bool _displayUnit = true;
        /// <summary>
        /// The three AttrDefSpec collections are created on first access by their properties, and
        /// any change to them marks child controls for rebuilding.
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> _requiredAttributes;
        private GenericCollectionBase<AttrDefSpec> _excludedAttributes;
        private GenericCollectionBase<AttrDefSpec> _customizableAttributes;

        private bool _acceptCommaAsFloatingPoint;
        private bool _enableEmptyEnumerations = true;
        private bool _clickOnce;
        private string _title;
        private bool _alternativeTitleUsed;
        private string _attributesTitle;
        private string _alternativeTitleType;

        /// <summary>
        /// The three row maps are filled by DisplayAttributeRow, keyed by the TableRow object, and
        /// serve GetRelAttribute, GetRelValueControl and CreateOrGetRelPickerCell.
        /// </summary>
        private Dictionary<TableRow, AttrDefSpec> _mapRowAttrDefSpec = new Dictionary<TableRow, AttrDefSpec>();
        private Dictionary<TableRow, Control> _mapRowControl = new Dictionary<TableRow, Control>();
        private Dictionary<TableRow, TableCell> _mapRowRelationshipPickerTableCell = new Dictionary<TableRow, TableCell>();

        /// <summary>
        /// Cache for EditColumnNeeded: the scan over RelType's attribute definitions runs once per
        /// control instance.
        /// </summary>
        private bool _hasEditColumnChecked;
        private bool _hasEditColumn;
        private TableCell _titleCell;
        private TableCell _alternativeTitleCell;

        /// <summary>
        /// Keyed by the ID of the DateTime value control; the Load handler resolves each key to set
        /// the calendar's TargetControlId.
        /// </summary>
        protected Dictionary<string, DhtmlCalendar> m_pCalendarControls;

        private ApplicationConfig _applicationConfigSettings;
        /// <summary>
        /// Backing delegate for the RenderingFinished event; it is invoked at the end of
        /// CreateChildControls.
        /// </summary>
        private EventHandler RenderingFinishedEvent;

        /// <summary>
        /// Reads the application settings for this control's Repository and registers the handler
        /// named RelationshipDetailsControl_Init on the Load event, not on Init.
        /// </summary>
        public RelationshipDetailsControl()
            : base()
        {
            m_pCalendarControls = new Dictionary<string, DhtmlCalendar>();
            _applicationConfigSettings = RepositoryConfigBase<ApplicationConfig>
                .Settings[Repository];
            this.Load += new EventHandler(RelationshipDetailsControl_Init);
        }

        /// <summary>
        /// Setting Relationship also sets RelType from the relationship, so both are known
        /// afterwards.
        /// </summary>
        public RelationshipDetailsControl(IRelationship pRelationship)
            : this()
        {
            Relationship = pRelationship;
        }

        public RelationshipDetailsControl(IRelType pRelType)
            : this()
        {
            RelType = pRelType;
        }

        /// <summary>
        /// Rows are added in a fixed order: titles, type, description, attributes, change info,
        /// then the button row last. Column spans and border filling run afterwards because they
        /// need the final row and cell counts.
        /// </summary>
        protected override void CreateChildControls()
        {
            // With neither a relationship nor a type there is nothing to describe, so only a
            // message is shown and no table is built.
            if (Relationship == null && RelType == null)
            {
                this.Controls.Add(new LiteralControl("Relationship or RelType has be set"));
                return;
            }

            // Property setters reset ChildControlsCreated, so this method can run more than once
            // per request; clearing avoids stacking a second table.
            this.Controls.Clear();
            _controls = new Hashtable();

            DisplayRepresentation();

            if (ShowAttributes)
            {
                DisplayAttributeControls();
            }

            if (ShowChangeInfo)
            {
                DisplayChangeInfo();
            }

            if (!ReadOnly && DisplayButton)
            {
                DisplaySubmitButton();
            }

            // set the colspan to the maximum number of cells that a row has
            int rows2Border = 0;
            // rows2Border counts the title rows at the top so FillUpRows skips them. Example: a
            // Title and a Relationship give 2 title rows; with 9 rows and not read-only, filling
            // starts at row 2 and covers 9 - 1 - 2 = 6 rows, the last row being left out as the
            // button row.
            if (_titleCell != null)
            {
                rows2Border++;
                _titleCell.ColumnSpan = _attrTable.GetMaximumCellsPerRow();
            }
            if (_alternativeTitleCell != null)
            {
                rows2Border++;
                _alternativeTitleCell.ColumnSpan = _attrTable.GetMaximumCellsPerRow();
            }

            // Fill up all rows except the title rows and the button row with edit surface
            _attrTable.FillUpRows("ice_details_edit", rows2Border, (ReadOnly ?
                _attrTable.Rows.Count : _attrTable.Rows.Count - 1) - rows2Border, out _);

            // Add "_lastcolumn" if last cell of a row should have a different edge then a normal border
            _attrTable.AddCssSuffixForLastCells("_lastcolumn", 0,
                ReadOnly ? _attrTable.Rows.Count : _attrTable.Rows.Count - 1);

            // Raised after all rows exist, so subscribers can work on Table, for example through
            // InsertNewRelRowsAt or CreateOrGetRelPickerCell.
            if (RenderingFinishedEvent != null)
            {
                RenderingFinishedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Builds the table and its leading rows. _alternativeTitleUsed records whether any title
        /// row was added, which decides whether the type row is forced and which row loses its top
        /// border.
        /// </summary>
        private void DisplayRepresentation()
        {
            _attrTable = new IceNetTable("ice_details", 0, 0);
            if (Width != null)
                _attrTable.Width = Width;
            this.Controls.Add(_attrTable);

            // A Title row also counts as a title, so the type row then appears only when
            // DisplayType is set and the control is editable.
            if (!string.IsNullOrEmpty(Title))
            {
                TableRow tableRow = new TableRow();
                _attrTable.Rows.Add(tableRow);

                _titleCell = new TableCell();
                _titleCell.CssClass = "ice_details";
                _titleCell.Controls.Add(new IceNetSpan(Title, "ice_text_title"));
                _titleCell.Style["border-top"] = "0px";
                tableRow.Cells.Add(_titleCell);
                _alternativeTitleUsed = true;
            }

            // For an existing relationship a second heading shows AlternativeTitleType when set,
            // otherwise the display name of the relationship's type.
            if (Relationship != null)
            {
                TableRow row = new TableRow();
                _attrTable.Rows.Add(row);

                _alternativeTitleCell = new TableCell();
                _alternativeTitleCell.CssClass = "ice_details";
                _alternativeTitleCell.Controls.Add(new IceNetSpan((AlternativeTitleType != null) ?
                    AlternativeTitleType : ModelUtils.GetDisplayName(RelType), "ice_text_title"));
                _alternativeTitleCell.Style["border-top"] = "0px";
                row.Cells.Add(_alternativeTitleCell);
                _alternativeTitleUsed = true;
            }

            // The type row is shown when DisplayType is set on an editable control, or when no
            // title row exists. typesDisplayed then tells the description row whether it is the
            // first row.
            bool typesDisplayed = false;

            //relationship type
            if ((DisplayType && !ReadOnly) || !_alternativeTitleUsed)
            {
                typesDisplayed = true;
                TableRow row = new TableRow();
                _attrTable.Rows.Add(row);
                TableCell labelCell = new TableCell();
                labelCell.CssClass = "ice_details";
                labelCell.Text = Html(WebTexts.Type);
                row.Cells.Add(labelCell);

                TableCell valueCell = new TableCell();
                row.Cells.Add(valueCell);

                // Only a new relationship on an editable control gets a selectable list; an
                // existing one cannot change type, so it gets a bold label, filled in the Load
                // handler.
                if (!ReadOnly && Relationship == null)
                {
                    valueCell.CssClass = "ice_details_edit";
                    _relTypesList = new ListBox();
                    _relTypesList.CssClass = "ice_input";
                    _relTypesList.Rows = 1;
                    _relTypesList.ID = "typeslist";
                    valueCell.Controls.Add(_relTypesList);
                }
                else
                {
                    valueCell.CssClass = "ice_details";
                    _relTypeLabel = new Label();
                    _relTypeLabel.ID = "typeslabel";
                    _relTypeLabel.Style["font-weight"] = "bold";
                    valueCell.Controls.Add(_relTypeLabel);
                }

                // When no title row sits above, this is the table's first row and its top border
                // is removed.
                if (!_alternativeTitleUsed)
                {
                    labelCell.Style["border-top"] = "none";
                    valueCell.Style["border-top"] = "none";
                }
            }

            // ShowDescription reads _enableDescription, which starts as true.
            if (ShowDescription)
            {
                TableRow row = new TableRow();
                _attrTable.Rows.Add(row);

                TableCell labelCell = new TableCell();
                labelCell.CssClass = "ice_details";
                labelCell.Text = Html(RaltaDor.IceNet.Sdk.IceNetTexts.Description);
                row.Cells.Add(labelCell);

                TableCell valueCell = new TableCell();
                row.Cells.Add(valueCell);
                if (!ReadOnly)
                {
                    valueCell.CssClass = "ice_details_edit";
                    _descrTextBox = new TextBox();
                    _descrTextBox.CssClass = "ice_input";
                    _descrTextBox.ID = "descrtextbox";
                    _descrTextBox.TextMode = TextBoxMode.MultiLine;
                    _descrTextBox.Style["width"] = "20em";
                    _descrTextBox.Style["height"] = "100px";
                    valueCell.Controls.Add(_descrTextBox);
                    // The pattern accepts zero up to MaxDescriptionLength characters of any kind;
                    // [\S\s] also matches line breaks, which a plain dot would not. Example: with
                    // a limit of 10, an 11-character text fails. As with every non-required
                    // validator, empty input is not checked.
                    RegularExpressionValidator valid = new RegularExpressionValidator();
                    valid.ID = "maxLengthValidator";
                    valid.ControlToValidate = _descrTextBox.ID;
                    valid.SetFocusOnError = true;
                    valid.ValidationExpression = "^([\\S\\s]{0," + ModelUtils.MaxDescriptionLength
                        .ToString() + "})$";
                    valid.ErrorMessage = WebTexts.MaximumNumberOfCharacters(
                        ModelUtils.MaxDescriptionLength);
                    valueCell.Controls.Add(new LiteralControl("<br/>"));
                    valueCell.Controls.Add(valid);
                }
                else
                {
                    valueCell.CssClass = "ice_details";
                    _descrLabel = new Label();
                    _descrLabel.ID = "descrlabel";
                    valueCell.Controls.Add(_descrLabel);
                }

                // The description row is the first row only when neither a title row nor the type
                // row was added.
                if (!typesDisplayed && !_alternativeTitleUsed)
                {
                    labelCell.Style["border-top"] = "none";
                    valueCell.Style["border-top"] = "none";
                }
            }
        }

        /// <summary>
        /// EnsureChildControls guarantees the table and the _controls map exist before values are
        /// written into them.
        /// </summary>
        private void RelationshipDetailsControl_Init(object sender, EventArgs e)
        {
            EnsureChildControls();

            // Each stored key is a value control ID; FindControl resolves it within this naming
            // container and the found control's ID becomes the calendar target.
            foreach (string control in m_pCalendarControls.Keys)
            {
                Control target = this.FindControl(control);
                m_pCalendarControls[control].TargetControlId = target.ID;
            }

            // Attribute values are written into the controls only on the first request, so the
            // user's edits survive a postback.
            if (ShowAttributes && Relationship != null && !this.Page.IsPostBack)
            {
                FillAttributeControls();
            }

            // Description and type values are set only on the first request; on postback the
            // controls keep what the user entered.
            if (!this.Page.IsPostBack)
            {
                if (Relationship != null && ShowDescription)
                {
                    if (!ReadOnly)
                    {
                        _descrTextBox.Text = Relationship.Description;
                    }
                    else
                    {
                        // The text is HTML-encoded first and only then are newlines turned into
                        // <br />, so the inserted tags are not encoded away.
                        _descrLabel.Text = Html(Relationship.Description).Replace("\n", "<br />");
                    }
                }

                if (DisplayType)
                {
                    if (!ReadOnly && Relationship == null)
                    {
                        // Array.Sort works in place, so the array held by PossibleRelTypes is
                        // itself reordered.
                        IRelType[] types = PossibleRelTypes;
                        if (SortTypes)
                            Array.Sort(types, new TypeSorter());
                        foreach (IRelType type in types)
                            _relTypesList.Items.Add(new ListItem(
                                ModelUtils.GetDisplayName(type), type.Name));
                        // Items use the type Name as value, matching PreselectType.Name and the
                        // lookup in SelectedRelType.
                        if (PreselectType != null)
                            _relTypesList.SelectedValue = PreselectType.Name;
                    }
                    else
                    {
                        _relTypeLabel.Text = Html(ModelUtils.GetDisplayName(RelType));
                    }
                }
            }

            // Runs on every request: an empty type list leaves nothing to submit, so the button is
            // disabled; otherwise it is enabled.
            if (DisplayType && _submitButton != null)
            {
                if (_relTypesList != null && _relTypesList.Items.Count == 0)
                {
                    _submitButton.Enabled = false;
                }
                else
                {
                    _submitButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Built on first use with the current AcceptCommaAsFloatingPoint; all Render and Parse
        /// wrappers below go through it.
        /// </summary>
        protected virtual IGuiAttrValueParsingHelper AttrValueParsingHelper
        {
            get
            {
                if (_attrValueParsingHelper == null)
                {
                    _attrValueParsingHelper = new GuiAttrValueParsingHelper(
                       AcceptCommaAsFloatingPoint);
                }
                return _attrValueParsingHelper;
            }
        }

        public string Title { get { return _title; } set { _title = value; } }

        #region properties

        /// <summary>
        /// Like the other layout switches, a changed value sets ChildControlsCreated to false, so
        /// the next EnsureChildControls rebuilds the table with the new setting.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowAttributes
        {
            get { return _showAttributes; }
            set
            {
                if (_showAttributes != value) ChildControlsCreated = false;
                _showAttributes = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool DisplayButton
        {
            get { return _displayButton; }
            set
            {
                if (_displayButton != value) ChildControlsCreated = false;
                _displayButton = value;
            }
        }

        /// <summary>
        /// Read only when DisplaySubmitButton creates the button and does not trigger a rebuild, so
        /// it must be set before child controls are built.
        /// </summary>
        public string ButtonCaption { get { return  _buttonCaption; } set { _buttonCaption = value; } }

        /// <summary>
        /// Copied to the button when it is created, like ButtonCaption.
        /// </summary>
        public bool ClickOnce { get { return _clickOnce; } set { _clickOnce = value; } }

        [System.ComponentModel.DefaultValue(false)]
        public bool ShowDescription
        {
            get { return _enableDescription; }
            set
            {
                if (_enableDescription != value) ChildControlsCreated = false;
                _enableDescription = value;
            }
        }

        /// <summary>
        /// Reads and writes the description text box directly, so it needs child controls built
        /// with ShowDescription on and ReadOnly off.
        /// </summary>
        public string Description { get { return _descrTextBox.Text; } set { _descrTextBox.Text = value; } }
        public IRelationship Relationship
        {
            get { return _relationship;  }
            // Reads value.RelType, so a relationship must be given; RelType is overwritten with
            // the relationship's type.
            set { _relationship = value; _relType = value.RelType; }
        }
        public IRelType RelType { get { return _relType;  } set { _relType = value; } }
        public bool DisplayType { get { return _displayType;  } set { _displayType = value; } }
        public IRelType[] PossibleRelTypes { get { return _possibleTypes;  } set { _possibleTypes = value; } }
        public bool SortTypes { get { return _sortTypes;  } set { _sortTypes = value; } }

        /// <summary>
        /// IsCustomizableAttribute matches entries by AttrDefName only, whatever type declares the
        /// attribute.
        /// </summary>
        [
        System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public System.Collections.Generic.List<AttrDefSpec> CustomizableAttributes
        {
            get
            {
                if (_customizableAttributes == null)
                {
                    _customizableAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _customizableAttributes.CollectionChanged += new EventHandler(ResetAttributes_Event);
                }
                return _customizableAttributes;
            }
        }

        public IRelType PreselectType { get { return _preselectType;  } set { _preselectType = value; } }

        /// <summary>
        /// Resolves the selected list value, a type Name, through the repository; null when no type
        /// list exists, which is the case for read-only controls or existing relationships.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IRelType SelectedRelType
        {
            get
            {
                if(_relTypesList != null)
                 return Repository.GetRelTypeByName(_relTypesList.SelectedValue);
                return null;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly;  }
            set
            {
                if (_readOnly != value) ChildControlsCreated = false;
                _readOnly = value;
            }
        }
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowChangeInfo
        {
            get { return _showChangeInfo;  }
            set
            {
                if (_showChangeInfo != value) ChildControlsCreated = false;
                _showChangeInfo = value;
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool DisplayUnit
        {
            get
            {
                return _displayUnit;
            }
            set
            {
                if (_displayUnit != value) ChildControlsCreated = false;
                _displayUnit = value;
            }
        }

        /// <summary>
        /// Checked with Contains on a new AttrDefSpec, so matching relies on AttrDefSpec equality.
        /// Only text box attributes get the required star and validator.
        /// </summary>
        [
        System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public System.Collections.Generic.List<AttrDefSpec> RequiredAttributes
        {
            get
            {
                if (_requiredAttributes == null)
                {
                    _requiredAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _requiredAttributes.CollectionChanged += new EventHandler(ResetAttributes_Event);
                }
                return _requiredAttributes;
            }
        }

        /// <summary>
        /// Shared handler for the three attribute collections: any change forces the table to be
        /// rebuilt.
        /// </summary>
        void ResetAttributes_Event(object sender, EventArgs e)
        {
            ChildControlsCreated = false;
        }

        [
        System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public System.Collections.Generic.List<AttrDefSpec> ExcludedAttributes
        {
            get
            {
                if (_excludedAttributes == null)
                {
                    _excludedAttributes = new GenericCollectionBase<AttrDefSpec>();
                    _excludedAttributes.CollectionChanged += new EventHandler(ResetAttributes_Event);
                }
                return _excludedAttributes;
            }
        }

        /// <summary>
        /// True when any attribute definition of RelType has a DateTime value. Every attribute row
        /// then gets an extra edit cell so the columns line up, and DateTime rows put a calendar in
        /// it.
        /// </summary>
        private bool EditColumnNeeded
        {
            get
            {
                if (!_hasEditColumnChecked)
                {
                    foreach (IRelAttrDef attrDef in RelType.GetAttrDefs())
                        if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            _hasEditColumn = true;
                            break;
                        }
                    _hasEditColumnChecked = true;
                }
                return _hasEditColumn;
            }
        }

        public bool EnableEmptyEnumerations
        {
            get { return _enableEmptyEnumerations;  }
            set { _enableEmptyEnumerations = value; }
        }

        public string AlternativeTitleType
        {
            get { return _alternativeTitleType; }
            set { _alternativeTitleType = value; }
        }

        /// <summary>
        /// Dropping the cached helper when the value changes makes the next AttrValueParsingHelper
        /// access build one that uses the new setting.
        /// </summary>
        public bool AcceptCommaAsFloatingPoint
        {
            set
            {
                if (_acceptCommaAsFloatingPoint != value)
                    _attrValueParsingHelper = null;
                _acceptCommaAsFloatingPoint = value;
            }
            get
            {
                return _acceptCommaAsFloatingPoint;
            }
        }

        #endregion

        /// <summary>
        /// Lays out one attribute row: label cell, value cell, then an optional edit cell and an
        /// optional unit cell. The row's title attribute carries the attribute description as a
        /// tooltip, and the row is recorded in the row maps.
        /// </summary>
        private void DisplayAttributeRow(WebControl control, IRelAttrDef attrDef)
        {
            IAttrType attrType = attrDef.AttrType;

            TableRow row = new TableRow();
            row.Attributes["title"] = Html(ModelUtils.GetDescription(attrDef));
            _attrTable.Rows.Add(row);
            _mapRowAttrDefSpec.Add(row, new AttrDefSpec(attrDef));
            _mapRowControl.Add(row, control);
            TableCell cell = new TableCell();
            cell.CssClass = "ice_details";
            cell.Text = Html(ModelUtils.GetDisplayName(attrDef));
            row.Cells.Add(cell);
            TableCell valueCell = new TableCell();
            row.Cells.Add(valueCell);
            // Labels appear in read-only mode and keep display styling; input controls get input
            // styling and an edit-styled cell.
            if (!(control is Label))
            {
                control.CssClass = "ice_input";
                control.Style["width"] = "20em";
                valueCell.CssClass = "ice_details_edit";
            }
            else
            {
                valueCell.CssClass = "ice_details";
            }
            valueCell.Controls.Add(control);
            // Only text boxes get a server-side CustomValidator, since lists offer only valid
            // choices. Client script is off, so the check runs on postback only.
            if (control is TextBox)
            {
                CustomValidator valid = new CustomValidator();
                valid.ControlToValidate = control.ID;
                valid.ErrorMessage = "<br /><span class=\"ice_text_error\">"
                    + WebTexts.InvalidAttributeValue + "</span>";
                valid.ID = "attrvalidator_" + IceNetWebControl.Url(attrDef.Id);
                valid.EnableClientScript = false;
                valid.Display = ValidatorDisplay.Dynamic;
                AttributesValidateHelper helper = new AttributesValidateHelper(
                    attrDef.AttrType, "",
                    (TextBox)_controls[attrDef.Id], attrDef.StorageType);
                valid.ServerValidate += helper.Validate;
                if (RequiredAttributes.Contains(new AttrDefSpec(attrDef)))
                {
                    // A TableCell that has child controls renders them instead of its Text, so the
                    // label text is added again as a literal, followed by the red star.
                    cell.Controls.Add(new LiteralControl(cell.Text
                        + "<span class=\"ice_text_error\">*</span>"));
                    cell.Controls.Add(CreateRequiredFieldValidator(control.ID));
                }
                valueCell.Controls.Add(valid);
            }
            List<TableCell> editableTableCells = new List<TableCell>();
            // The cell goes into the picker map for every attribute row, DateTime or not, so
            // CreateOrGetRelPickerCell finds it without adding a column.
            if (EditColumnNeeded && !ReadOnly)
            {
                if (attrType.ValueType == AttrValueType.DateTime)
                {
                    TableCell tableCell = new IceNetTableCell("ice_details_edit");
                    row.Cells.Add(tableCell);
                    DhtmlCalendar calendar = new DhtmlCalendar();
                    tableCell.Controls.Add(calendar);
                    // The calendar's target is only an ID here; the Load handler resolves it after
                    // the control tree exists.
                    m_pCalendarControls[control.ID] = calendar;
                    _mapRowRelationshipPickerTableCell.Add(row, tableCell);
                    editableTableCells.Add(tableCell);
                }
                else
                {
                    TableCell tableCell = new IceNetTableCell("ice_details_edit");
                    row.Cells.Add(tableCell);
                    _mapRowRelationshipPickerTableCell.Add(row, tableCell);
                    editableTableCells.Add(tableCell);
                }
            }
            // A unit cell is added only when the helper returns non-empty unit text, so rows can
            // differ in cell count; FillUpRows later pads the shorter ones.
            if (DisplayUnit)
            {
                string unit = RenderUnitModel2UI(attrDef);
                if (!string.IsNullOrEmpty(unit))
                {
                    TableCell unitCell = new IceNetTableCell("ice_details_edit");
                    row.Cells.Add(unitCell);
                    unitCell.Text = Html(unit);
                    editableTableCells.Add(unitCell);
                }
            }
            // The edit and unit cells are passed as an array so a handler can restyle or fill
            // them.
            if(CustomizableRowAdded != null && IsCustomizableAttribute(attrDef))
            {
                CustomizableRowAdded(this, new CustomizableRelAttributeRowEventArgs(attrDef,
                    cell, valueCell, editableTableCells.ToArray()));
            }
        }

        /// <summary>
        /// Linear search by attribute name; false when CustomizableAttributes is empty.
        /// </summary>
        public bool IsCustomizableAttribute(IRelAttrDef pAttrDef)
        {
            foreach(var customizableAttribute in CustomizableAttributes)
            {
                if (customizableAttribute.AttrDefName == pAttrDef.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Enum types supply their own values, and other types take the reference value list of the
        /// same name from the application settings. A "?" item with an empty value comes first when
        /// the list is empty or EnableEmptyEnumerations is on. Example: values A and B with
        /// EnableEmptyEnumerations off give two items and no blank.
        /// </summary>
        protected DropDownList GetEnumList(IAttrType pAttrType)
        {
            DropDownList enumList = new DropDownList();
            string[] values;
            if (pAttrType.ValueType == AttrValueType.Enum)
            {
                values = pAttrType.GetEnumValues();
            }
            else
            {
                values = _applicationConfigSettings.ReferenceValueLists[pAttrType.Name]
                    .Values.ToArray();
            }
            if (values.Length == 0 || EnableEmptyEnumerations)
                enumList.Items.Add(new ListItem("?", ""));
            foreach (string value in values)
                enumList.Items.Add(new ListItem(ModelUtils.GetEnumDisplayValue(
                    pAttrType, value), value));
            return enumList;
        }

        /// <summary>
        /// An attribute is shown unless an equal AttrDefSpec is in ExcludedAttributes.
        /// </summary>
        private bool IncludeAttrInAttrTable(IRelAttrDef pAttrDef)
        {
            bool result = true;
            if (ExcludedAttributes != null
                && ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef)))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Chooses the control per attribute. Enum types and string types with a reference list get
        /// a drop-down, Bool gets a drop-down of "?", "true" and "false", other types get a text
        /// box, and read-only mode gets a label. IDs are "attr_" plus the attribute Id.
        /// </summary>
        private void DisplayAttributeControls()
        {
            foreach (IRelAttrDef attrDef in RelType.GetAttrDefs())
            {
                if (IncludeAttrInAttrTable(attrDef) == false)
                    continue;
                string id = attrDef.Id;
                if (!ReadOnly)
                {
                    if (attrDef.AttrType.ValueType == AttrValueType.Enum ||
                        IsReferenceValueListAttrType(attrDef.AttrType))
                    {
                        DropDownList enumList = GetEnumList(attrDef.AttrType);
                        enumList.ID = "attr_" + attrDef.Id;
                        DisplayAttributeRow(enumList, attrDef);
                        _controls.Add(id, enumList);
                    }
                    else if (attrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        DropDownList list = new DropDownList();
                        list.ID = "attr_" + attrDef.Id;
                        list.Items.Add(new ListItem("?", "?"));
                        list.Items.Add(new ListItem(
                            RaltaDor.IceNet.Sdk.IceNetTexts.Yes, "true"));
                        list.Items.Add(new ListItem(RaltaDor.IceNet.Sdk.IceNetTexts.No, "false"));
                        DisplayAttributeRow(list, attrDef);
                        _controls.Add(id, list);
                    }
                    else
                    {
                        TextBox textBox = new TextBox();
                        textBox.ID = "attr_" + attrDef.Id;
                        // The text box must be in _controls before DisplayAttributeRow runs,
                        // because the validator helper there fetches it from _controls by the same
                        // Id.
                        _controls.Add(id, textBox);
                        DisplayAttributeRow(textBox, attrDef);
                    }
                }
                else
                {
                    Label label = new Label();
                    label.ID = "attr_" + attrDef.Id;
                    _controls.Add(id, label);
                    DisplayAttributeRow(label, attrDef);
                }
            }
        }

        /// <summary>
        /// Writes the relationship's current values into the controls built by
        /// DisplayAttributeControls, using the same type tests so each cast matches. Excluded
        /// attributes have no control and are skipped.
        /// </summary>
        private void FillAttributeControls()
        {
            RelAttrValue[] attrValues = Relationship.GetAttrValues();
            for (int i = 0; i < attrValues.Length; i++)
            {
                if (IncludeAttrInAttrTable(attrValues[i].AttrDef) == false)
                    continue;
                string id = attrValues[i].AttrDef.Id;
                if (!ReadOnly)
                {
                    if (attrValues[i].AttrDef.AttrType.ValueType == AttrValueType.Enum
                            || IsReferenceValueListAttrType(attrValues[i].AttrDef.AttrType))
                    {
                        DropDownList list = (DropDownList)_controls[id];
                        // An empty value, or one not in the list, leaves the first item selected,
                        // which is "?" when a blank item was added.
                        if (((string)attrValues[i].Value != "" && IsInList(list,
                            (string)attrValues[i].Value)))
                        {
                            list.SelectedValue = (string)attrValues[i].Value;
                        }
                    }
                    else if (attrValues[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        DropDownList list = (DropDownList)_controls[id];
                        // An unassigned Bool selects "?", which GetChangedAttributes reads back as
                        // unassigned.
                        if (attrValues[i].IsValueAssigned)
                            list.SelectedValue = ((bool)attrValues[i].Value) ? "true" : "false";
                        else
                            list.SelectedValue = "?";
                    }
                    else
                    {
                        ((TextBox)_controls[id]).Text = RenderValueModel2UI(attrValues[i]);

                    }
                }
                else
                {
                    Label label = (Label)_controls[id];
                    Control parent = label.Parent;
                    // Long values without spaces would widen the table, so the enclosing cell is
                    // allowed to break inside words.
                    if (parent != null && parent is TableCell)
                    {
                        ((TableCell)parent).Style.Add("word-break", "break-all");
                    }
                    label.Text = Html(RenderValueModel2UI(attrValues[i]));
                }
            }
        }

        /// <summary>
        /// Compares item values, not display texts, since enum items show a display value but store
        /// the raw value.
        /// </summary>
        private bool IsInList(DropDownList pList, string pValue)
        {
            foreach (object item in pList.Items)
                if (((ListItem)item).Value == pValue) return true;
            return false;
        }

        /// <summary>
        /// Adds one row with the local change time and the changing user, so it reads Relationship
        /// and needs one to be set.
        /// </summary>
        private void DisplayChangeInfo()
        {
            TableCell cell = new TableCell();
            cell.CssClass = "ice_details";
            cell.Text = Html(RaltaDor.IceNet.Sdk.IceNetTexts.Changed);
            TableCell cell2 = new TableCell();
            cell2.CssClass = "ice_details";
            cell2.Text = Html(DateTimeUtils.RenderLocal(Relationship.ChangedOn) + " ["
                + Relationship.ChangedBy + "]");
            TableRow row = new TableRow();
            row.Cells.AddRange(new TableCell[] { cell, cell2 });
            _attrTable.Rows.Add(row);
        }

        /// <summary>
        /// Compares each attribute that has a control with the control's current value and returns
        /// only those that differ. An empty drop-down selection and a "?" Bool selection become
        /// unassigned values.
        /// </summary>
        public RelAttrValue[] GetChangedAttributes(IRelationship pRelationship)
        {
            ArrayList changedAttrs = new ArrayList();
            RelAttrValue[] relAttr = pRelationship.GetAttrValues();
            for (int i = 0; i < relAttr.Length; i++)
            {
                string id = relAttr[i].AttrDef.Id;
                if (_controls.Contains(id))
                {
                    if (relAttr[i].AttrDef.AttrType.ValueType == AttrValueType.Enum
                        || IsReferenceValueListAttrType(relAttr[i].AttrDef.AttrType))
                    {
                        DropDownList list = (DropDownList)_controls[id];
                        if ((string)relAttr[i].Value != list.SelectedValue)
                        {
                            changedAttrs.Add(new RelAttrValue(relAttr[i].AttrDef,
                                list.SelectedValue, list.SelectedValue != ""));
                        }
                    }
                    else if (relAttr[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        DropDownList list = (DropDownList)_controls[id];
                        // Changed when assignment differs or the boolean differs. Example: stored
                        // true and "false" selected gives true != false, so it is changed; stored
                        // assigned and "?" selected gives assigned true versus false, so it is
                        // changed and becomes unassigned.
                        if (relAttr[i].IsValueAssigned != (list.SelectedValue != "?") || ((bool)relAttr[i].Value != string.Equals(list.SelectedValue, "true", StringComparison.OrdinalIgnoreCase)))
                        {
                            changedAttrs.Add(new RelAttrValue(relAttr[i].AttrDef,
                                string.Equals(list.SelectedValue, "true", StringComparison.OrdinalIgnoreCase), list.SelectedValue != "?"));
                        }
                    }
                    else
                    {
                        TextBox textBox = (TextBox)_controls[id];
                        bool valueChanged = false;
                        // The helper decides whether the text differs from the old value and
                        // returns null for input that means no value.
                        object newValue = ParseValueUI2Model(relAttr[i], textBox.Text,
                            out valueChanged);
                        if (valueChanged)
                        {
                            // an empty user string equals no assigned value
                            RelAttrValue changedRelAttr = new RelAttrValue(
                                relAttr[i].AttrDef, (newValue != null) ? newValue : "",
                                newValue != null);
                            changedRelAttr.IsValueAssigned = (newValue != null);
                            changedAttrs.Add(changedRelAttr);
                        }
                    }
                }
            }
            // The untyped ArrayList is copied into a typed array; with no changes the result is
            // empty, not null.
            RelAttrValue[] result = new RelAttrValue[changedAttrs.Count];
            changedAttrs.CopyTo(result);
            return result;
        }

        /// <summary>
        /// The column span is the widest row so far; since this row is added last, it covers every
        /// attribute, edit and unit column.
        /// </summary>
        private void DisplaySubmitButton()
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            _submitButton = new IceNetButton();
            _submitButton.Text = _buttonCaption;
            _submitButton.CssClass = "ice_input";
            _submitButton.Click += new EventHandler(SubmitButton_Click);
            _submitButton.ClickOnce = ClickOnce;
            cell.ColumnSpan = _attrTable.GetMaximumCellsPerRow();
            cell.CssClass = "ice_details";
            cell.Controls.Add(_submitButton);
            row.Controls.Add(cell);
            _attrTable.Rows.Add(row);
        }

        [Obsolete("Use the Save method instead.")]
        public void PostData(IRelationship pRelationship)
        {
            Save(pRelationship);
        }
        /// <summary>
        /// Writes the description text and then the changed attribute values. With ShowAttributes
        /// off an empty array is passed; the description box must exist, as for Description.
        /// </summary>
        public void Save(IRelationship pRelationship)
        {
            RelAttrValue[] attributes;

            if (ShowAttributes)
            {
                attributes = GetChangedAttributes(pRelationship);
            }
            else
            {
                attributes = new RelAttrValue[] { };
            }

            pRelationship.Description = _descrTextBox.Text;
            pRelationship.SetAttrValues(attributes);
        }

        /// <summary>
        /// No handler, no effect; the event carries no data, so handlers read values through this
        /// control.
        /// </summary>
        private void SubmitButton_Click(object sender, EventArgs e)
        {
            if (SubmitButtonClicked != null) SubmitButtonClicked(this, new ItemEventArgs());
        }

        /// <summary>
        /// Server-only validator that shows just a red star next to the field.
        /// </summary>
        protected RequiredFieldValidator CreateRequiredFieldValidator(
            string controlToValidate)
        {
            return new RequiredFieldValidator
            {
                ErrorMessage = "<span class=\"ice_text_error\">*</span>",
                Display = ValidatorDisplay.Dynamic,
                ControlToValidate = controlToValidate,
                EnableClientScript = false
            };
        }

        /// <summary>
        /// These protected wrappers pass through to the cached parsing helper, so a subclass can
        /// call them or replace the helper through the virtual AttrValueParsingHelper.
        /// </summary>
        protected string RenderUnitModel2UI(IRelAttrDef pAttrDef)
        {
            return AttrValueParsingHelper.RenderUnitModel2UI(pAttrDef);
        }

        protected string RenderRangeModel2UI(IRelAttrDef pAttrDef)
        {
            return AttrValueParsingHelper.RenderRangeModel2UI(pAttrDef);
        }

        protected string RenderValueModel2UI(RelAttrValue sAttrValue)
        {
            return AttrValueParsingHelper.RenderValueModel2UI(sAttrValue);
        }

        /// <summary>
        /// isChanged reports whether newValueString differs from sOldValue; GetChangedAttributes
        /// relies on it to skip unchanged text boxes.
        /// </summary>
        protected object ParseValueUI2Model(RelAttrValue sOldValue, string newValueString,
            out bool isChanged)
        {
            return AttrValueParsingHelper.ParseValueUI2Model(sOldValue, newValueString,
                out isChanged);
        }

        /// <summary>
        /// A string attribute whose type name has a reference value list in the settings is shown
        /// as a drop-down instead of a text box.
        /// </summary>
        private bool IsReferenceValueListAttrType(IAttrType sAttrType)
        {
            return sAttrType.ValueType == AttrValueType.String
                && _applicationConfigSettings.ReferenceValueLists
                .ContainsKey(sAttrType.Name);
        }

        /// <summary>
        /// Virtual so subclasses can change whether an edit column already exists, which
        /// CreateOrGetRelPickerCell checks.
        /// </summary>
        protected virtual bool HasEditColumn
        {
            get { return EditColumnNeeded; }
        }

        /// <summary>
        /// Custom accessors combine handlers into the private delegate that CreateChildControls
        /// invokes.
        /// </summary>
        public event EventHandler RenderingFinished
        {
            add { RenderingFinishedEvent = (EventHandler)Delegate
                    .Combine(RenderingFinishedEvent, value); }
            remove { RenderingFinishedEvent = (EventHandler)Delegate
                    .Remove(RenderingFinishedEvent, value); }
        }

        #region IRelationshipAttributesControl Members
        
        /// <summary>
        /// Null until child controls are built, or when neither Relationship nor RelType was set.
        /// </summary>
        public IceNetTable Table
        {
            get 
            {
                return _attrTable;
            }
        }

        /// <summary>
        /// Looks the definition up again in the repository by declaring type name and attribute
        /// name, rather than keeping the one used to build the row.
        /// </summary>
        public IRelAttrDef GetRelAttribute(TableRow pRow)
        {
            if (_mapRowAttrDefSpec.ContainsKey(pRow))
            {
                return Repository
                    .GetRelTypeByName(_mapRowAttrDefSpec[pRow].DeclTypeName)
                    .GetAttrDefByName(_mapRowAttrDefSpec[pRow].AttrDefName);
            }
            return null;
        }

        /// <summary>
        /// Returns the value control for an attribute row, or null for any other row such as a
        /// title or button row.
        /// </summary>
        public Control GetRelValueControl(TableRow pRow)
        {
            if(_mapRowControl.ContainsKey(pRow))
            {
                return _mapRowControl[pRow];
            }
            return null;
        }

        /// <summary>
        /// Index just before the button row when one exists. Example: 6 rows with a button give 5,
        /// so new rows land above the button.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int InsertNewRelRowsAt {
            get {
                int InsertPosition = _attrTable.Rows.Count;
                if(!ReadOnly && DisplayButton)
                {
                    InsertPosition--;
                }
                return InsertPosition;
            }
        }

        /// <summary>
        /// Throws when read-only. Without an edit column, the first request appends one edit cell
        /// to every attribute row so the columns stay aligned, and later requests find the cells in
        /// the map. A row that is not an attribute row is not in the map, so the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public TableCell CreateOrGetRelPickerCell(TableRow pRow)
        {
            if (ReadOnly)
            {
                throw new ApplicationException("");
            }
            if (!HasEditColumn && !_mapRowRelationshipPickerTableCell.ContainsKey(pRow))
            {
                foreach (TableRow row in _mapRowAttrDefSpec.Keys)
                {
                    TableCell tableCell = new IceNetTableCell("ice_details_edit");
                    int index = -1;
                    if (DisplayUnit)
                    {
                        index = row.Cells.Count;
                    }
                    else
                    {
                        index = row.Cells.Count; //make insert after all columns
                    }
                    row.Cells.AddAt(index, tableCell);
                    _mapRowRelationshipPickerTableCell[row] = tableCell;
                }
            }
            return _mapRowRelationshipPickerTableCell[pRow];
        }

        /// <summary>
        /// Prefers the relationship's own type when a relationship is set, else the type given
        /// directly.
        /// </summary>
        public string RelTypeName
        {
            get
            {
                if (_relationship == null)
                    return _relType.Name;
                else
                    return _relationship.RelType.Name;
            }
        }

        #endregion //IRelationshipAttributesControl Members

        /// <summary>
        /// Orders types by DisplayName with string.CompareTo, which compares by culture. Null
        /// entries sort after all others, so for null and A, A comes first.
        /// </summary>
        private class TypeSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                IRelType first = (IRelType)x;
                IRelType second = (IRelType)y;
                if (first == null)
                    return 1;
                if (second == null)
                    return -1;
                return first.DisplayName.CompareTo(second.DisplayName);
            }
        }
    }
}
