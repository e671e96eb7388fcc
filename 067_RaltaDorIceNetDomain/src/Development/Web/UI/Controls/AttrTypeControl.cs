/*
 * Shows one attribute type either as read-only labels or as an edit form. CreateChildControls
 * builds labels or input controls depending on ReadOnly. createChildControls2 lays out whichever
 * set exists in a three-column details table, and fillControls copies the AttrType values in.
 * Setting ReadOnly, DisplayUnit, DisplayRange, either width or ButtonCaption to a new value clears
 * ChildControlsCreated, so this sequence runs again. After a postback the host handles
 * SubmitButtonClicked and calls CreateAttrType or Save, which read the text boxes back and put the
 * package name in front of the entered name.
 */
using System;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using System.ComponentModel;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	/// <summary>
	/// Represents control for display attribute type. It can be displayed in read only mode
	/// or in create/change mode.
	/// </summary>
	public class AttrTypeControl : IceNetWebControl
	{
		/// <summary>
		/// By default both the unit row and the range row are shown.
		/// </summary>
		private bool mvDisplayUnit = true;
		private bool mvDisplayRange = true;
		private Unit mvDropDownWidth = new Unit(20, UnitType.Em);
		private Unit mvTextBoxWidth = new Unit(20, UnitType.Em);

		private Label mvTitleLabel;
		private Label mvDisplayNameLabel;
		private Label mvDescriptionLabel;
		private Label mvValueTypeLabel;
		private Label mvUnitLabel;
		private Label mvRangeLabel;
		private TextBox mvNameTextBox;
		private TextBox mvDisplayNameTextBox;
		private TextBox mvDescriptionTextBox;
		private DropDownList mvValueTypeDropDown;
		private TextBox mvUnitTextBox;
		private TextBox mvRangeTextBox;
		private Button mvSubmitButton;
		private ValidationSummary mvValidationSummary;
		private RequiredFieldValidator mvNameValidator;
		private RequiredFieldValidator mvDisplayNameValidator;

		/// <summary>
		/// A null value means create mode: ButtonCaption defaults to Create, and fillControls
		/// leaves every field empty.
		/// </summary>
		private IAttrType mvAttrType;

		/// <summary>
		/// Gets or sets the attribute type that will be displayed.
		/// </summary>
		public IAttrType AttrType
		{
			get
			{
				return mvAttrType;
			}
			set
			{
				mvAttrType = value;
			}
		}

		/// <summary>
		/// Occurs when submit button is clicked.
		/// </summary>
		public event EventHandler SubmitButtonClicked;

		/// <summary>
		/// Gets or sets the caption of the submit button.
		/// </summary>
		/// <value>The button caption.</value>
		public string ButtonCaption
		{
			get
			{
				// The default caption is computed on first read and then cached in
				// mvButtonCaption, so setting AttrType afterwards does not switch it between Save
				// and Create.
				if (string.IsNullOrEmpty(mvButtonCaption))
				{
					if (mvAttrType != null)
					{
						mvButtonCaption = WebTexts.Save;
					}
					else
					{
						mvButtonCaption = WebTexts.Create;
					}
				}
				return mvButtonCaption;
			}
			set
			{
				// The comparison goes through the getter, which may fill in the default first, so
				// setting the caption to the default text does not trigger a rebuild.
				if (Nvl(ButtonCaption, "").CompareTo(Nvl(value, "")) != 0)
				{
					ChildControlsCreated = false;
				}

				mvButtonCaption = value;
			}
		}

		private string mvButtonCaption;

		/// <summary>
		/// Gets or sets a boolean value that determines if the control shall be displayed in 
		/// read-only mode.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return mvReadOnly;
			}
			set
			{
				if (mvReadOnly != value)
				{
					ChildControlsCreated = false;
				}

				mvReadOnly = value;
			}
		}

		private bool mvReadOnly;

		/// <summary>
		/// Gets the name of the attribute type. This property is not available in read only mode.
		/// </summary>
		public string Name
		{
			get
			{
				// In read-only mode the name text box is null. In edit mode the text box exists
				// only after CreateChildControls has run.
				if (ReadOnly) { throw new ApplicationException("Property [Name] is not available in read-only mode."); }

				return mvNameTextBox.Text;
			}
		}

		/// <summary>
		/// Gets the attribute value type.
		/// </summary>
		public AttrValueType AttrValueType
		{
			get
			{
				// In edit mode the value comes from the drop-down, otherwise from the label text.
				// Enum.Parse throws if that text is not an enum name, for example when the label
				// stayed empty because no AttrType was set.
				if (mvValueTypeDropDown != null)
				{
					return (AttrValueType)Enum.Parse(typeof(AttrValueType), mvValueTypeDropDown.SelectedValue);
				}
				else
				{
					return (AttrValueType)Enum.Parse(typeof(AttrValueType), mvValueTypeLabel.Text);
				}
			}
		}

		/// <summary>
		/// Gets or sets the display unit for this control.
		/// </summary>
		/// <value>The display unit.</value>
		public bool DisplayUnit
		{
			get { return mvDisplayUnit; }
			set
			{
				if (mvDisplayUnit != value)
				{
					ChildControlsCreated = false;
				}

				mvDisplayUnit = value;
			}
		}

		/// <summary>
		/// Gets or sets the display range for this control.
		/// </summary>
		/// <value>The display range.</value>
		public bool DisplayRange
		{
			get { return mvDisplayRange; }
			set
			{
				if (mvDisplayRange != value)
				{
					ChildControlsCreated = false;
				}

				mvDisplayRange = value;
			}
		}

		/// <summary>
		/// Gets the width of the TextBox.
		/// </summary>
		[DefaultValue(typeof(Unit), "20em")]
		public Unit TextBoxWidth
		{
			get { return mvTextBoxWidth; }
			set
			{
				// Unit is compared by value, so assigning an equal width keeps the current
				// controls.
				if (mvTextBoxWidth.Equals(value) == false)
				{
					ChildControlsCreated = false;
				}

				mvTextBoxWidth = value;
			}
		}

		/// <summary>
		/// Gets the width of the DropDownList.
		/// </summary>
		[DefaultValue(typeof(Unit), "20em")]
		public Unit DropDownWidth
		{
			get { return mvDropDownWidth; }
			set
			{
				if (mvDropDownWidth.Equals(value) == false)
				{
					ChildControlsCreated = false;
				}

				mvDropDownWidth = value;
			}
		}
		/// <summary>
		/// Copies AttrType into whichever controls CreateChildControls made. The title label always
		/// shows the full name, including the package prefix.
		/// </summary>
		private void fillControls()
		{
			if (mvAttrType != null)
			{
				// nastaveni textu labelu
				mvTitleLabel.Text = Html(mvAttrType.Name);

				if (mvReadOnly) // readonly
				{
					mvDisplayNameLabel.Text = Html(mvAttrType.DisplayName);
					mvDescriptionLabel.Text = Html(mvAttrType.Description);
					mvValueTypeLabel.Text = Html((mvAttrType.ValueType).ToString());
					mvUnitLabel.Text = Html(mvAttrType.Uom);
					mvRangeLabel.Text = Html(mvAttrType.RangeSpec);
				}
				else // edit
				{
					// The edit box shows the name without its package prefix and the dot. For
					// example, package "core" and name "core.color" give Substring(5), which is
					// "color". Substring throws if the start index is past the end of Name.
					mvNameTextBox.Text = mvAttrType.Name.Substring(mvAttrType.Package.Name.Length + 1);
					mvDisplayNameTextBox.Text = mvAttrType.DisplayName;
					mvDescriptionTextBox.Text = mvAttrType.Description;
					mvValueTypeDropDown.SelectedValue = (mvAttrType.ValueType).ToString();
					// The value type of an existing attribute type cannot be changed here, and
					// Save does not write it.
					mvValueTypeDropDown.Enabled = false;
					// The unit and range boxes exist only when DisplayUnit and DisplayRange are
					// true, hence the null checks.
					if (mvUnitTextBox != null) { mvUnitTextBox.Text = mvAttrType.Uom; }
					if (mvRangeTextBox != null) { mvRangeTextBox.Text = mvAttrType.RangeSpec; }
				}
			}
		}

		/// <summary>
		/// Creates the child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			mvTitleLabel = new Label();
			mvTitleLabel.CssClass = "ice_text_title";

			// The read-only branch sets the edit inputs to null. The ?? choices in the layout then
			// fall back to the labels, and Name, AttrValueType and CreateAttrType see that the
			// inputs are absent.
			if (mvReadOnly) // read-only
			{
				mvDisplayNameLabel = new Label();
				mvDescriptionLabel = new Label();
				mvValueTypeLabel = new Label();
				mvUnitLabel = new Label();
				mvRangeLabel = new Label();
				mvNameTextBox = null;
				mvDisplayNameTextBox = null;
				mvDescriptionTextBox = null;
				mvValueTypeDropDown = null;
				mvUnitTextBox = null;
				mvRangeTextBox = null;
			}
			else // edit
			{
				mvValidationSummary = new ValidationSummary();
				mvValidationSummary.DisplayMode = ValidationSummaryDisplayMode.List;

				mvNameTextBox = new TextBox();
				mvNameTextBox.CssClass = "ice_input";
				mvNameTextBox.Width = TextBoxWidth;
				// The short IDs are needed because each RequiredFieldValidator finds its target
				// through ControlToValidate, and both are added under this control.
				mvNameTextBox.ID = "n";
				mvNameValidator = new RequiredFieldValidator();
				mvNameValidator.CssClass = "ice_error";
				mvNameValidator.ErrorMessage = SR.Development_EnterField(IceNetTexts.Name);
				mvNameValidator.Text = "*";
				mvNameValidator.ControlToValidate = mvNameTextBox.ID;

				mvDisplayNameTextBox = new TextBox();
				mvDisplayNameTextBox.CssClass = "ice_input";
				mvDisplayNameTextBox.Width = TextBoxWidth;
				mvDisplayNameTextBox.ID = "dn";
				mvDisplayNameValidator = new RequiredFieldValidator();
				mvDisplayNameValidator.CssClass = "ice_error";
				mvDisplayNameValidator.ErrorMessage = SR.Development_EnterField(IceNetTexts.DisplayName);
				mvDisplayNameValidator.Text = "*";
				mvDisplayNameValidator.ControlToValidate = mvDisplayNameTextBox.ID;

				mvDescriptionTextBox = new TextBox();
				mvDescriptionTextBox.CssClass = "ice_input";
				mvDescriptionTextBox.Width = TextBoxWidth;
				
				mvValueTypeDropDown = new DropDownList();
				mvValueTypeDropDown.CssClass = "ice_input";
				mvValueTypeDropDown.Width = DropDownWidth;
				// Items are built from Enum.GetNames, so each item's text and value are the enum
				// name that AttrValueType parses back.
				foreach (string lvValueTypeName in Enum.GetNames(typeof(AttrValueType)))
				{
					mvValueTypeDropDown.Items.Add(new ListItem(lvValueTypeName));
				}

				if (mvDisplayUnit)
				{
					mvUnitTextBox = new TextBox();
					mvUnitTextBox.CssClass = "ice_input";
					mvUnitTextBox.Width = TextBoxWidth;
				}
				if (mvDisplayRange)
				{
					mvRangeTextBox = new TextBox();
					mvRangeTextBox.CssClass = "ice_input";
					mvRangeTextBox.Width = TextBoxWidth;
				}

				mvSubmitButton = new Button();
				// The caption is copied only when the button is created, which is why the
				// ButtonCaption setter forces a rebuild.
				mvSubmitButton.Text = ButtonCaption;
				// The handler forwards the button as sender, not this control.
				mvSubmitButton.Click +=
					delegate (object sender, EventArgs e)
					{
						OnSubmitButtonClicked(sender, e);
					};
				mvSubmitButton.CssClass = "ice_input";
			}

			// Order matters: the controls must exist and be placed before fillControls writes into
			// them.
			createChildControls2();
			fillControls();
		}

		/// <summary>
		/// Each row has a caption cell, a value cell and a last cell that holds the validator or
		/// stays empty.
		/// </summary>
		private void createChildControls2()
		{
			if (mvReadOnly == false)
			{
				// The validation summary sits above the table and only in edit mode.
				Controls.Add(mvValidationSummary);
			}

			// vlastni struktura controlu
			Table lvTable = new Table();
			Controls.Add(lvTable);

			TableBuilder.CssStyles lvCssStyles = new TableBuilder.CssStyles();
			lvCssStyles.RowCssClass = "ice_details";
			lvCssStyles.TableCssClass = "ice_details";
			lvCssStyles.CellCssClass = "ice_details";

			TableBuilder lvTableBuilder = new TableBuilder(lvTable, Page.Request.RawUrl, lvCssStyles);

			lvTableBuilder.NewRow();
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.Controls.Add(
				new IceNetLabel(SR.Development_SoftwareName, "ice_text_title"));
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.Controls.Add(mvTitleLabel);
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			// The name row appears only when editing; read-only mode shows the name in the title
			// label instead.
			if (mvReadOnly == false)
			{
				lvTableBuilder.NewRow();
				lvTableBuilder.NewCell(IceNetTexts.Name);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.Controls.Add(mvNameTextBox);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.Controls.Add(mvNameValidator);
				lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			lvTableBuilder.NewRow();
			lvTableBuilder.NewCell(IceNetTexts.DisplayName);
			lvTableBuilder.NewCell();
			// The cast lets ?? combine a TextBox and a Label as Control. The input is chosen when
			// it exists, and the label otherwise.
			lvTableBuilder.CurrentCell.Controls.Add(mvDisplayNameTextBox ?? (Control)mvDisplayNameLabel);
			lvTableBuilder.NewCell();
			if (mvReadOnly == false)
			{
				lvTableBuilder.CurrentCell.Controls.Add(mvDisplayNameValidator);
			}
			lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			lvTableBuilder.NewRow();
			lvTableBuilder.NewCell(IceNetTexts.Description);
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.Controls.Add(mvDescriptionTextBox ?? (Control)mvDescriptionLabel);
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			lvTableBuilder.NewRow();
			lvTableBuilder.NewCell(IceNetTexts.ValueType);
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.Controls.Add(mvValueTypeDropDown ?? (Control)mvValueTypeLabel);
			lvTableBuilder.NewCell();
			lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";

			// The row follows DisplayUnit in both modes. Read-only mode always creates the label,
			// so it is never null here.
			if (DisplayUnit)
			{
				lvTableBuilder.NewRow();
				lvTableBuilder.NewCell(IceNetTexts.Unit);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.Controls.Add(mvUnitTextBox ?? (Control)mvUnitLabel);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			if (DisplayRange)
			{
				lvTableBuilder.NewRow();
				lvTableBuilder.NewCell(IceNetTexts.Range);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.Controls.Add(mvRangeTextBox ?? (Control)mvRangeLabel);
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
			}

			if (mvReadOnly == false)
			{
				lvTableBuilder.NewRow();
				lvTableBuilder.NewCell();
				lvTableBuilder.CurrentCell.Controls.Add(mvSubmitButton);
				lvTableBuilder.CurrentCell.CssClass = "ice_details_lastcolumn";
				// The button row spans all three columns.
				lvTableBuilder.CurrentCell.ColumnSpan = 3;
			}
		}

		/// <summary>
		/// The event is raised only when something has subscribed.
		/// </summary>
		private void OnSubmitButtonClicked(object sender, EventArgs e)
		{
			if (SubmitButtonClicked != null)
			{
				SubmitButtonClicked(sender, e);
			}
		}

		/// <summary>
		/// Creates an attribute type in the given package <paramref name="pPackage"/>.
		/// </summary>
		public IAttrType CreateAttrType(IPackage pPackage)
		{
			// The full name is the package name, a dot and the entered text: "core" plus "color"
			// gives "core.color", which reverses the stripping in fillControls. Unit and range are
			// passed as "" when their boxes are not shown. Edit mode is required, because the text
			// boxes are read directly.
			return Repository.CreateAttrType(
				pPackage.Name + "." + mvNameTextBox.Text,
				mvDisplayNameTextBox.Text,
				mvDescriptionTextBox.Text,
				AttrValueType,
				mvUnitTextBox != null ? mvUnitTextBox.Text : "",
				mvRangeTextBox != null ? mvRangeTextBox.Text : "",
				pPackage);
		}

		/// <summary>
		/// Save the given attribute type <paramref name="pAttrType"/>.
		/// </summary>
		public IAttrType Save(IAttrType pAttrType)
		{
			// For a null attribute type or in read-only mode, the object is returned unchanged.
			// Otherwise only the properties on the given object are assigned; nothing else is
			// called here.
			if (pAttrType != null && !mvReadOnly)
			{
				pAttrType.Name = pAttrType.Package.Name + "." + mvNameTextBox.Text;
				pAttrType.DisplayName = mvDisplayNameTextBox.Text;
				pAttrType.Description = mvDescriptionTextBox.Text;
				if (mvUnitTextBox != null) { pAttrType.Uom = mvUnitTextBox.Text; }
				if (mvRangeTextBox != null) { pAttrType.RangeSpec = mvRangeTextBox.Text; }
			}
			return pAttrType;
		}

		/// <summary>
		/// Save the attribute type displayed in this control.
		/// </summary>
		public IAttrType Save()
		{
			// Writes the form back into the attribute type this control was given.
			return Save(mvAttrType);
		}
	}
}
