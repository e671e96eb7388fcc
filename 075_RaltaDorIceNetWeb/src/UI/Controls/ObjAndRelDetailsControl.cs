/*
 * Extends the object details form with a section for one relationship: a title row, an optional
 * description field and one row per relationship attribute, either editable or read-only.
 * CreateChildControls inserts these rows into the inherited tblMain table and records each
 * attribute's control in a hashtable keyed by attribute Id. On the first request, or on every
 * request in read-only mode, the Load handler fills those controls from the relationship's stored
 * values or, when there is no relationship, from predefined values. Save later reads the same
 * controls back, turns changed entries into update records, and writes them and the description
 * onto the relationship the caller passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// A control just like ObjectDetailsControl, but additionally it displays the attributes
    /// of a relationship also.
    /// </summary>
    public class ObjAndRelDetailsControl : ObjectDetailsControl, IObjectAttributesControl
    {
        /// <summary>
        /// Set through the Relationship property or the matching constructor; when null, OnLoad
        /// fills the relationship section from predefined attribute values instead of stored ones.
        /// </summary>
        private IRelationship m_pRelationship;
        /// <summary>
        /// Source of the attribute definitions for rendering, filling and date detection; set
        /// directly by the RelType constructor or taken from the relationship by the Relationship
        /// setter.
        /// </summary>
        private IRelType m_pRelType;
        /// <summary>
        /// Only one of the text box and the label is created, depending on ReadOnly, and only when
        /// the description is shown.
        /// </summary>
        private TextBox m_pRelDescrTextBox;
        private Label m_pRelDescrLabel;
        /// <summary>
        /// Maps an attribute definition Id to the DropDownList, TextBox or Label created for it;
        /// filled during CreateChildControls and read by the fill methods and
        /// PostRelationshipAttributes, so those need the child controls to exist first.
        /// </summary>
        private Hashtable m_pRelAttrControls;
        private bool m_showRelAttrs = true;
        private string m_relTitle = "Relationship";
        private bool m_showRelDescr = true;
        /// <summary>
        /// Every constructor creates this list, so it is never null; callers add entries to it, and
        /// those entries are read while the rows are built.
        /// </summary>
        private List<AttrDefSpec> m_requiredRelationshipAttributes;
        /// <summary>
        /// Stays null until assigned; null means no relationship attribute is excluded.
        /// </summary>
        private List<AttrDefSpec> m_excludedRelationshipAttributes;
        /// <summary>
        /// Kept so its column span can be widened once all rows exist and the widest row is known.
        /// </summary>
        private TableCell m_relTitleCell;

        /// <summary>
        /// Simple constructor without predefined Relationship and RelType.
        /// </summary>
        public ObjAndRelDetailsControl()
        {
            // Only the required list is created; the excluded list stays null until a caller sets
            // it.
            m_requiredRelationshipAttributes = new List<AttrDefSpec>();
            // Each constructor wires the same Load handler, so the fill logic runs whichever
            // constructor is used.
            Load += new EventHandler(OnLoad);
        }

        /// <summary>
        /// Creates an ObjAndRelDetailsControl with a predefined Relationship.
        /// </summary>
        /// <param name="pObject">IObject</param>
        /// <param name="pRelationship">IRelationship</param>
        public ObjAndRelDetailsControl(IObject pObject, IRelationship pRelationship)
            : base(pObject)
        {
            // The Relationship setter also copies the relationship's RelType, so the attribute
            // definitions are available for rendering.
            Relationship = pRelationship;
            m_requiredRelationshipAttributes = new List<AttrDefSpec>();
            Load += new EventHandler(OnLoad);
        }

        /// <summary>
        /// Creates an ObjAndRelDetailsControl with a predefined RelType.
        /// </summary>
        /// <param name="pObjType">IObjType</param>
        /// <param name="pRelType">IRelType</param>
        public ObjAndRelDetailsControl(IObjType pObjType, IRelType pRelType)
            : base(pObjType)
        {
            // No relationship is given here, so OnLoad takes the predefined-values path.
            RelType = pRelType;
            m_requiredRelationshipAttributes = new List<AttrDefSpec>();
            Load += new EventHandler(OnLoad);
        }

        /// <summary>
        /// Loads values to the edit fields when the site is being called for the first time.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // Makes sure the hashtable of attribute controls and the description controls exist
            // before any value is written into them.
            EnsureChildControls();

            //When the form is rendered for the first time.
            if (!Page.IsPostBack || ReadOnly)
            {
                // The surrounding block runs on the first request and on every read-only request:
                // on an edit postback the inputs keep the user's entries through view state and
                // post data, and refilling them would overwrite those edits. With a relationship
                // its stored values are shown; otherwise predefined values are used.
                if (ShowRelationshipAttributes && m_pRelationship != null)
                {
                    FillInRelationshipValues();
                }
                else if (ShowRelationshipAttributes && m_pRelationship == null)
                {
                    // The override first calls the base version, so object attribute
                    // predefinitions are filled here too.
                    FillPredefinedAttributes();
                }

                //Write in Relationship description, if necessary.
                if (m_pRelationship != null)
                {
                    // Edit mode writes the raw description into the text box; read-only mode
                    // writes an HTML-encoded copy into the label.
                    if (!ReadOnly)
                    {
                        if (ShowRelationshipDescription)
                        {
                            m_pRelDescrTextBox.Text = m_pRelationship.Description;
                        }
                    }
                    else
                    {
                        if (ShowRelationshipDescription)
                        {
                            // Encoding happens before the newline replacement, so the inserted
                            // line breaks remain markup while any markup inside the description is
                            // shown as text.
                            m_pRelDescrLabel.Text = Html(m_pRelationship.Description).Replace("\n", "<br />");
                        }
                    }
                }
            }
        }

        #region Custom properties

        /// <summary>
        /// Gets or sets the Relationship.
        /// </summary>
        public IRelationship Relationship
        {
            get
            {
                return m_pRelationship;
            }
            set
            {
                m_pRelationship = value;
                // RelType is always taken from the assigned relationship, so the two stay
                // consistent.
                m_pRelType = value.RelType;
            }
        }

        /// <summary>
        /// Gets or sets the RelType.
        /// </summary>
        public IRelType RelType
        {
            get
            {
                return m_pRelType;
            }
            private set
            {
                // Private, so callers set the type only through a constructor or indirectly
                // through Relationship.
                m_pRelType = value;
            }
        }

        /// <summary>
        /// Gets or sets if relationship's attributes should be shown.
        /// </summary>
        public bool ShowRelationshipAttributes
        {
            get
            {
                return m_showRelAttrs;
            }
            set
            {
                // Read when child controls are built, when values are filled and in Save, so it
                // should be set before child controls are created and kept unchanged until Save.
                m_showRelAttrs = value;
            }
        }

        /// <summary>
        /// Gets or sets the title above relationship's attributes.
        /// </summary>
        public string RelationshipTitle
        {
            get
            {
                return m_relTitle;
            }
            set
            {
                // Placed HTML-encoded into the italic title row by RenderRelationshipDescription.
                m_relTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets if relationship's description should be shown.
        /// </summary>
        public bool ShowRelationshipDescription
        {
            get
            {
                return m_showRelDescr;
            }
            set
            {
                // When false, no description row is built and Save leaves the relationship's
                // description untouched.
                m_showRelDescr = value;
            }
        }

        /// <summary>
        /// Gets the required relationship attributes.
        /// </summary>
        public List<AttrDefSpec> RequiredRelationshipAttributes
        {
            get
            {
                // Entries are matched by AttrDefSpec equality while rows are built, so they must
                // be added before CreateChildControls runs. Only text-box attributes get the
                // required marker and validator.
                return m_requiredRelationshipAttributes;
            }
        }

        /// <summary>
        /// Gets or sets the excluded relationship attributes.
        /// </summary>
        public List<AttrDefSpec> ExcludedRelationshipAttributes
        {
            get
            {
                return m_excludedRelationshipAttributes;
            }
            set
            {
                // Consulted when rows are rendered and when values are filled; an excluded
                // attribute also gets no control, so PostRelationshipAttributes never updates it.
                m_excludedRelationshipAttributes = value;
            }
        }
        #endregion

        #region Internal helpers

        /// <summary>
        /// Indicates whether datetime-attributes exist.
        /// </summary>
        protected override bool HasDateTimeAttributes
        {
            get
            {
                // The result is cached in inherited fields, so the attribute definitions are
                // scanned only once per control instance.
                if (!m_dateAttributesChecked)
                {
                    // Object attributes are checked first; finding a single DateTime attribute
                    // ends the scan.
                    foreach (IAttrDef pAttrDef in ObjType.GetAttrDefs(true))
                    {
                        if (pAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                        {
                            m_hasDateAttributes = true;
                            break;
                        }
                    }

                    // only check for rel attrs, if none for object attrs were found
                    if (!m_hasDateAttributes)
                    {
                        // Relationship attributes count too, because their rows also need the
                        // date-picker column; this requires RelType to be set.
                        foreach (IRelAttrDef pRelAttrDef in RelType.GetAttrDefs())
                        {
                            if (pRelAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                            {
                                m_hasDateAttributes = true;
                                break;
                            }
                        }
                    }

                    // Marked as checked even when nothing was found, so a false result is cached
                    // as well.
                    m_dateAttributesChecked = true;
                }

                return m_hasDateAttributes;
            }
        }

        /// <summary>
        /// Creates dynamically the control's structure.
        /// </summary>
        protected override void CreateChildControls()
        {
            // The base builds tblMain with the object rows first; the relationship rows are
            // inserted into it afterwards.
            base.CreateChildControls();

            // Without either value no relationship rows can be built, so only a message is added
            // and the column and styling steps below are skipped.
            if (m_pRelationship == null && m_pRelType == null)
            {
                this.Controls.Add(new LiteralControl("Relationship or RelType has to be set"));
                return;
            }

            // Recreated on each build, so it holds only the controls of the current page cycle.
            m_pRelAttrControls = new Hashtable();

            // Title and description rows are created before the attribute rows; because every
            // insert goes to the same end position, they appear above the attributes.
            RenderRelationshipDescription();

            if (ShowRelationshipAttributes)
            {
                RenderRelationshipAttributes();
            }

            // Column spans are set only now, because the date-picker and unit cells added per row
            // decide how wide the widest row is. UpdateRows is overridden to do nothing, so this
            // method alone sets the spans.
            m_relTitleCell.ColumnSpan = tblMain.GetMaximumCellsPerRow();

            // The inherited button cell exists only in edit mode with DisplayButton set, and it is
            // stretched over all columns.
            if (!ReadOnly && DisplayButton)
            {
                m_pButtonCell.ColumnSpan = tblMain.GetMaximumCellsPerRow();
            }

            // With a title row, the title is stretched across the table; otherwise the first row
            // is filled up with edit-style cells, and their top border is removed when no Title is
            // set.
            if (m_pTitleCell != null)
            {
                m_pTitleCell.ColumnSpan = tblMain.GetMaximumCellsPerRow();
            }
            else
            {
                TableCell[] firstRowCells;
                tblMain.FillUpRows("ice_details_edit", 0, 1, out firstRowCells);

                if (string.IsNullOrEmpty(Title))
                {
                    foreach (TableCell safecell1 in firstRowCells)
                    {
                        safecell1.Style["border-top"] = "none";
                    }
                }
            }

            TableCell[] restCells;
            // Row 0 is handled above, so filling starts at row 1. The count covers all remaining
            // rows in read-only mode and all but the last row in edit mode: for example, with 8
            // rows it covers 7 rows in read-only mode and 6 in edit mode.
            tblMain.FillUpRows("ice_details_edit", 1, ReadOnly ? (tblMain.Rows.Count - 1) : (tblMain.Rows.Count - 2), out restCells);

            // add bold border around right cells
            tblMain.AddCssSuffixForLastCells(
                "_lastcolumn",
                0,
                ReadOnly ? tblMain.Rows.Count : tblMain.Rows.Count - 1);
        }

        /// <summary>
        /// Updates the td-colspan-attributes of the current table rows
        /// that are considered by the table column structure.
        /// </summary>
        protected override void UpdateRows()
        {
            // nothing to do here
        }

        /// <summary>
        /// Creates the title row and, if shown, the control for the relationship description.
        /// </summary>
        private void RenderRelationshipDescription()
        {
            TableRow pRow = new TableRow();

            // The row is inserted at Rows.Count in read-only mode (appended) and at Rows.Count - 1
            // in edit mode, so the existing last row stays last. For example, with 6 rows in edit
            // mode the new row goes to index 5 and the old last row moves to index 6.
            tblMain.Rows.AddAt(ReadOnly ? tblMain.Rows.Count : tblMain.Rows.Count - 1, pRow);
            TableCell pRTitleCell = new TableCell();
            pRTitleCell.CssClass = "ice_details";
            // Starts with a span of 2 (label and value); CreateChildControls widens it later.
            pRTitleCell.ColumnSpan = 2;
            pRTitleCell.Font.Italic = true;
            pRTitleCell.Text = Html(m_relTitle);
            pRTitleCell.Style[HtmlTextWriterStyle.BackgroundColor] = "rgb(238,238,238)";
            pRow.Cells.Add(pRTitleCell);
            m_relTitleCell = pRTitleCell;

            // The description row is inserted just above the same last row as the title row, so it
            // lands after the title.
            if (ShowRelationshipDescription)
            {
                TableRow pDescriptionRow = new TableRow();
                tblMain.Rows.AddAt(ReadOnly ? tblMain.Rows.Count : tblMain.Rows.Count - 1, pDescriptionRow);
                TableCell pNameTitleCell = new TableCell();
                pNameTitleCell.CssClass = "ice_details";
                pNameTitleCell.Text = Html(IceNetTexts.Description);
                pDescriptionRow.Cells.Add(pNameTitleCell);
                TableCell pNameCell = new TableCell();
                pNameCell.CssClass = "ice_details_edit";
                pDescriptionRow.Cells.Add(pNameCell);

                if (!ReadOnly)
                {
                    m_pRelDescrTextBox = new TextBox();
                    m_pRelDescrTextBox.CssClass = "ice_input";
                    // A fixed ID lets the validator find the text box through ControlToValidate.
                    m_pRelDescrTextBox.ID = "reldescrtextbox";
                    m_pRelDescrTextBox.TextMode = TextBoxMode.MultiLine;
                    m_pRelDescrTextBox.Style["width"] = "20em";
                    m_pRelDescrTextBox.Style["height"] = "100px";
                    pNameCell.Controls.Add(m_pRelDescrTextBox);
                    RegularExpressionValidator pMaxLenRegexVal = new RegularExpressionValidator();
                    pMaxLenRegexVal.ID = "maxLengthValidator";
                    pMaxLenRegexVal.ControlToValidate = m_pRelDescrTextBox.ID;
                    pMaxLenRegexVal.SetFocusOnError = true;
                    // [\S\s] matches any character including newlines, so the pattern accepts from
                    // 0 up to MaxDescriptionLength characters of any kind, and one character more
                    // fails. An empty box passes, because a regular expression validator does not
                    // check empty input.
                    pMaxLenRegexVal.ValidationExpression = "^([\\S\\s]{0," + ModelUtils.MaxDescriptionLength.ToString() + "})$";
                    pMaxLenRegexVal.ErrorMessage = WebTexts.MaximumNumberOfCharacters(ModelUtils.MaxDescriptionLength);
                    pNameCell.Controls.Add(new LiteralControl("<br/>"));
                    pNameCell.Controls.Add(pMaxLenRegexVal);
                }
                else
                {
                    // Read-only mode shows the description as bold label text, which OnLoad fills
                    // in.
                    m_pRelDescrLabel = new Label();
                    m_pRelDescrLabel.ID = "reldescrlabel";
                    m_pRelDescrLabel.Style["font-weight"] = "bold";
                    pNameCell.Controls.Add(m_pRelDescrLabel);
                }
            }
        }

        /// <summary>
        /// Checks whether the given attribute type is excluded.
        /// </summary>
        /// <param name="pAttrDef">Attribute</param>
        /// <returns>True, if the attribute is not excluded; False otherwise</returns>
        private bool IsUsedRelationshipAttribute(IRelAttrDef pAttrDef)
        {
            // Defaults to used, so a null or empty exclusion list shows every attribute.
            bool bIsUsedRelAttrDef = true;

            // Membership relies on AttrDefSpec equality, so a new spec built from the definition
            // must compare equal to the stored entries.
            if (ExcludedRelationshipAttributes != null &&
               ExcludedRelationshipAttributes.Contains(new AttrDefSpec(pAttrDef)))
            {
                bIsUsedRelAttrDef = false;
            }

            return bIsUsedRelAttrDef;
        }

        /// <summary>
        /// Creates the control for the attributes of relationship.
        /// </summary>
        private void RenderRelationshipAttributes()
        {
            // The control type depends on the mode and the value type: a dropdown for Enum and
            // Bool, a text box for other types, and a label in read-only mode. Each control ID is
            // relattr_ followed by the attribute Id.
            foreach (IRelAttrDef pAttrDef in RelType.GetAttrDefs())
            {
                if (IsUsedRelationshipAttribute(pAttrDef))
                {
                    // Hashtable.Add throws on a duplicate key, so attribute Ids must be unique
                    // within the RelType.
                    string key = pAttrDef.Id;

                    if (!ReadOnly)
                    {
                        //Big part of the function depends on whether it is a enum-attribute.
                        if (pAttrDef.AttrType.ValueType == AttrValueType.Enum)
                        {
                            // The inherited GetEnumList supplies the dropdown for this attribute
                            // type.
                            DropDownList pList = GetEnumList(pAttrDef.AttrType);
                            pList.ID = "relattr_" + pAttrDef.Id;
                            AddRelAttrRow(pList, pAttrDef);
                            m_pRelAttrControls.Add(key, pList);
                        }
                        else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            // Three choices: ? marks an unassigned value, and true and false are
                            // the stored states. FillInRelationshipValues and
                            // PostRelationshipAttributes rely on exactly these item values.
                            DropDownList pList = new DropDownList();
                            pList.ID = "relattr_" + pAttrDef.Id;
                            pList.Items.Add(new ListItem("?", "?"));
                            pList.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
                            pList.Items.Add(new ListItem(IceNetTexts.No, "false"));
                            AddRelAttrRow(pList, pAttrDef);
                            m_pRelAttrControls.Add(key, pList);
                        }
                        else
                        {
                            TextBox pText = new TextBox();
                            pText.ID = "relattr_" + pAttrDef.Id;
                            // Registered before AddRelAttrRow, which looks the text box up in the
                            // hashtable to wire its server validator; with the two lines reversed,
                            // the lookup would return null and the helper would get no text box.
                            m_pRelAttrControls.Add(key, pText);
                            AddRelAttrRow(pText, pAttrDef);
                        }
                    }
                    else
                    {
                        Label pLabel = new Label();
                        pLabel.ID = "relattr_" + pAttrDef.Id;
                        pLabel.Style["font-weight"] = "bold";
                        m_pRelAttrControls.Add(key, pLabel);
                        AddRelAttrRow(pLabel, pAttrDef);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row with attributes of relationships to the control.
        /// </summary>
        /// <param name="pControl">The rendered control.</param>
        /// <param name="pAttrDef">Attribute Definition</param>
        private void AddRelAttrRow(WebControl pControl, IRelAttrDef pAttrDef)
        {
            IAttrType pAttrType = pAttrDef.AttrType;
            TableRow pRow = new TableRow();
            // The attribute's description becomes a hover tooltip for the whole row.
            pRow.Attributes["title"] = Html(ModelUtils.GetDescription(pAttrDef));
            // Uses the same insert position as the other relationship rows, keeping the edit-mode
            // last row at the end.
            tblMain.Rows.AddAt(ReadOnly ? tblMain.Rows.Count : tblMain.Rows.Count - 1, pRow);

            //Display value on the left.
            TableCell pDisplayCell = new TableCell();
            pDisplayCell.CssClass = "ice_details";
            pDisplayCell.Text = Html(ModelUtils.GetDisplayName(pAttrDef));
            pRow.Cells.Add(pDisplayCell);

            //Name cell.
            TableCell pNameCell = new TableCell();
            pRow.Cells.Add(pNameCell);

            // Labels get the plain details style; inputs get the input style, a fixed width and
            // the edit cell style.
            if (!(pControl is Label))
            {
                pControl.CssClass = "ice_input";
                pControl.Style["width"] = "20em";
                pNameCell.CssClass = "ice_details_edit";
            }
            else
            {
                pNameCell.CssClass = "ice_details";
            }

            pNameCell.Controls.Add(pControl);

            // Only text boxes get a server validator and a possible required marker; dropdown
            // values come from fixed items.
            if (pControl is TextBox)
            {
                CustomValidator pValidator = new CustomValidator();
                pValidator.ControlToValidate = pControl.ID;
                pValidator.ErrorMessage = "<br /><span class=\"ice_text_error\">" + WebTexts.InvalidAttributeValue + "</span>";
                pValidator.ID = "relattrvalidator_" + IceNetWebControl.Url(pAttrDef.Id);
                pValidator.EnableClientScript = false; //validation only server-side => prevent overriding of valid states
                
                pValidator.Display = ValidatorDisplay.Dynamic; // don't reserve area for error messages 
                // the following event will occur when validation fails.
                AttributesValidateHelper helper = new AttributesValidateHelper(
                    pAttrDef.AttrType,
                    "",
                    (TextBox)m_pRelAttrControls[pAttrDef.Id],
                    pAttrDef.StorageType);
                // The helper checks the entered text against the attribute type and storage type
                // when the page validates.
                pValidator.ServerValidate += helper.Validate;
                // This checks the required relationship attribute list.
                if (RequiredRelationshipAttributes.Contains(new AttrDefSpec(pAttrDef)))
                {
                    // A cell with child controls renders them instead of its Text, so the display
                    // name is repeated in the literal with a red asterisk appended.
                    pDisplayCell.Controls.Add(new LiteralControl(pDisplayCell.Text
                        + "<span class=\"ice_text_error\">*</span>"));
                    // The inherited CreateRequiredFieldValidator makes the text box mandatory and
                    // is given the attribute's display name.
                    pDisplayCell.Controls.Add(CreateRequiredFieldValidator(pControl.ID, ModelUtils.GetDisplayName(pAttrDef)));
                }
                pNameCell.Controls.Add(pValidator);
            }

            // When any date attribute exists, every edit row gets an extra cell so the columns
            // line up; only DateTime rows put a calendar into it.
            if (HasDateTimeAttributes && !ReadOnly)
            {
                IceNetTableCell pDatepickerCell = new IceNetTableCell("ice_details_edit");
                pRow.Cells.Add(pDatepickerCell);

                if (pAttrType.ValueType == AttrValueType.DateTime)
                {
                    // The calendar is stored in an inherited map keyed by the input control's ID,
                    // which ties it to its text box.
                    DhtmlCalendar pCalendar = new DhtmlCalendar();
                    pDatepickerCell.Controls.Add(pCalendar);

                    // save control for later retrieve
                    m_pCalendarControls[pControl.ID] = pCalendar;
                }

                // The picker cell is recorded per row in an inherited dictionary, including rows
                // without a calendar.
                m_pPickerCellDictionary[pRow] = pDatepickerCell;
            }

            if (DisplayUnit)
            {
                // A unit cell is added only when the unit text is non-empty, so rows can differ in
                // cell count; this is why spans are computed after all rows exist.
                string unitText = RenderUnitModel2UI(pAttrDef);
                if (!string.IsNullOrEmpty(unitText))
                {
                    TableCell pUnitCell = new IceNetTableCell("ice_details_edit");
                    pRow.Cells.Add(pUnitCell);
                    pUnitCell.Text = Html(unitText);
                }
            }
        }

        /// <summary>
        /// Fills the edit form with values, when the site is being called for the first time.
        /// </summary>
        private void FillInRelationshipValues()
        {
            // Iterates the relationship's stored values rather than the definitions; a value whose
            // attribute is excluded has no control and is skipped.
            RelAttrValue[] aRelAttrs = m_pRelationship.GetAttrValues();

            for (int i = 0; i < aRelAttrs.Length; i++)
            {
                if (IsUsedRelationshipAttribute(aRelAttrs[i].AttrDef))
                {
                    string key = aRelAttrs[i].AttrDef.Id;

                    //The big part of the function here is dependend on
                    //the type of control.
                    if (!ReadOnly)
                    {
                        if (aRelAttrs[i].AttrDef.AttrType.ValueType == AttrValueType.Enum)
                        {
                            // Enum types without any values are left alone.
                            if (aRelAttrs[i].AttrDef.AttrType.GetEnumValues().Length > 0)
                            {
                                DropDownList pList = (DropDownList)m_pRelAttrControls[key];

                                // An empty value, or one not among the items, is skipped because
                                // setting SelectedValue to a value missing from the list throws;
                                // the list then keeps its default selection.
                                if ((string)aRelAttrs[i].Value != "" &&
                                   DropDownListContainsValue(pList, (string)aRelAttrs[i].Value))
                                {
                                    pList.SelectedValue = (string)aRelAttrs[i].Value;
                                }
                            }
                        }
                        else if (aRelAttrs[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            DropDownList pList = (DropDownList)m_pRelAttrControls[key];

                            // An unassigned value selects ? rather than false.
                            if (aRelAttrs[i].IsValueAssigned)
                            {
                                pList.SelectedValue = (bool)aRelAttrs[i].Value ? "true" : "false";
                            }
                            else
                            {
                                pList.SelectedValue = "?";
                            }
                        }
                        else
                        {
                            ((TextBox)m_pRelAttrControls[key]).Text = RenderValueModel2UI(aRelAttrs[i]);
                        }
                    }
                    else
                    {
                        // Read-only values are HTML-encoded, and the parent cell gets word-break
                        // so long values without spaces wrap inside the table.
                        Label pLabel = (Label)m_pRelAttrControls[key];
                        Control parent = pLabel.Parent;
                        if (parent != null && parent is TableCell)
                        {
                            ((TableCell)parent).Style.Add("word-break", "break-all");
                        }
                        
                        pLabel.Text = Html(RenderValueModel2UI(aRelAttrs[i]));
                    }
                }
            }
        }

        /// <summary>
        /// Fills in predefined attributes
        /// </summary>
        protected override void FillPredefinedAttributes()
        {
            // The base version fills the object attribute predefinitions first; this loop adds the
            // relationship ones from the same inherited m_pPredefinedAttributes dictionary, keyed
            // by AttrDefSpec.
            base.FillPredefinedAttributes();

            IRelAttrDef[] attrDefs = RelType.GetAttrDefs();
            for (int i = 0; i < attrDefs.Length; i++)
            {
                string key = attrDefs[i].Id;

                // Only attributes that are in use and have a predefined entry are touched; all
                // others keep their empty controls.
                if (IsUsedRelationshipAttribute(attrDefs[i]) &&
                    m_pPredefinedAttributes.ContainsKey(new AttrDefSpec(attrDefs[i])))
                {
                    object value = m_pPredefinedAttributes[new AttrDefSpec(attrDefs[i])];

                    //The big part of the function here is dependend on
                    //the type of control.
                    if (!ReadOnly)
                    {
                        if (attrDefs[i].AttrType.ValueType == AttrValueType.Enum)
                        {
                            if (attrDefs[i].AttrType.GetEnumValues().Length > 0)
                            {
                                DropDownList pList = (DropDownList)m_pRelAttrControls[key];

                                if ((string)value != "" &&
                                   DropDownListContainsValue(pList, (string)value))
                                {
                                    pList.SelectedValue = (string)value;
                                }
                            }
                        }
                        else if (attrDefs[i].AttrType.ValueType == AttrValueType.Bool)
                        {
                            DropDownList pList = (DropDownList)m_pRelAttrControls[key];
                            // The predefined value must be a bool here, and no unassigned choice
                            // is made: a predefinition always selects true or false.
                            pList.SelectedValue = (bool)value ? "true" : "false";
                        }
                        else
                        {
                            ((TextBox)m_pRelAttrControls[key]).Text = RenderValueModel2UI(new RelAttrValue(attrDefs[i], value, true));
                        }
                    }
                    else
                    {
                        Label pLabel = (Label)m_pRelAttrControls[key];
                        Control parent = pLabel.Parent;
                        if (parent != null && parent is TableCell)
                        {
                            ((TableCell)parent).Style.Add("word-break", "break-all");
                        }
                        
                        // A RelAttrValue marked as assigned wraps the predefined value, so the
                        // same rendering helper used for stored values formats it.
                        pLabel.Text = Html(RenderValueModel2UI(new RelAttrValue(attrDefs[i], value, true)));
                    }
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Stores changes in the database.
        /// </summary>
        /// <param name="pObject">IObject</param>
        /// <param name="pRelationship">IRelationship</param>
        /// <remarks>
        /// Method is obsolete because forms may change the data in the form on every postback (due to validation),
        /// so it's not allowed to write data only on a specific event like this one.
        /// </remarks>
        [Obsolete("Use the Save method instead.")]
        public void PostData(IObject pObject, IRelationship pRelationship)
        {
            // Forwards to Save unchanged.
            Save(pObject, pRelationship);
        }
        /// <summary>
        /// Speichert das Relationship in der IceNet-DB ab.
        /// </summary>
        /// <param name="pRelationship">IRelationship</param>
        /// <exception cref="Exception">Wenn Datenbankzugriff nicht möglich war.</exception>
        public void Save(IObject pObject, IRelationship pRelationship)
        {
            // The object is saved first through the base Save; the relationship changes follow.
            Save(pObject);

            RelAttrValueUpdate[] RelAttrUpdates;

            // When attributes are hidden no controls exist, so an empty update list is used.
            if (ShowRelationshipAttributes)
            {
                RelAttrUpdates = PostRelationshipAttributes(pRelationship);
            }
            else
            {
                RelAttrUpdates = new RelAttrValueUpdate[0];
            }

            if (ShowRelationshipDescription)
            {
                // Relies on edit mode, since the text box is created only when ReadOnly is false.
                pRelationship.Description = m_pRelDescrTextBox.Text;
            }

            // Called even when there are no attribute updates.
            pRelationship.SetAttrValues(AttrValueUpdateHelper.ConvertToAttrValue(RelAttrUpdates, true));
        }

        /// <summary>
        /// Posts data relevant for relationship.
        /// </summary>
        /// <param name="pRelationship">IRelationship</param>
        private RelAttrValueUpdate[] PostRelationshipAttributes(IRelationship pRelationship)
        {
            // Collects only attributes whose control value differs from the stored one, so
            // unchanged attributes produce no update.
            ArrayList auPdates = new ArrayList();
            RelAttrValue[] aRelAttrs = pRelationship.GetAttrValues();

            for (int i = 0; i < aRelAttrs.Length; i++)
            {
                string key = aRelAttrs[i].AttrDef.Id;

                // Excluded attributes have no control and are never updated.
                if (m_pRelAttrControls.Contains(key))
                {
                    //The big part of this function depends on whether it is a enum-attribute.
                    if (aRelAttrs[i].AttrDef.AttrType.ValueType == AttrValueType.Enum)
                    {
                        if (aRelAttrs[i].AttrDef.AttrType.GetEnumValues().Length > 0)
                        {
                            DropDownList pList = (DropDownList)m_pRelAttrControls[key];

                            // The update records the old and new value plus the old and new
                            // assigned state; an empty selection counts as unassigned.
                            if ((string)aRelAttrs[i].Value != pList.SelectedValue)
                            {
                                auPdates.Add(new RelAttrValueUpdate(
                                    aRelAttrs[i].AttrDef,
                                    aRelAttrs[i].Value,
                                    pList.SelectedValue,
                                    aRelAttrs[i].IsValueAssigned,
                                    pList.SelectedValue != ""));
                            }
                        }
                    }
                    else if (aRelAttrs[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        DropDownList pBoolList = (DropDownList)m_pRelAttrControls[key];

                        // Trace: a stored unassigned false with ? selected gives no change (false
                        // equals false on both tests). Selecting true changes both tests and is
                        // recorded as new value true, assigned.
                        if (aRelAttrs[i].IsValueAssigned != (pBoolList.SelectedValue != "?") ||
                            (bool)aRelAttrs[i].Value != string.Equals(pBoolList.SelectedValue, "true", StringComparison.OrdinalIgnoreCase))
                        {
                            auPdates.Add(new RelAttrValueUpdate(
                                aRelAttrs[i].AttrDef,
                                aRelAttrs[i].Value,
                                string.Equals(pBoolList.SelectedValue, "true", StringComparison.OrdinalIgnoreCase),
                                aRelAttrs[i].IsValueAssigned,
                                pBoolList.SelectedValue != "?"));
                        }
                    }
                    else
                    {
                        TextBox pText = (TextBox)m_pRelAttrControls[key];

                        bool changed = false;
                        // The helper parses the text according to the old value's type and reports
                        // whether it differs; a null result means the box was cleared, which is
                        // stored as empty and unassigned.
                        object newvalue = ParseValueUI2Model(aRelAttrs[i], pText.Text, out changed);
                        if (changed)
                        {
                            auPdates.Add(new RelAttrValueUpdate(
                                aRelAttrs[i].AttrDef,
                                aRelAttrs[i].Value,
                                newvalue ?? "",
                                aRelAttrs[i].IsValueAssigned,
                                newvalue != null));
                        }
                    }
                }
            }

            // Copied into a typed array for the caller.
            RelAttrValueUpdate[] au = new RelAttrValueUpdate[auPdates.Count];
            auPdates.CopyTo(au);

            return au;
        }

        /// <summary>
        /// Renders an attribute units for UI usage.
        /// </summary>
        /// <param name="pAttrDef">IRelAttrDef</param>
        /// <returns>Returns the attribute units as String.</returns>
        protected string RenderUnitModel2UI(IRelAttrDef pAttrDef)
        {
            // Forwards to the shared parsing helper; AddRelAttrRow uses it for the unit cell.
            return AttrValueParsingHelper.RenderUnitModel2UI(pAttrDef);
        }

        /// <summary>
        /// Renders an attribute range for UI usage.
        /// </summary>
        /// <param name="pAttrDef">IRelAttrDef</param>
        /// <returns>Returns the attribute range as String.</returns>
        protected string RenderRangeModel2UI(IRelAttrDef pAttrDef)
        {
            // Forwards to the shared parsing helper.
            return AttrValueParsingHelper.RenderRangeModel2UI(pAttrDef);
        }

        /// <summary>
        /// Renders an attribute value for UI usage.
        /// </summary>
        /// <param name="sAttrValue">RelAttrValue</param>
        /// <returns>Returns the attribute value as String.</returns>
        protected string RenderValueModel2UI(RelAttrValue sAttrValue)
        {
            // Used by both fill methods, so stored and predefined values are shown in the same
            // format.
            return AttrValueParsingHelper.RenderValueModel2UI(sAttrValue);
        }
        /// <summary>
        /// Parses the UI value to the concrete model value.
        /// </summary>
        /// <param name="sOldValue">The old value, which is just used to determine the correct datatype to parse to.</param>
        /// <param name="newValueString">The string representation of the new value.</param>
        /// <param name="isChanged">Whether the newValueString represents a different value than in sOldValue.</param>
        /// <returns>The parsed value.</returns>
        protected object ParseValueUI2Model(RelAttrValue sOldValue, string newValueString, out bool isChanged)
        {
            // The helper sets isChanged; PostRelationshipAttributes adds an update only when it is
            // true.
            return AttrValueParsingHelper.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
        } 

        #endregion
    }
}
