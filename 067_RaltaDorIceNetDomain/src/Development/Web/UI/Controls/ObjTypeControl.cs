/*
 * A composite web control that shows an object type's name, display name, description and optional
 * abstract and bulk flags. In read-only mode these appear as labels; otherwise they appear as an
 * editable form with a package drop-down, validators and a commit button. Setters that change
 * layout or data clear ChildControlsCreated, so the next EnsureChildControls rebuilds through
 * CreateChildControls: it creates the controls, then AddControls lays them out in a table, then
 * SetValues copies the current ObjType into them. A click on the commit button raises
 * SubmitButtonClicked, and the subscriber then calls Save to write the form back into the existing
 * ObjType, or CreateObjType to build a new one. Name, Save and CreateObjType read the editable
 * controls, so they need non-read-only mode and built child controls.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.Resources;
using WebControls = System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	using Controls = RaltaDor.IceNet.Web.UI.Controls;

	/// <summary>
	/// Summary description for ObjTypeControl.
	/// </summary>
	public class ObjTypeControl : IceNetCompositeControl
	{
		#region Controls

		/// <summary>
		/// Labels for the read-only layout; _labelName is the exception, created in both modes as
		/// the title showing the qualified name.
		/// </summary>
		private WebControls.Label _labelName;
		private WebControls.Label _labelDisplayName;
		private WebControls.Label _labelDescription;
		private WebControls.Label _labelAbstract;
		private WebControls.Label _labelBulk;
		/// <summary>
		/// Editable inputs, created only when ReadOnly is false; CreateChildControls nulls the
		/// display-name, description and check-box fields in read-only mode so AddControls falls
		/// back to the labels.
		/// </summary>
		private WebControls.TextBox _textBoxName;
		private WebControls.TextBox _textBoxDisplayName;
		private WebControls.TextBox _textBoxDescription;
		private WebControls.CheckBox _checkBoxAbstract;
		private WebControls.CheckBox _checkBoxBulk;
		private WebControls.DropDownList _dropDownListPackages;
		private WebControls.ValidationSummary _validationSummary;
		private WebControls.RequiredFieldValidator _validatorName;
		private WebControls.RequiredFieldValidator _validatorDisplayName;
		private WebControls.CustomValidator _validatorPackage;
		private WebControls.Button _buttonCommit;

		#endregion // Controls

		#region Events

		/// <summary>
		/// Backing delegate for SubmitButtonClicked, invoked by Button_Click.
		/// </summary>
		private EventHandler _commitButtonClicked;
		/// <summary>
		/// Event that occures when the commit button is pressed.
		/// </summary>
		public event EventHandler SubmitButtonClicked 
		{
			add 
			{
				_commitButtonClicked += value; 
			}
			remove 
			{
				// Delegate.Remove drops the last matching registration of the handler, the same as
				// the -= operator.
				_commitButtonClicked = (EventHandler) Delegate.Remove( _commitButtonClicked, value ); 
			}
		}

		#endregion // Events

		#region Properties

		/// <summary>
		/// Backing store for ButtonCaption; null or empty means the getter derives a default on its
		/// next read.
		/// </summary>
		private string _submitButtonUrl;
		/// <summary>
		/// Gets or sets the text over the send button.
		/// </summary>
		/// <value>The text over the send button.</value>
		public string ButtonCaption
		{
			get
			{
				// The default is Save when an ObjType is being edited and Create when none is set.
				// Once stored, it is kept even if ObjType changes later.
				if( string.IsNullOrEmpty( _submitButtonUrl ) ) 
				{
					if( _objType != null ) 
					{
						_submitButtonUrl = WebTexts.Save;
					}
					else
					{
						_submitButtonUrl = WebTexts.Create;
					}
				}	
				return _submitButtonUrl;
			}
			set
			{
				// Nvl makes null and "" compare equal. Reading ButtonCaption here may first store
				// the default caption, so the comparison is made against the caption the user
				// would see.
				if( IceNetWebControl.Nvl( this.ButtonCaption, "" ).CompareTo( IceNetWebControl.Nvl( value, "" ) ) != 0 )
				{
					// Forces a rebuild so the commit button picks up the new caption.
					this.ChildControlsCreated = false;
				}				
				_submitButtonUrl = value;
			}
		}

		/// <summary>
		/// Matches the 20em declared in the DefaultValue attribute, so designers treat the initial
		/// value as the default.
		/// </summary>
		private WebControls.Unit _textBoxWidth = new WebControls.Unit( 20, WebControls.UnitType.Em );
		/// <summary>
		/// Gets or sets the width of the text boxes.
		/// </summary>
		/// <value>The width of the textbox.</value>
		[System.ComponentModel.DefaultValue(typeof(WebControls.Unit), "20em")]
		public WebControls.Unit TextBoxWidth
		{
			get {return _textBoxWidth;}
			set 
			{
				// Only a real change invalidates the child controls; the widths are applied when
				// the inputs are created.
				if( ! this._textBoxWidth.Equals( value ) )
				{
					this.ChildControlsCreated = false;
				}				
				_textBoxWidth = value;
			}
		}

		private WebControls.Unit _dropDownWidth = new WebControls.Unit( 20, WebControls.UnitType.Em );
		/// <summary>
		/// Gets or sets the width of the drop-downs.
		/// </summary>
		/// <value>The width of the drop-downs.</value>
		[System.ComponentModel.DefaultValue(typeof(WebControls.Unit), "20em")]
		public WebControls.Unit DropDownWidth
		{
			get {return _dropDownWidth;}
			set 
			{
				if( ! this._dropDownWidth.Equals( value ) )
				{
					this.ChildControlsCreated = false;
				}				
				_dropDownWidth = value;
			}
		}

		private bool _readOnly = false;
		/// <summary>
		/// Indicates whether the fields are read-only.
		/// </summary>
		/// <value>true if the component should be read-only.</value>
		public bool ReadOnly
		{
			get 
			{	
				return _readOnly; 
			}
			set 
			{	
				// Switching modes needs a rebuild because the read-only and editable layouts use
				// different child controls.
				if( this._readOnly != value )
				{
					this.ChildControlsCreated = false;
				}
				this._readOnly = value; 
			}
		}

		private bool _displayIsAbstract = false;
		/// <summary>
		/// Gets/sets whether should the IsAbstract checkboxbe be displayed.
		/// </summary>
		/// <value>true if should display.</value>
		public bool DisplayIsAbstract
		{
			get 
			{	
				return _displayIsAbstract; 
			}
			set 
			{	
				// When false, no abstract check box or row is built, so Save leaves IsAbstract
				// unchanged and CreateObjType uses false.
				if( this._displayIsAbstract != value )
				{
					this.ChildControlsCreated = false;
				}
				this._displayIsAbstract = value; 
			}
		}

		private bool _displayIsBulk = false;
		/// <summary>
		/// Gets/sets whether should the IsBulk checkbox be displayed.
		/// </summary>
		/// <value>true if should display.</value>
		public bool DisplayIsBulk
		{
			get 
			{	
				return _displayIsBulk; 
			}
			set 
			{	
				// When false, no bulk check box or row is built, so Save leaves IsBulk unchanged
				// and CreateObjType uses false.
				if( this._displayIsBulk != value )
				{
					this.ChildControlsCreated = false;
				}
				this._displayIsBulk = value; 
			}
		}

		private bool _nameChangeAllowed = false;
		/// <summary>
		/// Gets/sets if the object name change is allowed.
		/// </summary>
		/// <value>true if it is allowed.</value>
		public bool NameChangeAllowed
		{
			get 
			{	
				return _nameChangeAllowed; 
			}
			set 
			{	
				// Read by SetValues to enable or disable the name box and package drop-down, and
				// by Save to decide whether to rename or move the type.
				if( this._nameChangeAllowed != value )
				{
					this.ChildControlsCreated = false;
				}
				this._nameChangeAllowed = value; 
			}
		}

		private IObjType _objType;
		/// <summary>
		/// Gets or sets the ObjType ID of the ObjTypeControl. The ObjTypeControl will use this ObjType ID to determine the initial to show.
		/// </summary>
		/// <value>The ObjType ID of the ObjTypeControl.</value>
		public IObjType ObjType
		{
			get 
			{	
				return _objType; 
			}
			set 
			{
				this._objType = value; 
				// Always rebuilds, even for the same instance, because SetValues copies the
				// ObjType's values only while the controls are being created.
				this.ChildControlsCreated = false;
			}
		}

		private string _packageName;
		/// <summary>
		/// Gets or sets the package's name for the new object type.
		/// </summary>
		/// <value>The package name.</value>
		public string PackageName
		{
			get 
			{	
				// Once the controls exist, the drop-down selection wins over the stored value and
				// is cached back into the field. This path uses the drop-down, which exists only
				// in editable mode.
				if( this.ChildControlsCreated )
				{
					_packageName = _dropDownListPackages.SelectedValue;
				}
				return _packageName; 
			}
			set 
			{
				// Compared against the stored field rather than the getter, so setting a value
				// does not read the drop-down.
				if( IceNetWebControl.Nvl( _packageName, "" ).CompareTo( IceNetWebControl.Nvl( value, "" ) ) != 0 )
				{
					this.ChildControlsCreated = false;
				}				
				_packageName = value; 
			}
		}

		/// <summary>
		/// Used as a set of package names; the values are always null and only the keys matter.
		/// </summary>
		private Dictionary<string, string> _visiblePacakges;
		/// <summary>
		/// Gets or sets a list of packages' names that will be available in the package dropdown. 
		/// If this property is not set, all packages will be available.
		/// </summary>
		/// <value>A list of names.</value>
		public string[] VisiblePackegesNames
		{
			get 
			{	
				string[] returnArray = null;
				if( this._visiblePacakges != null )
				{
					returnArray = new string[ _visiblePacakges.Keys.Count ];
					_visiblePacakges.Keys.CopyTo( returnArray, 0 );
				}
				return returnArray; 
			}
			set 
			{
				// Any assignment triggers a rebuild so the drop-down is repopulated.
				this.ChildControlsCreated = false;
				if( value != null ) 
				{
					_visiblePacakges = new Dictionary<string, string>();
					foreach( string packageName in value )
					{
						// Dictionary.Add throws ArgumentException if the same name appears twice
						// in the array.
						_visiblePacakges.Add( packageName, null );
					}
				}
			}
		}

		/// <summary>
		/// Gets the Name of the ObjType.
		/// </summary>
		public string Name
		{
			get 
			{	
				if( this.ReadOnly )
				{
					// The name text box is created only in editable mode, so there is nothing to
					// read here.
					throw new System.ApplicationException( "Property [Name] is not available in read-only mode." );
				}
				// Returns the unqualified part typed by the user, without the "Package." prefix.
				return _textBoxName.Text; 
			}
		}

		#endregion // Properties

		#region Construct

		/// <summary>
		/// Constructor
		/// </summary>
		public ObjTypeControl()
		{
			// Load handler is wired in the constructor so the name label is refreshed on every
			// request.
			this.Load += new EventHandler(ObjTypeControl_Load);
		}
		
		private void ObjTypeControl_Load(object sender, EventArgs e)
		{
			this.EnsureChildControls();
			if( ! this.ReadOnly )
			{
				// Builds the title from the current selection and text, for example package
				// "Sales" and text "Order" gives "Sales.Order".
				_labelName.Text = Html( _dropDownListPackages.SelectedValue + "." + _textBoxName.Text );
			}
		}

		/// <summary>
		/// Setups the contained controls.
		/// <see cref="Control.CreateChildControls"/> for usage
		/// information.
		/// </summary>
		protected override void CreateChildControls()
		{
			_labelName = new WebControls.Label();
			// Title label is created in both modes.
			_labelName.CssClass = "ice_text_title";

			if( this.ReadOnly )
			{
				_labelDisplayName = new WebControls.Label();
				_labelDescription = new WebControls.Label();
				_labelAbstract = new WebControls.Label();
				_labelBulk = new WebControls.Label();
				// Nulling these lets the ?? fallbacks in AddControls select the labels instead of
				// stale inputs from an earlier build.
				_textBoxDisplayName = _textBoxDescription = null;
				_checkBoxAbstract = _checkBoxBulk = null;
			}
			else
			{
				_validationSummary = new WebControls.ValidationSummary();
				_validationSummary.DisplayMode = WebControls.ValidationSummaryDisplayMode.List;

				_dropDownListPackages = new WebControls.DropDownList();
				_dropDownListPackages.CssClass = "ice_input";
				_dropDownListPackages.Width = this.DropDownWidth;
				// Items must be added before SelectedValue is set; setting a value that is not in
				// the list throws ArgumentOutOfRangeException.
				InitDropDownListPackages();
				if( !string.IsNullOrEmpty( _packageName ) ) 
				{
					_dropDownListPackages.SelectedValue = _packageName;
				}

				_textBoxName = new WebControls.TextBox();
				_textBoxName.CssClass = "ice_input";
				_textBoxName.Width = this.TextBoxWidth;
				// Short IDs are needed so the validators can reference the boxes through
				// ControlToValidate.
				_textBoxName.ID = "n";
				_validatorName = new WebControls.RequiredFieldValidator();
				_validatorName.CssClass = "ice_text_error";
				_validatorName.ErrorMessage = SR.Development_EnterField( IceNetTexts.Name );
				_validatorName.Text = "*";
				_validatorName.ControlToValidate = _textBoxName.ID;

				_textBoxDisplayName = new WebControls.TextBox();
				_textBoxDisplayName.CssClass = "ice_input";
				_textBoxDisplayName.Width = this.TextBoxWidth;
				_textBoxDisplayName.ID = "dn";
				_validatorDisplayName = new WebControls.RequiredFieldValidator();
				_validatorDisplayName.CssClass = "ice_text_error";
				_validatorDisplayName.ErrorMessage = SR.Development_EnterField( IceNetTexts.DisplayName );
				_validatorDisplayName.Text = "*";
				_validatorDisplayName.ControlToValidate = _textBoxDisplayName.ID;

				_validatorPackage = new WebControls.CustomValidator();
				_validatorPackage.CssClass = "ice_text_error";
				_validatorPackage.ID = "cvPackage";
				_validatorPackage.Text = "*";
				_validatorPackage.ErrorMessage = SR.Development_YouDontHaveWritePermissionToSelectedPackage;
				// ValidatePackage runs on the server only, as a custom validator does here with no
				// client script.
				_validatorPackage.ServerValidate += new WebControls.ServerValidateEventHandler(ValidatePackage);

				_textBoxDescription = new WebControls.TextBox();
				_textBoxDescription.CssClass = "ice_input";
				_textBoxDescription.Width = this.TextBoxWidth;

				if( this.DisplayIsAbstract )
				{
					_checkBoxAbstract = new WebControls.CheckBox();
					_checkBoxAbstract.CssClass = "ice_input";
				}

				if( this.DisplayIsBulk )
				{
					_checkBoxBulk = new WebControls.CheckBox();
					_checkBoxBulk.CssClass = "ice_input";
				}

				_buttonCommit = new WebControls.Button();
				_buttonCommit.CssClass = "ice_input";
				_buttonCommit.Click += new EventHandler(Button_Click);
				// Reading ButtonCaption here fixes the default caption according to whether
				// _objType is set at build time.
				_buttonCommit.Text = this.ButtonCaption;
			}

			// AddControls must run after every control above exists, and SetValues runs last so it
			// can fill controls that were already created and populated.
			AddControls();
			this.SetValues();
		}

		private void ValidatePackage(object source, WebControls.ServerValidateEventArgs e)
		{
			// The check starts out valid and becomes an authorization test only when the package
			// actually matters.
			e.IsValid = true;
			// Write permission is checked when creating a new type or moving an existing one to a
			// different package; keeping the current package needs no check.
			if( _objType == null || ! _objType.Package.Name.Equals( _dropDownListPackages.SelectedValue ) )
			{
				e.IsValid = this.HasAuthorization( this.Repository.GetPackageByName( _dropDownListPackages.SelectedValue ), AuthorizationLevel.Write );
			}
		}

		private void InitDropDownListPackages()
		{
			// All personal, shared and installed packages...  
			if( _visiblePacakges != null && _visiblePacakges.Keys.Count > 0 )
			{
				// An explicit list is used exactly as given, with no filtering.
				foreach( string packageName in _visiblePacakges.Keys )
				{
					_dropDownListPackages.Items.Add( packageName );
				}
			}
			else
			{
				foreach( IPackage package in this.Repository.GetPackages() )
				{
					// Without a list, every repository package except "Core" is offered.
					if( ! package.Name.Equals( "Core" ) )
					{
						_dropDownListPackages.Items.Add( package.Name );
					}
				}
			}
		}
	
		private void Button_Click(object sender, System.EventArgs e)
		{
			// Guard so a click with no subscribers does nothing.
			if( _commitButtonClicked != null )
			{
				_commitButtonClicked( sender, e );
			}
		}

		private void AddControls()
		{
			if( ! this.ReadOnly )
			{
				// The validation summary goes above the table, and only the editable form has
				// validators.
				this.Controls.Add( _validationSummary );
			}

			// Build a table with the labels and textboxes
			WebControls.Table table = new WebControls.Table();
			this.Controls.Add( table );
			TableBuilder.CssStyles styles = new TableBuilder.CssStyles();
			styles.RowCssClass = "ice_details";
			styles.TableCssClass = "ice_details";
			styles.CellCssClass = "ice_details";
			// Rows share the "ice_details" CSS classes, and every row ends in a third column
			// styled "ice_details_lastcolumn".
			TableBuilder tableBuilder = new TableBuilder( table, this.Page.Request.RawUrl, styles );

			tableBuilder.NewRow();
			tableBuilder.NewCell();
			// The header row shows a caption next to _labelName in both modes.
			tableBuilder.CurrentCell.Controls.Add( new Controls.IceNetLabel( SR.Development_SoftwareName, "ice_text_title" ) );
			tableBuilder.NewCell();
			tableBuilder.CurrentCell.Controls.Add( _labelName );
			tableBuilder.NewCell();
			tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			if( ! this.ReadOnly )
			{
				tableBuilder.NewRow();
				// The package and name rows exist only in editable mode; in read-only mode the
				// qualified name appears only in the header row.
				tableBuilder.NewCell( IceNetTexts.Package );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( _dropDownListPackages );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( _validatorPackage );
				tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

				tableBuilder.NewRow();
				tableBuilder.NewCell( IceNetTexts.Name );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( _textBoxName );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( _validatorName );
				tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			tableBuilder.NewRow();
			tableBuilder.NewCell( IceNetTexts.DisplayName );
			tableBuilder.NewCell();
			// The cast gives ?? a common type: the text box in editable mode, the label in
			// read-only mode.
			tableBuilder.CurrentCell.Controls.Add( (System.Web.UI.Control) _textBoxDisplayName ?? _labelDisplayName );
			tableBuilder.NewCell();
			if( ! this.ReadOnly )
			{
				// The third cell holds the validator marker in editable mode and stays empty in
				// read-only mode.
				tableBuilder.CurrentCell.Controls.Add( _validatorDisplayName );
			}
			tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			tableBuilder.NewRow();
			tableBuilder.NewCell( IceNetTexts.Description );
			tableBuilder.NewCell();
			tableBuilder.CurrentCell.Controls.Add( (System.Web.UI.Control) _textBoxDescription ?? _labelDescription );
			tableBuilder.NewCell();
			tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			if( this.DisplayIsAbstract )
			{
				tableBuilder.NewRow();
				tableBuilder.NewCell( IceNetTexts.Abstract );
				tableBuilder.NewCell();
				// When the row is displayed, it shows the check box in editable mode or the label
				// in read-only mode.
				tableBuilder.CurrentCell.Controls.Add( (System.Web.UI.Control) _checkBoxAbstract ?? _labelAbstract );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			if( this.DisplayIsBulk )
			{
				tableBuilder.NewRow();
				tableBuilder.NewCell( IceNetTexts.Bulk );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( (System.Web.UI.Control) _checkBoxBulk ?? _labelBulk );
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			if( ! this.ReadOnly )
			{
				tableBuilder.NewRow();
				tableBuilder.NewCell();
				tableBuilder.CurrentCell.Controls.Add( _buttonCommit );
				// The button cell spans all three columns of the rows above.
				tableBuilder.CurrentCell.ColumnSpan = 3;
			}

		}

		private void SetValues() 
		{
			if( _objType != null ) 
			{
				// The title always shows the full stored name, for example "Sales.Order".
				_labelName.Text = Html( _objType.Name );
				if( this.ReadOnly ) 
				{
					_labelDisplayName.Text = Html( _objType.DisplayName );
					_labelDescription.Text = Html( _objType.Description );
					// The flags render in lower case as "true" or "false".
					_labelAbstract.Text = Html( _objType.IsAbstract.ToString().ToLower() );
					_labelBulk.Text = Html( _objType.IsBulk.ToString().ToLower() );
				} 
				else 
				{
					// Strips the package prefix and dot: with name "Sales.Order" and package
					// "Sales" (length 5), Substring(6) gives "Order". This assumes the name starts
					// with the package name followed by a dot.
					_textBoxName.Text = _objType.Name.Substring( _objType.Package.Name.Length + 1 );
					_textBoxName.Enabled = this.NameChangeAllowed;
					// The type's package must be one of the drop-down items, or setting
					// SelectedValue throws.
					_dropDownListPackages.SelectedValue = _objType.Package.Name;
					_dropDownListPackages.Enabled = this.NameChangeAllowed;
					_textBoxDisplayName.Text = _objType.DisplayName;
					_textBoxDescription.Text = _objType.Description;
					if( _checkBoxAbstract != null ) 
						_checkBoxAbstract.Checked = _objType.IsAbstract;
					if( _checkBoxBulk != null ) 
						_checkBoxBulk.Checked = _objType.IsBulk;
				}
			}
		}

		#endregion // Construct

		#region Data manipulations

		/// <summary>
		/// Saves the modified attibutes of the ObjType with the same ID as the ObjTypeControl's ObjTypeId property.
		/// </summary>
		/// <returns>Modified ObjType.</returns>
		public IObjType Save()
		{		
			// In read-only mode no inputs exist, and the ObjType is returned unchanged.
			if( ! this.ReadOnly )
			{
				// This assigns the qualified name "Package.Name", built from the selected
				// package and the text box value, and moves the type into that package.
				if( this.NameChangeAllowed ) 
				{
					_objType.Name = _dropDownListPackages.SelectedValue + "." + _textBoxName.Text;
					// The type is moved only when the selected package differs from its current
					// one.
					if( ! _objType.Package.Name.Equals( _dropDownListPackages.SelectedValue ) )
						_objType.MoveToPackage( this.Repository.GetPackageByName( _dropDownListPackages.SelectedValue ) );
				}

				_objType.DisplayName = _textBoxDisplayName.Text;
				_objType.Description = _textBoxDescription.Text;

				// Flags are copied only when their check boxes were built, that is, when the
				// matching Display flag is set.
				if( _checkBoxAbstract != null )
					_objType.IsAbstract = _checkBoxAbstract.Checked;
				if( _checkBoxBulk != null )
					_objType.IsBulk = _checkBoxBulk.Checked;			
			}
			return _objType;
		}

		/// <summary>
		/// Creates and adds to package new ObjType that will take values of this control.
		/// </summary>
		/// <returns></returns>
		public IObjType CreateObjType( IPackage pPackage ) 
		{
			// Flags default to false unless both the check box exists and its display flag is on.
			bool isAbstract = false;
			if( this._checkBoxAbstract != null && this.DisplayIsAbstract ) 
			{
				isAbstract = _checkBoxAbstract.Checked;
			}
			bool isBulk = false;
			if( this._checkBoxBulk != null && this.DisplayIsBulk ) 
			{
				isBulk = _checkBoxBulk.Checked;
			}
			// The qualified name is built from the pPackage argument rather than the drop-down,
			// for example "Sales" + "." + "Order".
			IObjType newObjType = this.Repository.CreateObjType( pPackage.Name + "." + _textBoxName.Text, _textBoxDisplayName.Text, _textBoxDescription.Text, isAbstract, pPackage );
			// IsBulk is set after creation because the repository's CreateObjType call takes no
			// bulk argument.
			newObjType.IsBulk = isBulk;
			return newObjType;
		}

		#endregion // Data manipulations
	}
}
