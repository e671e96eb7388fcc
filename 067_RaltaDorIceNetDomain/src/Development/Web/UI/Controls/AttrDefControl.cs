/*
 * Shows an attribute definition and its attribute type, either read-only or as an edit form.
 * CreateChildControls builds one of two control sets, chosen by readOnly: labels for display, or
 * text boxes, drop-downs, validators, a type-selection link and a submit button for editing. It
 * then calls layoutControls to place them in a table and setValues to copy values from the
 * assigned IAttrDef. The Load handler points the selection link at a popup whose "ids" parameter
 * carries the client IDs of the fields the popup may fill. CreateAttrDef and Save read the edit
 * fields back, and setters that affect the layout reset ChildControlsCreated so the control tree
 * is rebuilt.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls{
    /// <summary>
    /// <para>The AttrDefControl allows to create a new IAttrDef. </para>
    /// <para>The control needs a reference to a IRepository object. You can pass this object to the controls Repository property. </para>
    /// <para>If one sets the ReadOnly on true then the IAttrDef is displayed.</para>
    /// </summary>
    public class AttrDefControl:IceNetCompositeControl{
        #region members

        /// <summary>
        /// Display-mode labels, created only in read-only mode; each layout slot adds whichever of
        /// the label or the edit control is non-null.
        /// </summary>
        private Label lbName;
        private Label lbDisplayName;
        private Label lbDescription;
        private Label lbStorageType;
        private Label lbAttrType;
        private Label lbValueType;
        private Label lbUnit;
        private Label lbRange;

        /// <summary>
        /// Edit-mode inputs; read-only mode sets most of them to null, and the storage type, unit
        /// and range controls also stay null when their display flag is false, so later code tests
        /// them for null.
        /// </summary>
        private TextBox tbName;
        private TextBox tbDisplayName;
        private TextBox tbDescription;
        private DropDownList ddStorageType;
        private TextBox tbAttrTypeName;
        /// <summary>
        /// Hidden field that receives the id of an attribute type picked in the popup; when it is
        /// empty, CreateAttrDef derives the type from the entered name instead.
        /// </summary>
        private TextBox tbAttrTypeId;
        private HyperLink hlSelectAttrType;
        private DropDownList ddValueType;
        private TextBox tbUnit;
        private TextBox tbRange;
        private Button btSubmit;
        private ValidationSummary validationSummary;
        private RequiredFieldValidator rfvName;
        private RequiredFieldValidator rfvDisplayName;
        /// <summary>
        /// Backing delegate for the SubmitButtonClicked event, invoked by onSubmitButton.
        /// </summary>
        private EventHandler submitButtonClicked;

        /// <summary>
        /// Null or empty lets the ButtonCaption getter choose Save or Create depending on whether
        /// attrDef is set.
        /// </summary>
        private String buttonCaption;
        private Boolean readOnly;
        /// <summary>
        /// These flags default to true, so the unit, range and storage type rows appear unless
        /// switched off.
        /// </summary>
        private Boolean displayUnit = true;
        private Boolean displayRange = true;
        private Boolean displayStorageType = true;

        private IAttrDef attrDef;
        /// <summary>
        /// Both widths default to 20em, matching the DefaultValue attributes on their properties.
        /// </summary>
        private Unit dropDownWidth = new Unit(20, UnitType.Em);
        private Unit textBoxWidth = new Unit(20, UnitType.Em);
		
		#endregion
        public AttrDefControl(){
            Load +=new EventHandler(onLoad);            
        }

        /// <summary>
        /// EnsureChildControls runs first because the aliases need the ClientID of child controls.
        /// In edit mode the aliases map names the popup uses to the client IDs of the id, name and
        /// value type fields, plus unit and range when present, and are sent in the link's "ids"
        /// parameter.
        /// </summary>
        private void onLoad(object sender, EventArgs e){
            EnsureChildControls();
            
            if(!readOnly){
                RefreshOpenerHelper rfo = new RefreshOpenerHelper();
                rfo.AddControlAlias("nameControl", tbAttrTypeId.ClientID);
                rfo.AddControlAlias("valueControl", tbAttrTypeName.ClientID);
                rfo.AddControlAlias("valueType", ddValueType.ClientID);
                // Unit and range boxes exist only if their display flags were true when the
                // controls were built, so aliases are added only for boxes that exist.
                if (tbUnit != null) rfo.AddControlAlias("unit", tbUnit.ClientID);
                if (tbRange != null) rfo.AddControlAlias("range", tbRange.ClientID);

                // The helper's string form is URL-encoded and appended as ids=... to the link,
                // which already carries mode=selectat from CreateChildControls.
                string dialogString = UrlUtils.GetUrlWithParam(hlSelectAttrType.NavigateUrl, "ids", HttpUtility.UrlEncode(rfo.ToString()));
                hlSelectAttrType.NavigateUrl = dialogString;
                // The trailing "return false" stops the browser from following the href, so only
                // the scripted 700x700 window opens.
                hlSelectAttrType.Attributes["onclick"] = "window.open('" + dialogString + "','_blank','left=200,top=100,scrollbars=yes,resizable=yes,width=700,height=700'); return false;";
            }
        }

        /// <summary>
        /// Without an attrDef, controls keep their defaults, such as the attribute type placeholder
        /// text and the first item of each drop-down. Read-only mode passes each value through Html
        /// into a label, and edit mode copies the raw strings into the inputs.
        /// </summary>
        private void setValues(){
            if(attrDef != null){
                // Value type, unit and range come from the attribute type rather than from the
                // definition itself.
                IAttrType pAttrType = attrDef.AttrType;

                if(readOnly){
                    lbName.Text = Html(attrDef.Name);
                    lbDisplayName.Text = Html(attrDef.DisplayName);
                    lbDescription.Text = Html(attrDef.Description);
                    lbAttrType.Text = Html(pAttrType.Name);
                    lbValueType.Text = Html(pAttrType.ValueType.ToString());
                    lbUnit.Text = Html(pAttrType.Uom);
                    lbRange.Text = Html(pAttrType.RangeSpec);
                    lbStorageType.Text = Html(attrDef.StorageType.ToString());
                } else{
                    tbName.Text = attrDef.Name;
                    tbDisplayName.Text = attrDef.DisplayName;
                    tbDescription.Text = attrDef.Description;

                    // Selecting by enum name works because the items were built from
                    // Enum.GetNames, giving each item the same text and value; the drop-down is
                    // then disabled, so an existing definition's value type is not editable.
                    ddValueType.SelectedValue = pAttrType.ValueType.ToString();
                    ddValueType.Enabled = false;

                    // Optional inputs are null when hidden, so they are filled only if present.
                    if (tbUnit != null) tbUnit.Text = pAttrType.Uom;
                    if (tbRange != null) tbRange.Text = pAttrType.RangeSpec;
                    if (ddStorageType != null) ddStorageType.SelectedValue = attrDef.StorageType.ToString();
                }
            }
        }

        /// <summary>
        /// Runs whenever ChildControlsCreated is false, which most setters below cause. readOnly
        /// decides which control set is non-null, and layoutControls and setValues rely on that
        /// choice.
        /// </summary>
        protected override void CreateChildControls(){
            if (readOnly){
                // Nulling the edit inputs makes the null-coalescing in layoutControls pick the
                // labels.
                tbName = tbDisplayName = tbDescription = tbAttrTypeName = tbUnit = tbRange = null;
                ddStorageType = ddValueType = null;
                lbName = new Label();
                lbDisplayName = new Label();
                lbDescription = new Label();
                lbAttrType = new Label();
                lbValueType = new Label();
                lbUnit = new Label();
                lbRange = new Label();
                lbStorageType = new Label();
            } else{
                // List mode shows each failing validator's ErrorMessage as a list entry, while the
                // validator itself shows "*".
                validationSummary = new ValidationSummary{ DisplayMode = ValidationSummaryDisplayMode.List };
                // The fixed IDs "n" and "dn" are what the validators reference through
                // ControlToValidate.
                tbName = new TextBox { CssClass = "ice_input", Width=TextBoxWidth, ID = "n" };
                rfvName = new RequiredFieldValidator { CssClass = "ice_error", ErrorMessage = SR.Development_EnterField(IceNetTexts.Name), Text = "*", ControlToValidate = tbName.ID };
                tbDisplayName = new TextBox { CssClass = "ice_input", Width = TextBoxWidth, ID = "dn" };
                rfvDisplayName = new RequiredFieldValidator { CssClass = "ice_error", ErrorMessage = SR.Development_EnterField(IceNetTexts.DisplayName), Text = "*", ControlToValidate = tbDisplayName.ID };
                tbDescription = new TextBox { CssClass = "ice_input", Width = TextBoxWidth };

                if (displayStorageType){
                    ddStorageType = new DropDownList { CssClass = "ice_input", Width = DropDownWidth };
                    // Item values equal the enum names, which lets Save turn the selection back
                    // into the enum with Enum.Parse.
                    foreach (String type in Enum.GetNames(typeof (AttrStorageType))){
                        ddStorageType.Items.Add(new ListItem(type));
                    }
                }

                // Disabled and pre-filled with a prompt; the popup can fill it through the
                // "valueControl" alias registered in onLoad.
                tbAttrTypeName = new TextBox { CssClass = "ice_input", Width = TextBoxWidth, Enabled = false, Text = WebTexts.CreateItem(IceNetTexts.AttrType)+"..." };
                tbAttrTypeId = new TextBox();
                // Hidden by style rather than left out, so it still posts back the id written
                // through the "nameControl" alias.
                tbAttrTypeId.Style.Add("visibility", "hidden");
                tbAttrTypeId.Style.Add("diplay", "none");
                // NavigateUrl starts as the current request URL with mode=selectat; onLoad later
                // appends the ids parameter.
                hlSelectAttrType = new HyperLink { CssClass = "ice_link", ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(DhtmlTreeNode), "RaltaDor.IceNet.Web.Ajax.UI.Images.select_menu.gif"),
                                 Target = "_blank", NavigateUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "selectat") };
                ddValueType = new DropDownList { CssClass = "ice_input", Width = DropDownWidth };
                foreach(String type in Enum.GetNames(typeof(AttrValueType))){
                    ddValueType.Items.Add(new ListItem(type));
                }

                if (displayUnit){
                    tbUnit = new TextBox { CssClass = "ice_input", Width = TextBoxWidth };
                }
                if (displayRange){
                    tbRange = new TextBox { CssClass = "ice_input", Width = TextBoxWidth };
                }
                // ButtonCaption is read here, so its default depends on whether AttrDef was
                // assigned before the controls were built.
                btSubmit = new Button { Text = ButtonCaption, CssClass = "ice_input" };
                btSubmit.Click += new EventHandler(onSubmitButton);
            }

            layoutControls();

            // fill values
            setValues();
        }

        /// <summary>
        /// Forwards the click to subscribers with the button as sender; does nothing when no
        /// handler is attached.
        /// </summary>
        private void onSubmitButton(Object sender, EventArgs e){
            if (submitButtonClicked != null) submitButtonClicked(sender, e);            
        }

        /// <summary>
        /// Layouts the web controls. 
        /// </summary>
        private void layoutControls(){
            // add validation summary
            if (!readOnly) Controls.Add(validationSummary);

            // add table for input controls
            Table pTable = new Table();
            // The table joins the control tree before any rows are built into it.
            Controls.Add(pTable);

            // init TableBuilder
            TableBuilder.CssStyles pCssStyles = new TableBuilder.CssStyles
                                {RowCssClass = "ice_details", TableCssClass = "ice_details", CellCssClass = "ice_details"};
            TableBuilder pTableBuild = new TableBuilder(pTable, Page.Request.RawUrl, pCssStyles);

            // add name field
            pTableBuild.NewRow();
            // Each row has three cells: caption, value control, and a last column for the
            // validator or selection link.
            pTableBuild.NewCell(IceNetTexts.Name);
            pTableBuild.NewCell();
            // The ?? picks the text box in edit mode and the label in read-only mode.
            pTableBuild.CurrentCell.Controls.Add(tbName ?? (Control)lbName);
            pTableBuild.NewCell();
            if (!readOnly) pTableBuild.CurrentCell.Controls.Add(rfvName);
            pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";

            // add display name field
            pTableBuild.NewRow();
            pTableBuild.NewCell(IceNetTexts.DisplayName);
            pTableBuild.NewCell();
            pTableBuild.CurrentCell.Controls.Add(tbDisplayName ?? (Control)lbDisplayName);
            pTableBuild.NewCell();
            if (!readOnly) pTableBuild.CurrentCell.Controls.Add(rfvDisplayName);
            pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";

            // add description field
            pTableBuild.NewRow();
            pTableBuild.NewCell(IceNetTexts.Description);
            pTableBuild.NewCell();
            pTableBuild.CurrentCell.Controls.Add(tbDescription ?? (Control)lbDescription);
            pTableBuild.NewCell();
            pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";

            // add storage type
            if (displayStorageType){
                // Rows shown only when displayStorageType is set; in read-only mode they show
                // lbStorageType.
                pTableBuild.NewRow();
                pTableBuild.NewCell(IceNetTexts.StorageType);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.Controls.Add(ddStorageType ?? (Control)lbStorageType);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";
            }

            // add attr type
            pTableBuild.NewRow();
            pTableBuild.NewCell(IceNetTexts.AttrType);
            pTableBuild.NewCell();
            pTableBuild.CurrentCell.Controls.Add(tbAttrTypeName ?? (Control)lbAttrType);
            pTableBuild.NewCell();
            // In edit mode the last column holds the selection link and the hidden id field it
            // fills.
            if (!readOnly) {
                pTableBuild.CurrentCell.Controls.Add(hlSelectAttrType);
                pTableBuild.CurrentCell.Controls.Add(tbAttrTypeId);
            }
            pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";

            // add attr type valuetype
            pTableBuild.NewRow();
            pTableBuild.NewCell(IceNetTexts.ValueType);
            pTableBuild.NewCell();
            // The value type row is always shown, editable or not.
            pTableBuild.CurrentCell.Controls.Add(ddValueType ?? (Control)lbValueType);
            pTableBuild.NewCell();
            pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";

            // add attr type unit
            if (displayUnit){
                pTableBuild.NewRow();
                pTableBuild.NewCell(IceNetTexts.Unit);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.Controls.Add(tbUnit ?? (Control)lbUnit);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";
            }

            // add attr type range
            if (displayRange){
                pTableBuild.NewRow();
                pTableBuild.NewCell(IceNetTexts.Range);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.Controls.Add(tbRange ?? (Control)lbRange);
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";
            }

            // add save button
            if (!readOnly){
                // The submit row has one cell spanning all three columns.
                pTableBuild.NewRow();
                pTableBuild.NewCell();
                pTableBuild.CurrentCell.Controls.Add(btSubmit);
                pTableBuild.CurrentCell.CssClass = "ice_details_lastcolumn";
                pTableBuild.CurrentCell.ColumnSpan = 3;
            }
        }

        /// <summary>
        /// Creates an new attribute.
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <param name="pObjType">The type of the obj.</param>
        public IAttrDef CreateAttrDef(String packageName, IObjType pObjType){
            // Reads the edit inputs. Unit and range default to empty strings when their boxes are
            // hidden or null.
            IPackage pPackage = Repository.GetPackageByName(packageName);
            String unit = "";
            if (tbUnit != null && displayUnit){
                unit = tbUnit.Text;
            }
            String range = "";
            if (tbRange != null && displayRange){
                range = tbRange.Text;
            }
            // Taken from the value type drop-down, or from its label when the drop-down is absent.
            AttrValueType pAttrValueType = AttrValueType;
            IAttrType pAttrType;
            // With no type picked, the type's full name is the package plus the entered name, e.g.
            // package "Core" and name "Weight" give "Core.Weight". An existing type with that name
            // is reused only if its value type matches the selection, otherwise an exception is
            // thrown; if none exists, one is created in the package.
            if(String.IsNullOrEmpty(tbAttrTypeId.Text)){
                String fullName = packageName + "." + tbName.Text;
                if(!Repository.TryGetAttrTypeByName(fullName, out pAttrType)){
                    pAttrType = Repository.CreateAttrType(fullName, tbDisplayName.Text, tbDescription.Text, pAttrValueType, unit, range, pPackage);
                }else if(pAttrType.ValueType != pAttrValueType){
                    throw new Exception("ValueType doesn't match.");
                }
            } else{
                // A picked type is loaded by id, and its value type is not compared with the
                // selection.
                pAttrType = Repository.GetAttrTypeById(tbAttrTypeId.Text);
            }
            // The definition is created on the given object type and uses the same entered name,
            // display name and description.
            return pObjType.CreateAttrDef(tbName.Text, tbDisplayName.Text, tbDescription.Text, pAttrType);
        }

        /// <summary>
        /// Saves the specified IAttrDef.
        /// </summary>
        /// <param name="pAttrDef">The attr def.</param>
        public IAttrDef Save(IAttrDef pAttrDef){
            // With a null argument or in read-only mode, nothing changes and the argument is
            // returned as is. Otherwise the inputs are written to the definition, and its
            // attribute type is renamed to package name plus definition name, e.g. "Core.Length"
            // for name "Length" in package "Core". The type also gets the display name and
            // description; the value type is not written.
            if(pAttrDef != null && !readOnly){
                pAttrDef.Name = tbName.Text;
                pAttrDef.DisplayName = tbDisplayName.Text;
                pAttrDef.Description = tbDescription.Text;
                // Parsing relies on item values being the enum names added in CreateChildControls.
                if (ddStorageType != null) pAttrDef.StorageType = (AttrStorageType) Enum.Parse(typeof (AttrStorageType), ddStorageType.SelectedValue);
                IAttrType pAttrType = pAttrDef.AttrType;
                pAttrType.Name = pAttrType.Package.Name + "." + pAttrDef.Name;
                pAttrType.DisplayName = pAttrDef.DisplayName;
                pAttrType.Description = pAttrDef.Description;
                if (tbUnit != null) pAttrType.Uom = tbUnit.Text;
                if (tbRange != null) pAttrType.RangeSpec = tbRange.Text;
            }
            return pAttrDef;
        }

        /// <summary>
        /// Saves this insance of IAttrDef.
        /// </summary>
        public IAttrDef Save(){
            // Applies the inputs to the definition set through AttrDef.
            return Save(attrDef);
        }

        /// <summary>
        /// <para>Fires after the submit button has been clicked (could be used for example to validate the entered values).</para>
        /// </summary>
        public event EventHandler SubmitButtonClicked{
            // Explicit accessors store handlers in submitButtonClicked, the delegate
            // onSubmitButton invokes.
            add { submitButtonClicked += value; }
            remove { submitButtonClicked -= value; }
        }

        /// <summary>
        /// Gets or sets the button caption.
        /// </summary>
        public String ButtonCaption{
            get{
                // The default is computed on first read and cached in the field, so a later
                // AttrDef change does not alter an already computed caption.
                if (String.IsNullOrEmpty(buttonCaption)){
                    if (attrDef != null){
                        buttonCaption = WebTexts.Save;
                    } else{
                        buttonCaption = WebTexts.Create;
                    }
                }
                return buttonCaption;
            }
            set {
                // Null is treated as empty on both sides; a rebuild happens only when the text
                // really differs, because the button's Text is set only at creation.
                if (IceNetWebControl.Nvl(ButtonCaption, "").CompareTo(IceNetWebControl.Nvl(value, "")) != 0){
                    ChildControlsCreated = false;
                }
                buttonCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AttrDefControl"/> is readonly.
        /// </summary>
        /// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
        public Boolean ReadOnly{
            get{ return readOnly; }
            set {
                // Switching mode swaps the whole control set, so the tree is rebuilt on the next
                // EnsureChildControls.
                if (readOnly != value){
                    ChildControlsCreated = false;
                }
                readOnly = value;
            }
        }

        /// <summary>
        /// Gets the value type that was added to IAttrDef.
        /// </summary>
        public AttrValueType AttrValueType{
            get{
                // Edit mode parses the drop-down's selected value; read-only mode parses the label
                // text that setValues wrote.
                if (ddValueType != null) {
                    return (AttrValueType) Enum.Parse(typeof (AttrValueType), ddValueType.SelectedValue);
                } else{
                    return (AttrValueType) Enum.Parse(typeof (AttrValueType), lbValueType.Text);
                }
            }
        }

        /// <summary>
        /// Gets the name that was added to IAttrDef.
        /// </summary>
        public String Name{
            get{
                // In read-only mode the text boxes are null, so the name is refused with an
                // exception.
                if(ReadOnly){
                    throw new ApplicationException("Property [Name] is not available in read-only mode.");
                }
                return tbName.Text;
            }
        }

        /// <summary>
        /// Gets or sets the IAttrDef.
        /// </summary>
        public IAttrDef AttrDef{
            get{ return attrDef; }
            set {
                // Rebuild is forced even when the same instance is assigned again, so setValues
                // reapplies the values.
                attrDef = value;
                ChildControlsCreated = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display unit.
        /// </summary>
        /// <value><c>true</c> if display unit; otherwise, <c>false</c>.</value>
        public Boolean DisplayUnit{
            get{ return displayUnit; }
            set {
                // The flag decides whether the unit box is created and its row laid out, so a
                // change needs a rebuild.
                if (displayUnit != value){
                    ChildControlsCreated = false;
                }
                displayUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display range.
        /// </summary>
        /// <value><c>true</c> if display range; otherwise, <c>false</c>.</value>
        public Boolean DisplayRange {
            get { return displayRange; }
            set {
                // The flag decides whether the range box is created and its row laid out, so a
                // change needs a rebuild.
                if (displayRange != value){
                    ChildControlsCreated = false;
                }
                displayRange = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is allow to select the storage type.
        /// </summary>
        public Boolean DiplayStorageType {
            get { return displayStorageType; }
            set {
                // The flag decides whether the storage type drop-down and its row exist, and Save
                // writes the storage type only when the drop-down exists.
                if (displayStorageType != value){
                    ChildControlsCreated = false;
                }
                displayStorageType = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the text box.
        /// </summary>
        /// <value>The width of the text box.</value>
        [System.ComponentModel.DefaultValue(typeof(Unit), "20em")]
        public Unit TextBoxWidth{
            get{ return textBoxWidth; }
            set {
                // The width is applied only when the controls are created, so a different value
                // forces a rebuild.
                if (!textBoxWidth.Equals(value)){
                    ChildControlsCreated = false;
                }
                textBoxWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the drop down.
        /// </summary>
        /// <value>The width of the drop down.</value>
        [System.ComponentModel.DefaultValue(typeof(Unit), "20em")]
        public Unit DropDownWidth {
            get { return dropDownWidth; }
            set {
                // Same rebuild rule as TextBoxWidth, here for the storage type and value type
                // drop-downs.
                if (!dropDownWidth.Equals(value)){
                    ChildControlsCreated = false;
                }
                dropDownWidth = value;
            }
        } 
    }
}
