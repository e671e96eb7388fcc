/*
 * Renders a repository object, or a new object of a type the user picks, as a table of label and
 * value rows, shown read-only as labels or editable as text boxes and drop-down lists.
 * CreateChildControls drives the build. BuildMainTable adds the title, id, type, name and
 * description rows, then come the attribute rows, then the created, changed, lock and button rows,
 * and UpdateRows and postProcessPage fix cell spans and load values into the new controls.
 * m_attrCtrlList maps each attribute definition Id to its control, so GetAttributeValue,
 * GetChangedAttributes and Save can read input back later in the request. Object or ObjType must
 * be set before the controls are built, and most display setters reset ChildControlsCreated so the
 * table is rebuilt on next access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Application;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Inner markup is parsed into properties such as RequiredAttributes, ExcludedAttributes and
	/// TitleControls rather than into child controls, so the table is always built in code.
	/// </summary>
	[ParseChildren(true)]
	[PersistChildren(false)]
	[DefaultProperty("ReadOnly"), DefaultEvent("SubmitButtonClicked")]
	public class ObjectDetailsControl : IceNetCompositeControl, INamingContainer, IObjectAttributesControl
	{
		/// <summary>
		/// Filled on first read of AttrValueParsingHelper and cleared when
		/// AcceptCommaAsFloatingPoint changes, so the next read builds a helper with the new
		/// setting.
		/// </summary>
		protected IGuiAttrValueParsingHelper m_pAttrValueParsingHelper;
		/// <summary>
		/// Static keys into the per-instance Events list. One key object is shared by all
		/// instances, while each instance keeps its own handlers.
		/// </summary>
		private static readonly object EventSubmitButtonClicked = new object();
		private static readonly object EventCustomizableRowAdded = new object();
		private static readonly object EventSelectedObjTypeChanged = new object();
		public event ButtonClickedEventHandler SubmitButtonClicked
		{
			add { Events.AddHandler(EventSubmitButtonClicked, value); }
			remove { Events.RemoveHandler(EventSubmitButtonClicked, value); }
		}

		public event CustomizableAttributeRowEventHandler CustomizableRowAdded
		{
			add { Events.AddHandler(EventCustomizableRowAdded, value); }
			remove { Events.RemoveHandler(EventCustomizableRowAdded, value); }
		}

		/// <summary>
		/// Yields the combined delegate, or null when nothing is subscribed. AddTableRow checks for
		/// null before raising the event.
		/// </summary>
		private CustomizableAttributeRowEventHandler CustomizableRowAddedHandler
		{
			get { return (CustomizableAttributeRowEventHandler) Events[EventCustomizableRowAdded]; }
		}
		
		public event EventHandler SelectedObjTypeChanged
		{
			add { Events.AddHandler(EventSelectedObjTypeChanged, value); }
			remove { Events.RemoveHandler(EventSelectedObjTypeChanged, value); }
		}

		/// <summary>
		/// Editing is on and all optional rows are shown by default. The sizes match the
		/// DefaultValue attributes on DropDownWidth, TextBoxWidth and TextBoxHeight.
		/// </summary>
		private string m_buttonCaption = WebTexts.Save;
        private bool m_validateName = true;
        private bool m_displayName = true;
		private bool m_displayDescr = true;
		private bool m_displayUnit = true;
		private bool m_displayButton = true;
		private Unit m_dropDownWidth = new Unit(20, UnitType.Em);
        private Unit m_textBoxWidth = new Unit(20, UnitType.Em);
        private Unit m_textBoxHeight = new Unit(100, UnitType.Pixel);
		/// <summary>
		/// Every constructor runs this one, so the dictionaries always exist before any property
		/// setter or build step touches them.
		/// </summary>
		public ObjectDetailsControl()
		{
			m_pPredefinedAttributes = new Dictionary<AttrDefSpec, object>();
			m_pCalendarControls = new Dictionary<string, DhtmlCalendar>();
			CtrlRow2Attr = new Dictionary<TableRow, IAttrDef>();
			m_pPickerCellDictionary = new Dictionary<TableRow, TableCell>();
			// Reads the application configuration for this control's Repository. Its
			// ReferenceValueLists decide which string attributes get a drop-down list and whether
			// that list is multi-select.
			m_pAppConfig = RepositoryConfigBase<ApplicationConfig>.Settings[Repository];
			// Building during Load makes sure the child controls, including the save button and
			// the type list, exist before postback events such as their click and change events
			// are raised.
			Load += ensureChildControls;
		}

		/// <summary>
		/// Goes through the Object setter, which also sets ObjType from the object's type.
		/// </summary>
		public ObjectDetailsControl(IObject pObject)
			: this()
		{
			Object = pObject;
		}

		public ObjectDetailsControl(IObjType pObjType)
			: this()
		{
			ObjType = pObjType;
		}

		/// <summary>
		/// Nothing is rendered at design time, even when Object or ObjType is set.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (DesignMode)
			{
				return;
			}
			base.Render(writer);
		}

		/// <summary>
		/// Builds the control tree. It runs again whenever a setter or a watched collection resets
		/// ChildControlsCreated.
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clearing first keeps a rebuild from stacking a second table and a second validator
			// placeholder on top of the old ones.
			Controls.Clear();

			// A design-time host gets an empty control, but at run time missing both Object and
			// ObjType is an error, since every row needs a type.
			if (Object == null && ObjType == null)
			{
                if (DesignMode)
                {
                    return;
                }
				throw new Exception("Object or ObjType has to be set");
			}

			// A fresh map per build drops the controls of any earlier build, so lookups only ever
			// reach controls that are in the current tree.
			m_attrCtrlList = new Hashtable();

			// Row order matters: header rows come first and the button row last, which UpdateRows
			// and InsertNewRowsAt rely on.
			this.BuildMainTable();

			if (ShowAttributes)
			{
				addAttrRows();
			}
			if (ShowCreatedInfo)
			{
				addCreatedRow();
			}
			if (ShowChangeInfo)
			{
				addChangedRow();
			}
			if (ShowLockStatus)
			{
				addLockRow();
			}

			// The button row exists only in edit mode, and only when DisplayButton is set.
			if (!ReadOnly && DisplayButton)
			{
				addButton();
			}
			// Handlers run after every row is added but before UpdateRows and postProcessPage.
			// Rows they insert still get the span and CSS handling, while value controls are not
			// yet filled.
			if (RenderingFinished != null)
			{
				RenderingFinished(this, new EventArgs());
			}
            this.UpdateRows();
			postProcessPage();
		}
		
		/// <summary>
		/// Makes the title and button cells span the widest row, then passes row ranges of the
		/// table to FillUpRows and AddCssSuffixForLastCells.
		/// </summary>
		protected virtual void UpdateRows()
		{
            if (!this.ReadOnly && this.DisplayButton)
            {
                // Spans are computed only after every row exists, including rows added by
                // RenderingFinished handlers, because a later row could widen the table.
                this.m_pButtonCell.ColumnSpan = this.tblMain.GetMaximumCellsPerRow();
            }
            if (this.m_pTitleCell != null)
            {
                this.m_pTitleCell.ColumnSpan = this.tblMain.GetMaximumCellsPerRow();
            }

            TableCell[] cells;

            // With no title cell, row 0 is handled on its own so the cells FillUpRows returns for
            // it can lose their top border, as the first visible row.
            if (m_pTitleCell == null)
            {

                this.tblMain.FillUpRows("ice_details_edit", 0, 1, out cells);
                if (string.IsNullOrEmpty(this.Title) || this.TitleControls != null)
                {
                    foreach (TableCell cell in cells)
                    {
                        cell.Style["border-top"] = "none";
                    }
                }
            }

			// In read-only mode this covers every row after the first. In edit mode it stops
			// before the last row, where the button sits when DisplayButton is set. Example: 6
			// editable rows give a second argument of 4, reaching rows 1 to 4.
			this.tblMain.FillUpRows("ice_details_edit", 1, this.ReadOnly ? this.tblMain.Rows.Count - 1 : this.tblMain.Rows.Count - 2, out cells);
			this.tblMain.AddCssSuffixForLastCells("_lastcolumn", 0, this.ReadOnly ? this.tblMain.Rows.Count : this.tblMain.Rows.Count - 1);
		}
		/// <summary>
		/// Adds the header rows in a fixed order: validator placeholder, title, object type and
		/// name, id, type, name and description. Each of these rows is included or left out by its
		/// own flag.
		/// </summary>
		private void BuildMainTable()
		{
			// The placeholder sits above the table. AddTableRow puts required-attribute validators
			// into it, so their messages gather at the top. Read-only mode has no placeholder and
			// adds no validators.
			if (!this.ReadOnly)
			{
				this.m_pValidatorPlaceholder = new PlaceHolder();
				this.Controls.Add(this.m_pValidatorPlaceholder);
			}
            // ControlToValidate names the ID given to the name text box further down. Client
            // script is off, so the check runs only on the server during postback.
            if (!ReadOnly && ValidateName)
            {
                RequiredFieldValidator nameValidator = new RequiredFieldValidator();
                nameValidator.CssClass = "ice_text_error";
                nameValidator.EnableClientScript = false;
                nameValidator.Display = ValidatorDisplay.Dynamic;
                nameValidator.ControlToValidate = "nametextbox";
                nameValidator.ErrorMessage = WebTexts.MissingName + "<br />";
                nameValidator.ValidationGroup = this.ValidationGroup;
                m_pValidatorPlaceholder.Controls.Add(nameValidator);
            }
			this.tblMain = new IceNetTable("ice_details", 0, 0);
			this.Controls.Add(this.tblMain);
			// An empty Width leaves the table width to the stylesheet.
			if (!this.Width.IsEmpty)
			{
				this.tblMain.Width = this.Width;
			}
			// The title cell gets no span here. UpdateRows sets it once the widest row is known.
			if (!string.IsNullOrEmpty(this.Title) || this.TitleControls != null)
            {
				
				TableRow titleRow = new TableRow();
				this.tblMain.Rows.Add(titleRow);
				this.m_pTitleCell = new TableCell();
				this.m_pTitleCell.CssClass = "ice_details";
				if (!string.IsNullOrEmpty(this.Title))
				{
					this.m_pTitleCell.Controls.Add(new IceNetSpan(this.Title, "ice_text_title"));
				}
                if (TitleControls != null)
                {
                    // The template is instantiated into a TemplateOwner, which becomes a child of
                    // the title cell, so controls in the template keep this control as their
                    // naming container.
                    m_pTitleControlsContainer = new TemplateOwner();
                    TitleControls.InstantiateIn(m_pTitleControlsContainer);
                    m_pTitleCell.Controls.Add(m_pTitleControlsContainer);
                }
				// Header rows drop their top border. m_titleAdded tells the rows below that a
				// header row is already present.
				this.m_pTitleCell.Style["border-top"] = "0px";
                titleRow.Cells.Add(m_pTitleCell);
				this.m_titleAdded = true;
			}
			// An existing object gets a row with its type and its name. Alternative HTML, when
			// set, is placed as given inside the span. The plain-text properties
			// AlternativeTitleType and AlternativeTitleName HTML-encode their input before storing
			// it there.
			if (this.Object != null)
			{
				TableRow titleRow = new TableRow();
				this.tblMain.Rows.Add(titleRow);
				TableCell typeCell = new TableCell();
				typeCell.CssClass = "ice_details";
                typeCell.Controls.Add(string.IsNullOrEmpty(m_alternativeTitleTypeHtml) ? 
					(Control) new IceNetSpan(ModelUtils.GetDisplayName(ObjType), "ice_text_title") : 
					new LiteralControl("<span class=\"ice_text_title\">" + m_alternativeTitleTypeHtml + "</span>"));
				typeCell.Style["border-top"] = "0px";
				titleRow.Cells.Add(typeCell);
				TableCell nameCell = new TableCell();
				nameCell.CssClass = "ice_details";
				nameCell.Controls.Add(string.IsNullOrEmpty(m_alternativeTitleNameHtml)
					? (Control) new IceNetSpan(this.Object.Name, "ice_text_title")
					: new LiteralControl("<span class=\"ice_text_title\">" + m_alternativeTitleNameHtml + "</span>"));
				                      
				nameCell.Style["border-top"] = "0px";
				titleRow.Cells.Add(nameCell);
				this.m_titleAdded = true;
			}
			// The id row needs an existing object, so DisplayId has no effect while a new object
			// is being added.
			if (this.DisplayId && this.Object != null)
			{
				TableRow idRow = new TableRow();
				this.tblMain.Rows.Add(idRow);
				TableCell idHeaderCell = new TableCell();
				idHeaderCell.CssClass = "ice_details";
				idHeaderCell.Text = this.Html(IceNetTexts.Id);
				idRow.Cells.Add(idHeaderCell);
				TableCell idValueCell = new TableCell();
				idRow.Cells.Add(idValueCell);
				idValueCell.Text = this.Html(this.Object.Id);
			}
			// The type is selectable only when adding a new object in edit mode. The list is
			// filled in postProcessPage. In every other case a label shows the display name of
			// ObjType.
			if (this.DisplayType)
			{
				TableRow typeRow = new TableRow();
				this.tblMain.Rows.Add(typeRow);
				TableCell typeHeaderCell = new TableCell();
				typeHeaderCell.CssClass = "ice_details";
                typeHeaderCell.Text = Html(WebTexts.Type);
				typeRow.Cells.Add(typeHeaderCell);
				TableCell typeValueCell = new TableCell();
				typeRow.Cells.Add(typeValueCell);
				if (!this.ReadOnly && this.Object == null)
				{
					typeValueCell.CssClass = "ice_details_edit";
					this.lbxTypes = new DropDownList();
					this.lbxTypes.CssClass = "ice_input";
					this.lbxTypes.ID = "typeslist";
					this.lbxTypes.Style["width"] = m_dropDownWidth.ToString();
                    // With AutoPostBack on, a change posts back at once and is forwarded through
                    // onTypesListSelectedIndexChanged to SelectedObjTypeChanged.
                    if (AutoPostBackOnObjTypeChange)
                    {
                        lbxTypes.AutoPostBack = true;
                        lbxTypes.SelectedIndexChanged += onTypesListSelectedIndexChanged;
                    }
                    typeValueCell.Controls.Add(this.lbxTypes);
				}
				else
				{
					typeValueCell.CssClass = "ice_details";
                    typesLabel = new Label();
                    typesLabel.ID = "typeslabel";
					typesLabel.Text = this.Html(ModelUtils.GetDisplayName(ObjType));
					typeValueCell.Controls.Add(typesLabel);
				}
				// When no header row was added, this row is the first one and drops its top
				// border.
				if (!m_titleAdded)
                {
					typeHeaderCell.Style["border-top"] = "none";
					typeValueCell.Style["border-top"] = "none";
				}
			}
			// The name row appears only in edit mode, and its header always carries the
			// required-field asterisk.
			if (!this.ReadOnly && this.ShowName)
			{
				TableRow nameRow = new TableRow();
				this.tblMain.Rows.Add(nameRow);
				TableCell nameHeaderCell = new TableCell();
				nameHeaderCell.CssClass = "ice_details";
				nameHeaderCell.Text = (!string.IsNullOrEmpty(this.m_alternativeLabelName)
				                       	? this.Html(this.m_alternativeLabelName)
				                       	: this.Html(IceNetTexts.Name)) + "<span class=\"ice_text_error\">*</span>";
				nameRow.Cells.Add(nameHeaderCell);
				TableCell nameValueCell = new TableCell();
				nameRow.Cells.Add(nameValueCell);
				if (!this.ReadOnly)
				{
					nameValueCell.CssClass = "ice_details_edit";
					this.nameTextBox = new TextBox();
					this.nameTextBox.CssClass = "ice_input";
					this.nameTextBox.ID = "nametextbox";
					this.nameTextBox.Style["width"] = this.m_textBoxWidth.ToString();
					nameValueCell.Controls.Add(this.nameTextBox);
				}
				else
				{
					nameValueCell.CssClass = "ice_details";
                    nameLabel = new Label();
                    nameLabel.ID = "namelabel";
					nameValueCell.Controls.Add(nameLabel);
				}
                // The name row is the first one only when neither a type row nor a header row
                // precedes it.
                if (!DisplayType && !m_titleAdded)
                {
					nameHeaderCell.Style["border-top"] = "none";
					nameValueCell.Style["border-top"] = "none";
				}
			}
			// The description row appears in both modes: a multi-line text box when editing, a
			// label when read-only.
			if (this.ShowDescription)
			{
				TableRow descrRow = new TableRow();
				this.tblMain.Rows.Add(descrRow);
				TableCell descrHeaderCell = new TableCell();
				descrHeaderCell.CssClass = "ice_details";
				descrHeaderCell.Text = (!string.IsNullOrEmpty(m_alternativeLabelDescription)
				                        	? Html(m_alternativeLabelDescription)
				                        	: Html(IceNetTexts.Description));
				descrRow.Cells.Add(descrHeaderCell);
				TableCell descrValueCell = new TableCell();
				descrRow.Cells.Add(descrValueCell);
				if (!this.ReadOnly)
				{
					descrValueCell.CssClass = "ice_details_edit";
					this.descrTextBox = new TextBox();
					this.descrTextBox.CssClass = "ice_input";
					this.descrTextBox.ID = "descrtextbox";
					this.descrTextBox.TextMode = TextBoxMode.MultiLine;
					this.descrTextBox.Style["width"] = this.m_textBoxWidth.ToString();
					this.descrTextBox.Style["height"] = this.m_textBoxHeight.ToString();
					descrValueCell.Controls.Add(this.descrTextBox);
				    // Without a long description attribute, the text must fit the description
				    // field. [\S\s] matches any character, line breaks included. For example, a
				    // limit of 10 gives ^([\S\s]{0,10})$, so 11 characters fail. With a long
				    // description there is no limit, since Save stores the full text in that
				    // attribute.
				    if(!m_usesLongDescr)
				    {
                        RegularExpressionValidator descrValidator = new RegularExpressionValidator();
                        descrValidator.ID = "maxLengthValidator";
                        descrValidator.ControlToValidate = descrTextBox.ID;
                        descrValidator.SetFocusOnError = true;
                        descrValidator.ValidationExpression = "^([\\S\\s]{0," + ModelUtils.MaxDescriptionLength + "})$";
                        descrValidator.ErrorMessage = WebTexts.MaximumNumberOfCharacters(
                            ModelUtils.MaxDescriptionLength);
                        descrValueCell.Controls.Add(new LiteralControl("<br/>"));
					    descrValueCell.Controls.Add(descrValidator);
				    }
				}
				else
				{
					descrValueCell.CssClass = "ice_details";
                    descrLabel = new Label();
                    descrLabel.ID = "descrlabel";
					descrValueCell.Controls.Add(descrLabel);
				}
			}
		}

		/// <summary>
		/// Forwards the change of the type list to SelectedObjTypeChanged subscribers, passing the
		/// original EventArgs on.
		/// </summary>
		private void onTypesListSelectedIndexChanged(object sender, EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[EventSelectedObjTypeChanged];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void ensureChildControls(object sender, EventArgs e)
		{
			EnsureChildControls();
		}

		/// <summary>
		/// Runs after all rows exist. It binds calendars to their controls, fills values from the
		/// object or from predefined data, fills the type list and sets the button state.
		/// </summary>
		private void postProcessPage()
		{
			// Keys are the IDs of the value controls. Each is resolved inside this naming
			// container and set as its calendar's target.
			foreach (string id in this.m_pCalendarControls.Keys)
			{
				Control calControl = this.FindControl(id);
				this.m_pCalendarControls[id].TargetControlId = calControl.ID;
			}
			// Values come from the existing object when there is one, else from
			// PredefinedAttributes. PredefinedName is used here only when attribute rows are
			// hidden.
			if (this.ShowAttributes && this.Object != null)
			{
				this.fillControlsWithValues();
			}
			else if (this.ShowAttributes && this.Object == null)
			{
				this.FillPredefinedAttributes();
			}
			else if (this.Object == null && !string.IsNullOrEmpty(this.PredefinedName) && this.ShowName)
			{
				this.nameTextBox.Text = this.PredefinedName;
			}
			// An existing object fills the name box and the description. The Description setter
			// writes to the text box, or to the label in read-only mode.
			if (this.Object != null)
			{
				if (!this.ReadOnly && this.ShowName)
				{
					this.nameTextBox.Text = this.Object.Name;
				}
				if (this.ShowDescription)
				{
					// The long description attribute wins when its text is at least as long as
					// Description. Example: Description "abc" and long text "abcdef" show
					// "abcdef". When the long text is shorter, the stored Description is shown.
					this.Description = (!m_usesLongDescr ||
					                    this.Object.GetAttrValue(
					                              	m_longDescriptionAttrDef).ToString()
					                    	.Length < this.Object.Description.Length)
					                   	? this.Description = this.Object.Description
					                   	: this.Object.GetAttrValue(
					                   	           	this.m_longDescriptionAttrDef).ToString();
				}
			}
			else if (!this.ReadOnly && this.ShowName)
			{
				// For a new object, the name box gets m_presetName, the value shared by the Name
				// setter and PredefinedName.
				this.nameTextBox.Text = m_presetName;
			}
			// Only the add-new type list is filled. Array.Sort sorts the PossibleObjTypes array in
			// place, so its order stays changed after this call.
			if (this.DisplayType && !this.ReadOnly && this.Object == null)
			{
				IObjType[] types = this.PossibleObjTypes;
				if (this.SortTypes)
				{
					Array.Sort(types, new SortObjTypeByDisplayNameComparer());
				}
				foreach (IObjType type in types)
				{
                    // Items show the display name and carry the type Name as value.
                    // SelectedObjType uses that Name to look the type up in the repository.
                    lbxTypes.Items.Add(new ListItem(ModelUtils.GetDisplayName(type), type.Name));
				}
				if (this.PreselectType != null)
				{
					lbxTypes.SelectedValue = this.PreselectType.Name;
				}
			}
			
			// Saving is disabled when the type list exists but is empty, because a new object then
			// has no type to take.
			if (this.DisplayType && !this.ReadOnly && this.DisplayButton)
                    {
				if (this.lbxTypes != null && this.lbxTypes.Items.Count == 0)
                        {
					this.buttonCtrl.Enabled = false;
				}
				else
				{
					this.buttonCtrl.Enabled = true;
                }
            }
        }
		/// <summary>
		/// Every rendering and parsing helper method below goes through this property, so they all
		/// share one cached helper.
		/// </summary>
		protected virtual IGuiAttrValueParsingHelper AttrValueParsingHelper
		{
			get
			{
				if (m_pAttrValueParsingHelper == null)
				{
					m_pAttrValueParsingHelper = new GuiAttrValueParsingHelper(this.AcceptCommaAsFloatingPoint);
				}
				return m_pAttrValueParsingHelper;
			}
		}
		
		#region Gui Properties
			#region ButtonControl for Save Data
			/// <summary>
			/// Changing the value forces a rebuild on the next EnsureChildControls. Setting the
			/// same value keeps the current controls.
			/// </summary>
			[DefaultValue(true)]
			public bool DisplayButton
			{
				get { return this.m_displayButton; }
				set
				{
					if (this.m_displayButton != value)
					{
						this.ChildControlsCreated = false;
					}
					this.m_displayButton = value;
				}
			}
			#endregion

			/// <summary>
			/// Copied to the button only when the controls are built. The setter does not force a
			/// rebuild, so a change after the build waits for the next one.
			/// </summary>
			public bool ClickOnce { get; set; }

			/// <summary>
			/// Visiblity of name control
			/// </summary>
			[DefaultValue(true)]
            public bool ShowName
			{
                // Hides or shows the name row. Name throws while this is false.
                get { return this.m_displayName; }
				set
				{
                    if (this.m_displayName != value)
                    {
                        this.ChildControlsCreated = false;
                    }
                    this.m_displayName = value;
				}
			}

            /// <summary>
            /// Visiblity of description control
            /// </summary>
			[DefaultValue(true)]
            public bool ShowDescription
			{
                get { return this.m_displayDescr; }
				set
				{
                    if (this.m_displayDescr != value)
                    {
                        this.ChildControlsCreated = false;
                    }
                    this.m_displayDescr = value;
				}
			}
			/// <summary>
			/// Whether to show editable attribute or not
			/// </summary>
			[DefaultValue(false)]
			public bool ShowAttributes
			{
				// Turns the attribute rows on or off. Save also reads only the attribute changes
				// while this is true.
				get { return this.m_bShowAttributes; }
				set
				{
					if (this.m_bShowAttributes != value)
					{
						this.ChildControlsCreated = false;
					}
					this.m_bShowAttributes = value;
				}
			}
			
			/// <summary>
			/// Caption of button control
			/// </summary>
			public string ButtonCaption
			{
				// Read when the button is built. Changing it does not force a rebuild.
				get { return this.m_buttonCaption; }
				set { this.m_buttonCaption = value; }
			}
			/// <summary>
			/// Name control value
			/// </summary>
			public string Name
            {
                // Reads the text box live, so it needs the controls built in edit mode. The setter
                // only stores a preset: postProcessPage shows it for new objects, and Save uses it
                // when the box is left empty.
                get
                {
                    if (!ShowName)
                    {
                        throw (new Exception("Name property is not available (ShowName = false)."));
                    }
                    return this.nameTextBox.Text;
                }
				set
				{
                    if (!ShowName)
                    {
                        throw (new Exception("Name property is not available (ShowName = false)."));
                    }
                    m_presetName = value;
				}
			}
			
			/// <summary>
			/// Description control value
			/// </summary>
			public string Description
			{
                // In read-only mode the getter returns the label text, which the setter stored
                // HTML-encoded with line breaks turned into <br />. The setter needs the controls
                // built, because it writes straight to them.
                get 
                {
                    if (!ShowDescription)
                    {
                        throw (new Exception("Description property is not available (ShowDescription = false)."));
                    }
                    if (ReadOnly)
                    {
                        return descrLabel.Text;
                    }
                    return this.descrTextBox.Text;
                }
                set
                {
                    if (!ShowDescription)
                    {
                        throw (new Exception("Description property is not available (ShowDescription = false)."));
                    }
                    if (!ReadOnly)
                    {
                        this.descrTextBox.Text = value;
                    }
                    else
                    {
						this.descrLabel.Text = this.Html(value).Replace("\n", "<br />");
                    }
                }
			}
            /// <summary>
            /// ValidationGroup Property to group validation controls
            /// </summary>
		    public string ValidationGroup { get; set; }
			#endregion

		#region Model Properties
			#region common model properties
			/// <summary>
			/// Sets the object to display the details of
			/// </summary>
		    public IObject Object
			{
                // Setting an object also sets ObjType, and with it the long description lookup.
                // Null clears both the object and the type.
                get
                {
                    return this.m_pObject;
                }
				set
                {
                    if (value != null)
                    {
                    m_pObject = value;
					ObjType = value.ObjType;
                }
                    else
                    {
                        m_pObject = null;
                    m_pObjType = null;
				}
			}
            }

            [PersistenceMode(PersistenceMode.InnerProperty)]
			public IObjType ObjType
							{
                // Setting ObjType does not force a rebuild. Null also clears Object, so the two
                // never point at unrelated data.
                get
                {
                    return m_pObjType;
                }
				set
                {
                    if (value != null)
                    {
                    m_pObjType = value;
                    // Looks up an attribute named "LongDescription" (the true flag is passed
                    // through to GetAttrDefs). When found, descriptions are stored in full there
                    // as well. The flag is reset when a type without one is assigned.
                    IAttrDef[] ad = ModelUtils.GetAttrDefs(
                        m_pObjType, "LongDescription", true);
                    if (ad != null && ad.Length > 0)
                    {
                        m_longDescriptionAttrDef = ad[0];
                        m_usesLongDescr = true;
                    }
                    else
                    {
                        m_longDescriptionAttrDef = null;
                        m_usesLongDescr = false;
                    }
                    }
                    else
                    {
                        m_pObject = null;
                        m_pObjType = null;
            }
        }
			}
			public bool DisplayId
			{
				// Read at build time only, and used only when an Object is set.
				get { return m_displayIdControl; }
				set { m_displayIdControl = value; }
			}
			#endregion

            #region common schema properties
			/// <summary>
			/// Whether to display a gui combo to select a different object type.
			/// Attention: This property is only evaluated if the control is in add-new mode (i.e.
			/// the Object property is null)
			/// </summary>
			[DefaultValue(false)]
			public bool DisplayType
			{
				// Changing the value forces a rebuild, because the type row is added or removed.
				get { return this.m_displayType; }
				set
				{
					if (value != m_displayType)
					{
					this.ChildControlsCreated = false;
				}
					m_displayType = value;
			}
			}
			/// <summary>
			/// The Object Types available for addition, if type change (i.e. adding new) is allowed by the control 
			/// See also Docu of DisplayType property
			/// </summary>
			[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
			public IObjType[] PossibleObjTypes
			{
				// Only read when adding a new object with DisplayType on and not read-only. With
				// SortTypes set, the array passed in is reordered.
				get { return this.m_pobjtypes; }
				set { this.m_pobjtypes = value; }
			}
			/// <value>Sort types in alphabetical order</value>
			[DefaultValue(false)]
			public bool SortTypes
			{
				// Sorting uses SortObjTypeByDisplayNameComparer, which puts null entries last.
				get { return this.m_bSortTypes; }
				set
				{
					if (value != this.m_bSortTypes)
					{
						this.ChildControlsCreated = false;
					}
					this.m_bSortTypes = value;
				}
			}
			/// <value>The preselected type</value>
			public IObjType PreselectType
			{
				// Matched by Name against the values of the type list after it is filled.
				get { return m_preselectObjtype; }
				set { m_preselectObjtype = value; }
			}
			#endregion
			#region common dynamic properties
			/// <value>Returns the selected object type</value>
			[Browsable(false)]
			public IObjType SelectedObjType
			{
				// Null when no type list was built, that is for an existing object, in read-only
				// mode or when DisplayType is off. Otherwise the selected Name is resolved through
				// the repository.
				get
				{
					if (this.lbxTypes == null)
					{
						return null;
					}
					return ((IRepository) Repository).GetObjTypeByName(this.lbxTypes.SelectedValue);
				}
			}
			/// <value>Whether to display an editable control ore not.</value>
			[DefaultValue(true)]
			public bool ReadOnly
			{
                // Switching modes forces a rebuild, because every value control changes kind
                // between text box or list and label.
                get { return this.m_readOnly; }
                set
                {
                    if (value != this.m_readOnly)
                    {
                        this.ChildControlsCreated = false;
                }
                    this.m_readOnly = value;
			}
            }
            /// <value>Display creation information</value>
			[DefaultValue(false)]
			public bool ShowCreatedInfo
			{
                // Requires Object once the rows are built. addCreatedRow throws without one.
                get { return this.m_showCreatedInfo; }
                set
                {
                    if (value != this.m_showCreatedInfo)
                    {
                        this.ChildControlsCreated = false;
                }
                    this.m_showCreatedInfo = value;
			}
            }
            /// <value>Display change information</value>
			[DefaultValue(false)]
			public bool ShowChangeInfo
			{
                // Requires Object once the rows are built. addChangedRow throws without one.
                get { return this.m_showChangedInfo; }
                set
                {
                    if (value != this.m_showChangedInfo)
                {
                    this.ChildControlsCreated = false;
                }
                    this.m_showChangedInfo = value;
                }
			}
			[DefaultValue(false)]
			public bool ShowLockStatus
			{
                // Adds the lock row, which reads the lock fields of Object.
                get { return this.m_showLockStatus; }
                set
                {
                    if (value != this.m_showLockStatus)
                    {
                    this.ChildControlsCreated = false;
                }
                    this.m_showLockStatus = value;
                }
			}
			[DefaultValue(false)]
			public bool UseLockStatusColorCode
			{
				// Picks between the colored lock icons and the plain one in addLockRow.
				get { return this.m_bUseLockStatusColor; }
				set
				{
					if (value != this.m_bUseLockStatusColor)
                {
                    this.ChildControlsCreated = false;
                }
					this.m_bUseLockStatusColor = value;
			}
            }
			#endregion
			#region attribute specific
			[DefaultValue(true)]
			public bool DisplayUnit
			{
				// Controls whether a unit cell is added after an attribute's value.
				get { return this.m_displayUnit; }
				set
				{
					if (value != this.m_displayUnit)
					{
						this.ChildControlsCreated = false;
					}
					this.m_displayUnit = value;
				}
			}
			/// <summary>
			/// The Attributes that are required. They are checked during postback when attributes are added or changed
			/// </summary>
			[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public GenericCollectionBase<AttrDefSpec> RequiredAttributes
			{
				// Created on first read. Any change to the collection resets ChildControlsCreated,
				// so the asterisks and validators are rebuilt to match.
				get
				{
					if (this.m_pRequiredAttributes == null)
					{
                        this.m_pRequiredAttributes = new GenericCollectionBase<AttrDefSpec>();
						this.m_pRequiredAttributes.CollectionChanged += recreateChildControls;
					}
					return this.m_pRequiredAttributes;
				}
			}
			/// <summary>
			/// Optional: predefine Attributes to a given value
			/// </summary>
			public Dictionary<AttrDefSpec, object> PredefinedAttributes
			{
				// Keyed by AttrDefSpec. Changes do not force a rebuild. Call
				// ForcePredefinedAttributes to apply them to controls that are already built.
				get { return m_pPredefinedAttributes; }
			}

			/// <summary>
			/// Optional: predefine the name to a given value
			/// </summary>
			public string PredefinedName
			{
				// Shares its field with the Name setter, so the last of the two to be set wins.
				get { return this.m_presetName; }
				set { this.m_presetName = value; }
			}
			/// <summary>
			/// The attributes NOT TO BE shown
			/// </summary>
			[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
			{
                // Matched with Contains on a new AttrDefSpec. A change to the collection forces a
                // rebuild.
                get
                {
					if (this.m_pExcludedAttributes == null)
					{
                        this.m_pExcludedAttributes = new GenericCollectionBase<AttrDefSpec>();
						this.m_pExcludedAttributes.CollectionChanged += recreateChildControls;
					}
					return this.m_pExcludedAttributes;
				}
			}
			/// <summary>
			/// The attributes showing but in a read-only fashion
			/// </summary>
			[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public List<AttrDefSpec> ReadOnlyAttributes
			{
                // Attributes listed here become labels even in edit mode, are left out of
                // GetChangedAttributes and get no picker cell.
                get
                {
					if (this.m_pReadOnlyAttributes == null)
					{
						this.m_pReadOnlyAttributes = new GenericCollectionBase<AttrDefSpec>();
						this.m_pReadOnlyAttributes.CollectionChanged += recreateChildControls;
					}
					return this.m_pReadOnlyAttributes;
				}
			}
			/// <summary>
			/// Specify the AttrDefs that cause a custom deriving class to provide additional editing controls in the UI.
			/// Do to that, handle the CustomizableRowAdded event.
			/// </summary>
			[PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public GenericCollectionBase<AttrDefSpec> CustomizableAttributes
			{
				// Matched by attribute name and declaring type name in IsCustomizableAttribute. A
				// change forces a rebuild.
				get
				{
					if (this.m_pCustomAttributes == null)
					{
						this.m_pCustomAttributes = new GenericCollectionBase<AttrDefSpec>();
						this.m_pCustomAttributes.CollectionChanged += recreateChildControls;
					}
					return this.m_pCustomAttributes;
				}
			}
			/// <summary>
			/// Shared CollectionChanged handler for the attribute collections above.
			/// </summary>
			private void recreateChildControls(object sender, EventArgs e)
			{
				this.ChildControlsCreated = false;
			}
			#endregion
			#endregion

		#region Gui Properties
			#region General Gui
			/// <summary>
			/// Read at build time. Setting it does not force a rebuild.
			/// </summary>
			public string Title
			{
                get { return this.m_title; }
				set { this.m_title = value; }
			}

			/// <summary>
			/// Its contents are placed in the title cell next to Title. When this is set, the title
			/// row appears even with no Title text.
			/// </summary>
			[Browsable(false), 
			PersistenceMode(PersistenceMode.InnerProperty),
            DefaultValue(typeof(ITemplate), ""),
			TemplateContainer(typeof (ObjectDetailsControl) ),
            Description("Title controls template")
			]
			public virtual ITemplate TitleControls
			{
                get { return this.m_pTitleControlContainer; }
                set { this.m_pTitleControlContainer = value; }
			}

			/// <summary>
			/// When true, enumeration drop-downs get an empty "?" entry even when values exist.
			/// Lists with no values get it anyway, unless they are multi-select.
			/// </summary>
			[DefaultValue(true)]
            public bool EnableEmptyEnumerations
			{
				get { return this.m_bEnableEmptyEnumerations; }
				set { this.m_bEnableEmptyEnumerations = value; }
            }
            #endregion
        #endregion

        #region Gui Virtual Methods
		/// <summary>
		/// Checked once per instance against ObjType and then cached. The cache is kept when
		/// ObjType changes later.
		/// </summary>
		protected virtual bool HasDateTimeAttributes
		{
			get
			{
				if (!m_dateAttributesChecked)
				{
					foreach (IAttrDef attrDef in ObjType.GetAttrDefs(true))
					{
						if (attrDef.AttrType.ValueType == AttrValueType.DateTime)
						{
							m_hasDateAttributes = true;
							break;
						}
					}
					m_dateAttributesChecked = true;
				}

				return m_hasDateAttributes;
			}
		}

		/// <summary>
		/// Override point for derived classes that need the picker column for more than DateTime
		/// attributes. While this is true, AddTableRow adds a picker cell to every editable
		/// attribute row.
		/// </summary>
		protected virtual bool HasEditColumn
		{
			get
			{
				return HasDateTimeAttributes;
			}
		}
		#endregion

		#region Gui Additional Properties (for easy customizing)
            /// <summary>
            /// Stores the text HTML-encoded and decodes it on read, so it round-trips while the
            /// title shows it literally. Example: "A&lt;B" is stored as "A&amp;lt;B".
            /// </summary>
            public string AlternativeTitleType
            {
                get  {return  HttpUtility.HtmlDecode(m_alternativeTitleTypeHtml);  }
                set  {m_alternativeTitleTypeHtml = HttpUtility.HtmlEncode(value);  }
            }

            public string AlternativeTitleName
            {
                get { return HttpUtility.HtmlDecode(m_alternativeTitleNameHtml); }
                set { m_alternativeTitleNameHtml = HttpUtility.HtmlEncode(value); }
            }

            public string AlternativeTitleTypeHtml
            {
                get { return m_alternativeTitleTypeHtml; }
                set { m_alternativeTitleTypeHtml = value; }
            }

            public string AlternativeTitleNameHtml
            {
                get { return m_alternativeTitleNameHtml; }
                set { m_alternativeTitleNameHtml = value; }
            }

            /// <summary>
		    /// Alternative Name Label value
		    /// </summary>
		    public string AlternativeLabelName
			{
                // Replaces the default name label. It is HTML-encoded before display.
                get { return m_alternativeLabelName; }
                set { m_alternativeLabelName = value; }
			}
			/// <summary>
			/// Alternative Description Label value
			/// </summary>
			public string AlternativeLabelDescription
			{
                get { return m_alternativeLabelDescription; }
                set { m_alternativeLabelDescription = value; }
            }

            /// <summary>
			/// Determines if comma should be treated as floating point (default = false)
			/// </summary>
			[DefaultValue(false)]
			public bool AcceptCommaAsFloatingPoint
			{
				// A change drops the cached parsing helper, so the next parse or render uses the
				// new setting.
				get
				{
					return m_bAcceptCommaAsFloatingPoint;
				}
				set
				{
					if (m_bAcceptCommaAsFloatingPoint != value)
					{
						m_pAttrValueParsingHelper = null;
					}
					m_bAcceptCommaAsFloatingPoint = value;
				}
			}

			/// <summary>
			/// Refers to all textual multiline-style bulk attribute values
			/// </summary>
			[DefaultValue(false)]
			public bool ShowBulkAttrsAsMultiline
			{
                // Affects only Bulk storage attributes: editable ones get multi-line boxes,
                // read-only strings show their line breaks.
                get { return this.m_showBulkAttrsAsMultiline; }
                set
                {
                    if (value != this.m_showBulkAttrsAsMultiline)
                    {
                        this.ChildControlsCreated = false;
                }
                    this.m_showBulkAttrsAsMultiline = value;
                }
			}
			/// <summary>
			/// Width of DropDowns (default = 20em)
			/// </summary>
			[DefaultValue(typeof (Unit), "20em")]
			public Unit DropDownWidth
			{
				// Compared with Unit.Equals, so only a real change forces a rebuild.
				get { return m_dropDownWidth; }
				set
				{
					if (!m_dropDownWidth.Equals(value))
					{
						this.ChildControlsCreated = false;
					}
					m_dropDownWidth = value;
				}
			}
			/// <summary>
			/// Width of TextBoxes (default = 20em)
			/// </summary>
            [DefaultValue(typeof(Unit), "20em")]
			public Unit TextBoxWidth
			{
				get { return m_textBoxWidth; }
				set
				{
					if (!m_textBoxWidth.Equals(value))
					{
						this.ChildControlsCreated = false;
					}
					m_textBoxWidth = value;
				}
			}
			/// <summary>
			/// Height of TextBoxes (default = 100px)
			/// </summary>
			[DefaultValue(typeof (Unit), "100px")]
			public Unit TextBoxHeight
			{
				get { return m_textBoxHeight; }
				set
				{
					if (!m_textBoxHeight.Equals(value))
					{
						this.ChildControlsCreated = false;
					}
					m_textBoxHeight = value;
				}
			}

            /// <summary>
            /// Read at build time. It decides whether the name's required-field validator is added.
            /// </summary>
            [DefaultValue(true)]
		    public bool ValidateName
		    {
			    get { return m_validateName; }
                set { m_validateName = value; }
            }

		    /// <summary>
		    /// Enables or disables automatic postback on object type changes (of the editable object type dropdown). Default is off (false).
		    /// </summary>
            [DefaultValue(false)]
		    public bool AutoPostBackOnObjTypeChange
		    {
			    // Read when the type list is built. It does not force a rebuild.
			    get { return this.m_bAutoPostBackOnObjTypeChange; }
			    set { this.m_bAutoPostBackOnObjTypeChange = value; }
		    }
		#endregion

		#region Additional methods
		/// <summary>
		/// Forces an update of the predefined attribute controls.
		/// </summary>
		public void ForcePredefinedAttributes()
		{
			// Applies PredefinedAttributes to controls that are already built. It needs the
			// controls built first, since it only fills entries of m_attrCtrlList.
			this.FillPredefinedAttributes();
		}
		#endregion

		#region Creation helpers

		/// <summary>
		/// Gets the CustomValidator to check attribute values. Override to add your own validation method
		/// </summary>
		/// <param name="pControl"></param>
		/// <param name="pAttrDef"></param>
		/// <returns></returns>
		protected virtual System.Web.UI.WebControls.CustomValidator GetCustomValidator(
			WebControl pControl,
			IAttrDef pAttrDef)
		{
            // Validates the attribute's value on the server against its type through
            // AttributesValidateHelper. Its ID is derived from the attribute definition Id.
            CustomValidator validator = new CustomValidator();
            validator.ControlToValidate = pControl.ID;
            validator.ErrorMessage = "<br /><span class=\"ice_text_error\">" + WebTexts.InvalidAttributeValue + "</span>";
            validator.ID = "attrvalidator_" + IceNetWebControl.Url(pAttrDef.Id);
            validator.EnableClientScript = false;
            validator.Display = ValidatorDisplay.Dynamic;
            // The lookup casts to TextBox. addAttrRows registers text boxes before calling
            // AddTableRow and drop-down lists only after it, so a drop-down gives null here
            // instead of failing the cast.
            AttributesValidateHelper validateHelper
                = new AttributesValidateHelper(pAttrDef.AttrType, "",
                    (TextBox)m_attrCtrlList[pAttrDef.Id], pAttrDef.StorageType);

            validator.ServerValidate += validateHelper.Validate;
			return validator;
		}
       
		/// <summary>
		/// Called to create additional edit contro (e.g. due to DateTime picker). Override for derived types.
		/// </summary>
		/// <param name="pCell"></param>
		/// <param name="pControl"></param>
		/// <param name="pAttrDef"></param>
		/// <param name="pAttrType"></param>
		protected virtual void DisplayEditCell(TableCell pCell, WebControl pControl, IAttrDef pAttrDef, IAttrType pAttrType)
		{
			// A DateTime attribute gets a calendar, keyed by the value control's ID.
			// postProcessPage later points each calendar at its control.
			if (pAttrType.ValueType == AttrValueType.DateTime)
			{
				DhtmlCalendar calendar = new DhtmlCalendar();
				pCell.Controls.Add(calendar);
				m_pCalendarControls[pControl.ID] = calendar;
			}
		}
		/// <summary>
		/// Builds one attribute row: header cell, value cell, then an optional picker cell and an
		/// optional unit cell in that order. It also adds the validators and registers the row in
		/// CtrlRow2Attr.
		/// </summary>
		private void AddTableRow(
			WebControl pControl,
			IAttrDef pAttrDef)
		{
			IAttrType attrType = pAttrDef.AttrType;
			TableRow tableRow = new TableRow();
            // The attribute description becomes the row's tooltip through the title attribute.
            tableRow.Attributes["title"] = ModelUtils.GetDescription(pAttrDef);
            this.tblMain.Rows.Add(tableRow);
			TableCell displayNameCell = new TableCell();
			displayNameCell.CssClass = "ice_details";
            displayNameCell.Text = this.Html(ModelUtils.GetDisplayName(pAttrDef));
			tableRow.Cells.Add(displayNameCell);
			TableCell valueCell = new TableCell();
			tableRow.Cells.Add(valueCell);
			List<TableCell> usedCells = new List<TableCell>();
			// Labels keep the read-only style and no width. Input controls get a width that
			// depends on their kind, plus the ice_input class.
			if (!(pControl is Label))
			{
				if ((pControl is DropDownList) || (pControl is ListBox))
				{
                    pControl.Style["width"] = m_dropDownWidth.ToString();
				}
				else if (pControl is TextBox)
				{
                    pControl.Style["width"] = m_textBoxWidth.ToString();
				}
				else
				{
                    pControl.Style["width"] = "20em";
				}
                pControl.CssClass += " ice_input";
				valueCell.CssClass = "ice_details_edit";
			}
			else
			{
                valueCell.CssClass = "ice_details";
			}
			valueCell.Controls.Add(pControl);
            // Only text boxes and drop-downs are validated. Required attributes get an asterisk
            // and a validator in the placeholder at the top of the control.
            if(pControl is TextBox || pControl is DropDownList)
            {
				CustomValidator customValidator = this.GetCustomValidator(pControl, pAttrDef);
                if(this.RequiredAttributes.Contains(new AttrDefSpec(pAttrDef)))
                {	
					displayNameCell.Text += "<span class=\"ice_text_error\">*</span>";
					// A Boolean list starts on "?", which is not empty, so a
					// RequiredFieldValidator would accept it. The custom validator rejects "?"
					// instead. Enumeration lists use "" as the empty value, which the
					// required-field check catches.
					if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
						m_pValidatorPlaceholder.Controls.Add(
							CreateRequiredFieldBoolValidator(pControl.ID, ModelUtils.GetDisplayName(pAttrDef)));
                    }
					else
					{
						m_pValidatorPlaceholder.Controls.Add(
							CreateRequiredFieldValidator(pControl.ID, ModelUtils.GetDisplayName(pAttrDef)));
					}
                }
                valueCell.Controls.Add(customValidator);
            }
			// The picker cell is recorded per row, so CreateOrGetPickerCell returns it instead of
			// adding a second one.
			if (this.HasEditColumn && !this.ReadOnly && !this.readOnlyAttr(pAttrDef))
			{
				TableCell pickerCell = new IceNetTableCell("ice_details_edit");
				tableRow.Cells.Add(pickerCell);
				this.DisplayEditCell(pickerCell, pControl, pAttrDef, attrType);
				usedCells.Add(pickerCell);
				m_pPickerCellDictionary[tableRow] = pickerCell;
			}
            // The unit cell is added only when the helper returns text for this attribute.
            if (m_displayUnit)
            {
                string str = this.RenderUnitModel2UI(pAttrDef);
                if (!string.IsNullOrEmpty(str))
                {
					TableCell unitCell = new IceNetTableCell("ice_details_edit");
                    tableRow.Cells.Add(unitCell);
                    unitCell.Text = this.Html(str);
                    usedCells.Add(unitCell);
                }
            }
			CtrlRow2Attr.Add(tableRow, pAttrDef);
			// Subscribers get the header, value and extra cells, so they can add their own editing
			// controls to the row.
			if (CustomizableRowAddedHandler != null
				&& IsCustomizableAttribute(pAttrDef))
			{
				CustomizableRowAddedHandler(this, new CustomizableAttributeRowEventArgs(
				                                  	pAttrDef, displayNameCell, valueCell,
				                                  	usedCells.ToArray()));
			}
		}

        /// <summary>
        /// A match needs both the attribute name and the name of its declaring type. The search is
        /// linear and returns false for an empty collection.
        /// </summary>
        public bool IsCustomizableAttribute(
            IAttrDef pAttrDef)
        {
            foreach (AttrDefSpec customizableAttribute in CustomizableAttributes)
            {
                if (customizableAttribute.AttrDefName == pAttrDef.Name 
                    && customizableAttribute.DeclTypeName == pAttrDef.ObjType.Name)
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Relies on AttrDefSpec equality, because each check builds a new spec for the lookup.
		/// </summary>
		private bool readOnlyAttr(IAttrDef pAttrDef)
        {
			bool isReadOnly = false;
            if (ReadOnlyAttributes != null
                && ReadOnlyAttributes.Contains(new AttrDefSpec(pAttrDef)))
            {
                isReadOnly = true;
            }
			return isReadOnly;
		}
		/// <summary>
		/// Shows every attribute that the ExcludedAttributes collection does not contain.
		/// </summary>
		private bool showAttr(IAttrDef pAttrDef)
		{
			bool doShow = true;
            if (ExcludedAttributes != null
                && (ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef))))
            {
				doShow = false;
			}
			return doShow;
		}
		/// <summary>
		/// Only string types named as a key in the configured ReferenceValueLists become
		/// drop-downs. Every other string type stays a text box.
		/// </summary>
		private bool useDropDown(IAttrType pAttrType)
		{
			return pAttrType.ValueType == AttrValueType.String
			       && m_pAppConfig.ReferenceValueLists.ContainsKey(pAttrType.Name);
		}

		/// <summary>
		/// Enumeration types take their values from the type. Reference lists take them from
		/// configuration and may be multi-select. A multi-select list gets the multiselect class
		/// and, for an existing object, its current values in data-custom-values.
		/// </summary>
		protected DropDownList GetEnumList(IAttrType pAttrType, IAttrDef pAttrDef)
		{
			DropDownList ddl = new DropDownList();

            bool multiselect = false;

			string[] result;
			if (pAttrType.ValueType == AttrValueType.Enum)
			{
				result = pAttrType.GetEnumValues();
			}
			else
			{
				result = m_pAppConfig.ReferenceValueLists[pAttrType.Name].Values.ToArray();
                multiselect = m_pAppConfig.ReferenceValueLists[pAttrType.Name].MultiSelect;
                if (multiselect)
                {
                    ddl.CssClass += " multiselect";
                    object modelValue;
                    if (pAttrDef != null && Object != null &&
                        Object.TryGetAttrValue(pAttrDef, out modelValue) &&
                        modelValue is string)
                    {
                        // Empty parts are dropped. Example: a stored "a,,b" becomes
                        // data-custom-values "a,b".
                        string[] v = ((string) modelValue)
                            .Split(new[] { "," },
                                   StringSplitOptions.RemoveEmptyEntries);
                        ddl.Attributes.Add("data-custom-values", string.Join(",", v));
                    }
                }
            }


            // The empty entry shows "?" but carries the value "". GetAttributeValue and
            // GetChangedAttributes treat "" as unassigned.
            if (result.Length == 0 || m_bEnableEmptyEnumerations)
            {
                if (!multiselect) 
                {
				    ddl.Items.Add(new ListItem("?", ""));
                }
			}

			foreach (string value in result)
			{
				ddl.Items.Add(new ListItem(ModelUtils.GetEnumDisplayValue(pAttrType, value), value));
			}

			return ddl;
		}
		/// <summary>
		/// With no attribute definition, a multi-select list gets no current values.
		/// </summary>
		protected DropDownList GetEnumList(IAttrType pAttrType)
		{
			return GetEnumList(pAttrType, null);
		}
		#endregion

		#region Gui Generation Methods
		private void addAttrRows()
		{
			// Attributes with Table storage never get a row, nor a control in m_attrCtrlList.
			var pAttrDefs = CollectionUtils.Filter(
                this.ObjType.GetAttrDefs(true),
                new List<IAttrDef>(),
                d => d.StorageType != AttrStorageType.Table);
			foreach (IAttrDef pAttrDef in pAttrDefs)
			{
				if (this.showAttr(pAttrDef))
				{
					// m_attrCtrlList is keyed by the bare Id, while control IDs carry the attr_
					// prefix. Every lookup elsewhere uses the bare Id.
					string controlID = pAttrDef.Id;
					if (!this.ReadOnly && !this.readOnlyAttr(pAttrDef))
					{
						if (pAttrDef.AttrType.ValueType == AttrValueType.Enum
						    || useDropDown(pAttrDef.AttrType))
						{
                            DropDownList dropDownList = GetEnumList(pAttrDef.AttrType, pAttrDef);
                            dropDownList.ID = "attr_" + pAttrDef.Id;
							this.AddTableRow(dropDownList, pAttrDef);
                            m_attrCtrlList.Add(controlID, dropDownList);
						}
						else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
							// The Boolean list carries the values "?", "true" and "false". The
							// readers of the list compare against these exact strings.
							DropDownList boolList = new DropDownList();
                            boolList.ID = "attr_" + pAttrDef.Id;
							boolList.Items.Add(new ListItem("?", "?"));
							boolList.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
							boolList.Items.Add(new ListItem(IceNetTexts.No, "false"));
							this.AddTableRow(boolList, pAttrDef);
							m_attrCtrlList.Add(controlID, boolList);
						}
						else
							{
							TextBox attrCtrl = new TextBox();
                            attrCtrl.ID = "attr_" + pAttrDef.Id;
							m_attrCtrlList.Add(controlID, attrCtrl);
							this.AddTableRow(attrCtrl, pAttrDef);
							// Runs after AddTableRow, so the multi-line mode and height are added
							// on top of the width already set there.
							if (this.m_showBulkAttrsAsMultiline && pAttrDef.StorageType == AttrStorageType.Bulk)
					{
								attrCtrl.TextMode = TextBoxMode.MultiLine;
								attrCtrl.Style["width"] = this.m_textBoxWidth.ToString();
								attrCtrl.Style["height"] = this.m_textBoxHeight.ToString();
							}
						}
						}
					else
					{
						Label attrLabel = new Label();
                        attrLabel.ID = "attr_" + pAttrDef.Id;
						m_attrCtrlList.Add(controlID, attrLabel);
                        this.AddTableRow(attrLabel, pAttrDef);
					}
				}
            }
        }

		/// <summary>
		/// Copies the object's attribute values into the controls built by addAttrRows, using the
		/// same rules to decide on a list, a Boolean list, a text box or a label.
		/// </summary>
		private void fillControlsWithValues()
		{
			AttrValue[] attrValues = this.Object.GetAttrValues();
			foreach (AttrValue attrValue in attrValues)
			{
				IAttrDef attrDef = attrValue.AttrDef;
				if (!this.showAttr(attrDef))
				{
					continue;
				}
				string controlID = attrDef.Id;
				if (!this.ReadOnly && !this.readOnlyAttr(attrDef))
				{
					if (attrDef.AttrType.ValueType == AttrValueType.Enum
					    || useDropDown(attrDef.AttrType))
					{
						DropDownList enumDropDown = (DropDownList) m_attrCtrlList[controlID];
						string enumValue = (string) attrValue.Value;
						// An empty or unknown value leaves the list on its first item, because
						// selecting a value missing from the list is avoided.
						if (enumValue != "" && DropDownListContainsValue(enumDropDown, enumValue))
						{
							enumDropDown.SelectedValue = enumValue;
						}
					}
					else if (attrDef.AttrType.ValueType == AttrValueType.Bool)
					{
						DropDownList boolDropDown = (DropDownList) m_attrCtrlList[controlID];
						// An unassigned Boolean shows "?" rather than false.
						if (attrValue.IsValueAssigned)
						{
							boolDropDown.SelectedValue = (bool) attrValue.Value ? "true" : "false";
						}
						else
						{
							boolDropDown.SelectedValue = "?";
						}
					}
					else
					{
						TextBox attrTextBox = (TextBox) m_attrCtrlList[controlID];
						attrTextBox.Text = RenderValueModel2UI(attrValue);
					}
				}
				else
				{
					Label attrLabel = (Label) m_attrCtrlList[controlID];
					// The text is HTML-encoded first. Bulk strings then have their line breaks
					// turned into <br />, so the inserted tags are not escaped.
					attrLabel.Text = Html(RenderValueModel2UI(attrValue));
					TableCell parentCell = attrLabel.Parent as TableCell;
					if (parentCell != null)
					{
						parentCell.Style.Add("word-break", "break-all");
					}
					if (m_showBulkAttrsAsMultiline
					    && attrDef.AttrType.ValueType == AttrValueType.String
					    && attrDef.StorageType == AttrStorageType.Bulk)
					{
						attrLabel.Text = attrLabel.Text.Replace("\n", "<br />");
					}
				}
			}
		}

		/// <summary>
		/// Like fillControlsWithValues, but the values come from PredefinedAttributes. Attributes
		/// without a predefined value or without a control are skipped.
		/// </summary>
		protected virtual void FillPredefinedAttributes()
		{
			IAttrDef[] attrDefs = ObjType.GetAttrDefs(true);
			foreach (IAttrDef attrDef in attrDefs)
			{
				string controlID = attrDef.Id;
				if (!m_pPredefinedAttributes.ContainsKey(new AttrDefSpec(attrDef)))
				{
					continue;
				}
				object predefinedValue = m_pPredefinedAttributes[new AttrDefSpec(attrDef)];
				// Attributes with no control, such as excluded ones or ones with Table storage,
				// are skipped here.
				if (!m_attrCtrlList.Contains(controlID))
				{
					continue;
				}
				if (!this.ReadOnly && !this.readOnlyAttr(attrDef))
				{
					if (attrDef.AttrType.ValueType == AttrValueType.Enum
					    || useDropDown(attrDef.AttrType))
					{
						DropDownList enumDropDown = (DropDownList) m_attrCtrlList[controlID];
						if (enumDropDown != null && (string) predefinedValue != ""
						    && DropDownListContainsValue(enumDropDown, (string) predefinedValue))
						{
							enumDropDown.SelectedValue = (string) predefinedValue;
						}
					}
					else if (attrDef.AttrType.ValueType == AttrValueType.Bool)
					{
						DropDownList boolDropDown = (DropDownList) m_attrCtrlList[controlID];
						if (boolDropDown != null)
						{
							// The predefined value must be a bool here, and a string for list
							// attributes.
							boolDropDown.SelectedValue = (bool) predefinedValue ? "true" : "false";
						}
					}
					else
					{
						TextBox attrTextBox = (TextBox) m_attrCtrlList[controlID];
						if (attrTextBox != null)
						{
							attrTextBox.Text = RenderValueModel2UI(new AttrValue(attrDef, predefinedValue, true));
						}
					}
				}
				else
				{
					Label attrLabel = (Label) m_attrCtrlList[controlID];
					if (attrLabel != null)
					{
						TableCell parentCell = attrLabel.Parent as TableCell;
						if (parentCell != null)
						{
							parentCell.Style.Add("word-break", "break-all");
						}
						attrLabel.Text = Html(RenderValueModel2UI(new AttrValue(attrDef, predefinedValue, true)));
					}
				}
			}
		}

		/// <summary>
		/// Linear match on item values. An empty list returns false.
		/// </summary>
		protected bool DropDownListContainsValue(DropDownList pList, string value)
		{
			foreach (ListItem item in pList.Items)
			{
				if (item.Value == value)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the creation time in local form followed by the creator in brackets, for example
		/// "&lt;time&gt; [user]". It throws when no object is set.
		/// </summary>
		private void addCreatedRow()
		{
			if (this.m_pObject == null)
			{
				throw (new ApplicationException(
                    "ObjectDetailsControl: ShowCreatedInfo requires Object property to be set."));
			}
			TableCell confirmationHeader = new TableCell();
			confirmationHeader.CssClass = "ice_details";
            confirmationHeader.Text = this.Html(IceNetTexts.Created);
			TableCell confirmationValue = new TableCell();
			confirmationValue.CssClass = "ice_details";
			confirmationValue.Text = this.Html(
                DateTimeUtils.RenderLocal(this.m_pObject.CreatedOn) 
                + " [" + this.m_pObject.CreatedBy + "]");
			TableRow confirmationRow = new TableRow();
			confirmationRow.Cells.AddRange(new TableCell[] { confirmationHeader, confirmationValue });
			this.tblMain.Rows.Add(confirmationRow);
		}

		private void addChangedRow()
		{
			if (this.m_pObject == null)
			{
				throw (new ApplicationException(
                    "ObjectDetailsControl: ShowChangeInfo requires Object property to be set."));
			}
			TableCell changedHeader = new TableCell();
			changedHeader.CssClass = "ice_details";
            changedHeader.Text = this.Html(IceNetTexts.Changed);
			TableCell changedValue = new TableCell();
			changedValue.CssClass = "ice_details";
			changedValue.Text = this.Html(
                DateTimeUtils.RenderLocal(this.m_pObject.ChangedOn) 
                + " [" + this.m_pObject.ChangedBy + "]");
			TableRow cr = new TableRow();
			cr.Cells.AddRange(new TableCell[] { changedHeader, changedValue });
			this.tblMain.Rows.Add(cr);
		}

		/// <summary>
		/// The icon is LockedSW when the object is unlocked. When it is locked, the icon is
		/// LockedBlue or LockedRed when color coding is on, depending on whether the lock holder
		/// matches IceNetUserName, and Locked otherwise.
		/// </summary>
		private void addLockRow()
		{
			TableCell lockStatusIconCell = new TableCell();
            lockStatusIconCell.CssClass = "ice_details";
			string iconImageName = "LockedSW"; //default
            if (this.m_pObject.LockedBy != null && this.m_pObject.LockedBy.Trim().Length > 0)
            {
                if (this.m_bUseLockStatusColor)
                {
                    if (this.m_pObject.LockedBy.CompareTo(this.IceNetUserName) == 0)
                    {
                        iconImageName = "LockedBlue";
                    }
                    else
                        {
                        iconImageName = "LockedRed";
                    }
                }
                else
                    {
					iconImageName = "Locked";
                }
            }
			// Icons are embedded resources of this assembly, served through a web resource URL.
			string iconResource = string.Format("RaltaDor.IceNet.Web.UI.Images.{0}.gif", iconImageName);
			string iconUrl = Page.ClientScript
				.GetWebResourceUrl(typeof(ObjectDetailsControl), iconResource);
			IceNetImage lockStatusIcon = new IceNetImage(iconUrl);
			lockStatusIcon.CssClass = "ice_icon";
			lockStatusIconCell.Controls.Add(lockStatusIcon);
			TableCell lockedValueCell = new TableCell();
            lockedValueCell.CssClass = "ice_details";
            string lockedValueText = IceNetTexts.NotLocked;
            if (!string.IsNullOrEmpty(this.m_pObject.LockedBy))
            {
					lockedValueText = DateTimeUtils.RenderLocal(this.m_pObject.LockedOn) + " [" + this.m_pObject.LockedBy + "]";
                }
			lockedValueCell.Text = Html(lockedValueText);
			TableRow lockRow = new TableRow();
			lockRow.Cells.AddRange(new TableCell[] { lockStatusIconCell, lockedValueCell });
			this.tblMain.Rows.Add(lockRow);
        }
		/// <summary>
		/// Resolves the spec through the repository to an attribute definition, then reads its
		/// control. isValueAssigned is false, and null is returned, when no control exists for it.
		/// </summary>
		public virtual object GetAttributeValue(AttrDefSpec pSpec, out bool isValueAssigned)
        {
			IObjType objType = ((IRepository) Repository).GetObjTypeByName(pSpec.DeclTypeName);
			IAttrDef pAttrDef = objType.GetAttrDefByName(pSpec.AttrDefName);
			string controlID = pAttrDef.Id;
			isValueAssigned = false;
            if (this.m_attrCtrlList.Contains(controlID))
            {
                if (pAttrDef.AttrType.ValueType == AttrValueType.Enum
                    || useDropDown(pAttrDef.AttrType))
                {
                    DropDownList enumDropDown = (DropDownList) this.m_attrCtrlList[controlID];
                    // An enumeration list offers "" rather than "?" as its empty entry. A selected
                    // "" is returned as unassigned.
                    if (enumDropDown.SelectedValue == "")
                    {
						isValueAssigned = false;
						return null;
					}
					isValueAssigned = true;
					return enumDropDown.SelectedValue;

				}
				else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
				{
					DropDownList boolDropDown = (DropDownList)this.m_attrCtrlList[controlID];
					// "?" is the unassigned entry of a Boolean list. Any other value counts as
					// true only when it equals "true", ignoring case.
					if (boolDropDown.SelectedValue == "?")
					{
						isValueAssigned = false;
                        return null;
                    }
					isValueAssigned = true;
					return string.Equals(boolDropDown.SelectedValue, "true", StringComparison.OrdinalIgnoreCase);

                }
                else
                {
					TextBox attrTextBox = (TextBox)this.m_attrCtrlList[controlID];
					// An empty box counts as unassigned. The text is parsed against the type and
					// range with no current value.
					isValueAssigned = attrTextBox.Text.Length > 0;
                    bool useCurrentValue;
					object value;
					bool isChanged;
					AttrValueUpdateHelper.CheckAndGetAttrValueFromText(pAttrDef.AttrType.ValueType, pAttrDef.AttrType.RangeSpec,
						pAttrDef.AttrType, null, attrTextBox.Text, out useCurrentValue, out value, 
                        out isChanged);
					return value;
                }
            }
			return null;
        }

        /// <summary>
        /// Compares each attribute value of pObject with its control and returns one
        /// AttrValueUpdate per difference. Read-only attributes and attributes without a control
        /// are skipped.
        /// </summary>
        public AttrValueUpdate[] GetChangedAttributes(IObject pObject)
        {
            ArrayList updatedAttrs = new ArrayList();
			AttrValue[] pAttrValues = pObject.GetAttrValues();
            for (int i = 0; i < pAttrValues.Length; i++)
            {
				string controlID = pAttrValues[i].AttrDef.Id;
                if (!this.readOnlyAttr(pAttrValues[i].AttrDef) 
                    && this.m_attrCtrlList.Contains(controlID))
                {
                    if (pAttrValues[i].AttrDef.AttrType.ValueType == AttrValueType.Enum
                        || this.useDropDown(pAttrValues[i].AttrDef.AttrType))
                    {
                        DropDownList enumDropDown = (DropDownList) this.m_attrCtrlList[controlID];
                        if (!m_pAppConfig.ReferenceValueLists.ContainsKey(pAttrValues[i].AttrDef.AttrType.Name)
                            || m_pAppConfig.ReferenceValueLists[pAttrValues[i].AttrDef.AttrType.Name].MultiSelect == false)
                        {
                            // A single-select list changes when the stored string differs from the
                            // selection. A selected "" gives an update marked as unassigned.
                            if ((string)pAttrValues[i].Value != enumDropDown.SelectedValue)
                        {
                                updatedAttrs.Add(
                                    new AttrValueUpdate(
                                        pAttrValues[i].AttrDef,
                                        pAttrValues[i].Value,
                                        enumDropDown.SelectedValue,
                                        pAttrValues[i].IsValueAssigned,
                                        enumDropDown.SelectedValue != ""));
                            }
                        }
                        else
                        {
                            // A multi-select value is read from the raw form field, where repeated
                            // values arrive joined by commas. Both sides are compared as sorted
                            // lists. Example: stored "b,a" against posted "a,b" gives no update.
                            // Posted "a,c" gives the update "a,c".
                            string[] newValues 
                                = (Page.Request.Form[enumDropDown.UniqueID] ?? "").
                                    Split(new[] { "," }, 
                                    StringSplitOptions.RemoveEmptyEntries);
                            string[] oldValues = ((string)pAttrValues[i].Value ?? "").
                                Split(new[] { "," },
                                    StringSplitOptions.RemoveEmptyEntries);
                            if(
                                !newValues.OrderBy(v => v).SequenceEqual(oldValues.OrderBy(v => v)))
                            {
                                    updatedAttrs.Add(
                                        new AttrValueUpdate(
                                            pAttrValues[i].AttrDef,
                                            pAttrValues[i].Value,
                                            string.Join(",", newValues),
                                            pAttrValues[i].IsValueAssigned,
                                            newValues.Any()));
                                }
                            }
                    }
                    else if (pAttrValues[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
						DropDownList boolDropDown = (DropDownList)this.m_attrCtrlList[controlID];
                        // A Boolean changes when its assigned state or its value differs from the
                        // list.
                        if (pAttrValues[i].IsValueAssigned != (boolDropDown.SelectedValue != "?")
                            || ((bool)pAttrValues[i].Value != string.Equals(boolDropDown.SelectedValue, "true", StringComparison.OrdinalIgnoreCase)))
                        {
							updatedAttrs.Add(
								new AttrValueUpdate(
									pAttrValues[i].AttrDef,
									pAttrValues[i].Value,
									string.Equals(boolDropDown.SelectedValue, "true", StringComparison.OrdinalIgnoreCase),
									pAttrValues[i].IsValueAssigned,
									boolDropDown.SelectedValue != "?"));
						}
					}
					else
					{
						TextBox attrTextBox = (TextBox)this.m_attrCtrlList[controlID];
						bool isChanged = false;
						// The helper decides whether the text is a change. A null result is stored
						// as "" and marked as unassigned.
						object value = ParseValueUI2Model(pAttrValues[i], attrTextBox.Text, out isChanged);
						if (isChanged)
						{
							updatedAttrs.Add(
								new AttrValueUpdate(
									pAttrValues[i].AttrDef,
									pAttrValues[i].Value,
									value ?? "",
									pAttrValues[i].IsValueAssigned,
									value != null
									));
						}
					}

				}
			}
			var result = new AttrValueUpdate[updatedAttrs.Count];
            updatedAttrs.CopyTo(result);
			return result;
		}
		/// <summary>
		/// The button row is added last. Its cell is kept so UpdateRows can span it over the widest
		/// row, and sharing ValidationGroup makes a click run the validators of this control.
		/// </summary>
		private void addButton()
                    {
					TableRow buttonRow = new TableRow();
                    TableCell buttonCell = new TableCell();
                    this.buttonCtrl = new IceNetButton();
                    this.buttonCtrl.Text = this.m_buttonCaption;
                    this.buttonCtrl.CssClass = "ice_input";
					this.buttonCtrl.Click += this.onButtonCtrlClicked;
            this.buttonCtrl.ClickOnce = this.ClickOnce;
            this.buttonCtrl.ValidationGroup = this.ValidationGroup;
            buttonCell.CssClass = "ice_details";
			buttonCell.Controls.Add(this.buttonCtrl);
					buttonRow.Controls.Add(buttonCell);
					this.tblMain.Rows.Add(buttonRow);
            this.m_pButtonCell = buttonCell;
		}
		#endregion

		#region PostData
		/// <summary>
		/// Kept for callers of the older name. It does exactly what Save does.
		/// </summary>
		[Obsolete("Use the Save method instead.")]
		public void PostData(
			IObject pObject)
		{
			this.Save(pObject);
		}

		/// <summary>
		/// Writes the edited values into pObject: attribute changes when attributes are shown, then
		/// the name, then the attribute values, then the description.
		/// </summary>
		public void Save(
			IObject pObject)
		{
			AttrValueUpdate[] attributeUpdates;
			if (this.ShowAttributes)
			{
				attributeUpdates = this.GetChangedAttributes(pObject);
			}
			else
			{
				attributeUpdates = new AttrValueUpdate[0];
			}
			if (this.m_displayName)
			{
				// An empty name box falls back to the preset name when one is set. Otherwise the
				// box text, even if empty, becomes the name.
				if (String.IsNullOrEmpty(nameTextBox.Text) && !String.IsNullOrEmpty(m_presetName))
				{
					pObject.Name = m_presetName;
				}
				else
				{
					pObject.Name = nameTextBox.Text;
				}
			}

			pObject.SetAttrValues(AttrValueUpdateHelper.ConvertToAttrValue(attributeUpdates, true));

			if (m_displayDescr)
                    {
                        if (m_usesLongDescr)
                        {
                    pObject.SetAttrValue(m_longDescriptionAttrDef, Description);
                        }
				// The full text goes into the long description attribute when there is one.
				// Description is cut to MaxDescriptionLength, so a text 5 characters over the
				// limit keeps only its first MaxDescriptionLength characters.
				pObject.Description = Description.Length > ModelUtils.MaxDescriptionLength
				                      	? Description.Substring(0, ModelUtils.MaxDescriptionLength)
				                      	: Description;
			}
		}

		private void onButtonCtrlClicked(object sender, EventArgs e)
		{
			ButtonClickedEventHandler handler = (ButtonClickedEventHandler) Events[EventSubmitButtonClicked];
			if (handler != null)
			{
				// Subscribers get new ItemEventArgs, not the button's own arguments.
				handler(this, new ItemEventArgs());
			}
		}
		#endregion

		#region Validation and value helpers
		/// <summary>
		/// Server-only required-field check in the control's validation group. The attribute name
		/// in the message is HTML-encoded.
		/// </summary>
		protected RequiredFieldValidator CreateRequiredFieldValidator(string controlToValidate, string displayName)
		{
			RequiredFieldValidator validator = new RequiredFieldValidator();
			validator.ErrorMessage = WebTexts.MissingAttribute + ": " + Html(displayName) + "<br />";
			validator.CssClass = "ice_text_error";
			validator.Display = ValidatorDisplay.Dynamic;
			validator.ControlToValidate = controlToValidate;
			validator.EnableClientScript = false;
			validator.ValidationGroup = this.ValidationGroup;
			return validator;
		}

		protected CustomValidator CreateRequiredFieldBoolValidator(string controlToValidate, string displayName)
		{
			CustomValidator validator = new CustomValidator();
			validator.ErrorMessage = WebTexts.MissingAttribute + ": " + Html(displayName) + "<br />";
			validator.CssClass = "ice_text_error";
			validator.Display = ValidatorDisplay.Dynamic;
			validator.ControlToValidate = controlToValidate;
			validator.EnableClientScript = false;
			validator.ValidationGroup = this.ValidationGroup;
			// Only the "?" entry of a Boolean list fails. "true" and "false" both pass.
			validator.ServerValidate += (sender, args) => { args.IsValid = args.Value != "?"; };
			return validator;
		}

		/// <summary>
		/// These methods pass through to the shared parsing helper. RenderValueModel2UI is virtual
		/// so derived classes can change how values are shown.
		/// </summary>
		protected string RenderUnitModel2UI(IAttrDef pAttrDef)
		{
			return AttrValueParsingHelper.RenderUnitModel2UI(pAttrDef);
		}

		protected string RenderRangeModel2UI(IAttrDef pAttrDef)
		{
			return AttrValueParsingHelper.RenderRangeModel2UI(pAttrDef);
		}

		protected virtual string RenderValueModel2UI(AttrValue sAttrValue)
		{
			return AttrValueParsingHelper.RenderValueModel2UI(sAttrValue);
		}

		protected string GetSymbol(IAttrType pAttrType, object attrValue)
		{
			return AttrValueParsingHelper.GetSymbol(pAttrType, attrValue);
		}

		protected object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged)
		{
			return AttrValueParsingHelper.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
		}
		#endregion

        /// <summary>
        /// Raised in CreateChildControls after all rows exist and before UpdateRows, which suits
        /// handlers that add rows.
        /// </summary>
        public event EventHandler RenderingFinished;

		#region ctrl
		/// <summary>
		/// Lets handlers of RenderingFinished or CustomizableRowAdded reach the table directly.
		/// </summary>
		[Browsable(false)]
		public IceNetTable Table
		{
			get { return this.tblMain; }
		}

		/// <summary>
		/// Get the attribute Definition by the referring row
		/// </summary>
		/// <param name="pRow"></param>
		/// <returns></returns>
		public IAttrDef GetAttribute(TableRow pRow)
		{
			// Returns null for rows that hold no attribute, such as header, lock and button rows.
			if (CtrlRow2Attr.ContainsKey(pRow))
			{
				return CtrlRow2Attr[pRow];
			}
			return null;
		}
		/// <summary>
		/// Gets the picker cell associated with a given row
		/// </summary>
		/// <param name="pRow"></param>
		/// <returns></returns>
		public TableCell CreateOrGetPickerCell(TableRow pRow)
		{
            // Throws KeyNotFoundException for a row that has no picker cell, for example a header
            // row or a read-only attribute row when the edit column is built in.
            if (this.ReadOnly)
            {
                throw new ApplicationException(
                    "Can't create picker cells for a read only control.");
            }
			// Without the built-in edit column, every data row gets a picker cell on the first
			// call, inserted before or after the unit cell. Later calls skip rows that already
			// have a picker cell.
			if (!this.HasEditColumn)
			{
				foreach (TableRow dataRow in this.CtrlRow2Attr.Keys)
                {
					if (m_pPickerCellDictionary.ContainsKey(dataRow))
					{
						continue;
					}
					TableCell pickerCell = new IceNetTableCell("ice_details_edit");
					int index = -1;
					if (m_displayUnit)
                    {
						index = dataRow.Cells.Count;
					}
                    else
					{
						index = dataRow.Cells.Count;
                    }
					dataRow.Cells.AddAt(index, pickerCell);
					m_pPickerCellDictionary[dataRow] = pickerCell;
				}
			}
			return m_pPickerCellDictionary[pRow];
		}

		/// <summary>
		/// Gets the value control associated with a given row
		/// </summary>
		/// <param name="pRow"></param>
		/// <returns></returns>
		public Control GetValueControl(TableRow pRow)
		{
			// Expects an attribute row, since a null from GetAttribute would fail on Id.
			string id = this.GetAttribute(pRow).Id;
			if (m_attrCtrlList.Contains(id))
			{
				return (Control) this.m_attrCtrlList[id];
			}
			return null;
		}

		[Browsable(false)]
		public int InsertNewRowsAt
		{
			get
			{
				// The index just before the button row when there is one. Example: 8 rows in edit
				// mode with DisplayButton give 7.
				int ret = tblMain.Rows.Count;
				if (!ReadOnly && DisplayButton)
					ret--;
				return ret;
			}
		}
		public string TypeName
		{
			// Needs ObjType to be set.
			get { return m_pObjType.Name; }
		}
		#endregion

        #region Data
        /// <summary>
        /// Exists only in edit mode. It collects the validators of the name and of required
        /// attributes.
        /// </summary>
        private PlaceHolder m_pValidatorPlaceholder;
        protected IceNetTable tblMain;
        private IObject m_pObject;
        private IObjType m_pObjType;
        /// <summary>
        /// Maps attribute definition Id to the control built for it. It is recreated on every
        /// build.
        /// </summary>
        private Hashtable m_attrCtrlList;
        protected Dictionary<AttrDefSpec, object> m_pPredefinedAttributes;
        protected string m_predifinedName;
        /// <summary>
        /// Shared by Name, PredefinedName and the name fallback in Save.
        /// </summary>
        private string m_presetName;
        private GenericCollectionBase<AttrDefSpec> m_pExcludedAttributes;
        private GenericCollectionBase<AttrDefSpec> m_pReadOnlyAttributes;
        private GenericCollectionBase<AttrDefSpec> m_pRequiredAttributes;
        private GenericCollectionBase<AttrDefSpec> m_pCustomAttributes;
		private string m_title;
		/// <summary>
		/// Keyed by the ID of the value control each calendar belongs to.
		/// </summary>
		protected Dictionary<string, DhtmlCalendar> m_pCalendarControls;
        protected bool m_dateAttributesChecked = false;
        protected bool m_hasDateAttributes = false;
		protected TableCell m_pTitleCell;
        protected String m_alternativeTitleTypeHtml;
        protected String m_alternativeTitleNameHtml;
        protected String m_alternativeLabelName;
        protected String m_alternativeLabelDescription;
        protected bool m_titleAdded;
        protected TableCell m_pButtonCell;
        /// <summary>
        /// Maps an attribute row to its picker cell, whether AddTableRow added it or
        /// CreateOrGetPickerCell did.
        /// </summary>
        protected Dictionary<TableRow, TableCell> m_pPickerCellDictionary;
        protected DropDownList lbxTypes;
        private Label typesLabel;
        private TextBox nameTextBox;
        private Label nameLabel;
        private TextBox descrTextBox;
        private Label descrLabel;
        private IceNetButton buttonCtrl;
        private TemplateOwner m_pTitleControlsContainer;
        private ITemplate m_pTitleControlContainer;
        /// <summary>
        /// Set by the ObjType setter when the type has a long description attribute. It switches
        /// off the length check and makes Save write the full text.
        /// </summary>
        private bool m_usesLongDescr = false;
        private IAttrDef m_longDescriptionAttrDef;
        private bool m_bEnableEmptyEnumerations = true;
        private bool m_bAcceptCommaAsFloatingPoint = false;
        private bool m_bShowAttributes = false;
        private bool m_showBulkAttrsAsMultiline = false;
        private bool m_displayType = false;
		private bool m_bSortTypes = false;
        private bool m_readOnly = false;
        private bool m_showCreatedInfo = false;
        private bool m_showChangedInfo = false;
        private bool m_showLockStatus = false;
		private bool m_bUseLockStatusColor = false;
		private ApplicationConfig m_pAppConfig;
        private bool m_bAutoPostBackOnObjTypeChange;
        private bool m_displayIdControl = false;
		private IObjType[] m_pobjtypes;
		private IObjType m_preselectObjtype;
		/// <summary>
		/// Maps each attribute row to its definition, for GetAttribute, GetValueControl and
		/// CreateOrGetPickerCell.
		/// </summary>
		private Dictionary<TableRow, IAttrDef> CtrlRow2Attr;
        #endregion

		#region class
        /// <summary>
        /// Plain container for the instantiated title template. ToolboxItem(false) keeps it out of
        /// the designer toolbox.
        /// </summary>
        [ToolboxItem(false)]
        public class TemplateOwner : WebControl
        {
        }

		/// <summary>
		/// Orders types by DisplayName with CompareTo, putting null entries last. Example: [null,
		/// B, A] sorts to [A, B, null].
		/// </summary>
		private class SortObjTypeByDisplayNameComparer : IComparer
		{
			public int Compare(
				object pFirst,
				object pSecond)
			{
				IObjType first = (IObjType) pFirst;
				IObjType second = (IObjType) pSecond;
				if (first == null)
				{
					return 1;
				}
				if (second == null)
				{
					return -1;
				}
				return first.DisplayName.CompareTo(second.DisplayName);
			}
		}
		#endregion
	}
}
