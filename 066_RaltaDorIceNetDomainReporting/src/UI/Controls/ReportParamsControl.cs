/*
 * Builds an ASP.NET table for entering report parameter values, one row per ReportParam, and turns
 * the posted entries back into typed ReportParamValue objects. CreateChildControls picks each
 * row's input from the parameter type: a drop-down for Bool and Enum, and for every other type a
 * visible text box plus a hidden one, with a DhtmlCalendar picker added for DateTime. The
 * dictionaries filled there map parameter names to inputs, and table rows to their parameter,
 * picker cell and value cell. The row accessors and FillParamsFromTextBoxes read these
 * dictionaries, so ReportParams must be set before child controls are created, and the accessors
 * work only after that. When a RenderingFinished handler is attached, it takes over; otherwise
 * each text-box row gets server-side validators.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.Reporting.UI.Controls
{
	public class ReportParamsControl : IceNetWebControl, INamingContainer, IReportParamsControl
	{
		/// <summary>
		/// When true, Bool lists start with a "?" entry whose value is "?", and enum lists start
		/// with a "?" entry whose value is empty; both read back as no value.
		/// </summary>
		public bool EnableEmptyEnumerations = true;

		#region Members and Accessors

		/// <summary>
		/// May be null, in which case L10n returns bracketed keys and GetText returns its default
		/// text.
		/// </summary>
		private ILocalizationProvider m_pLocalizationProvider;

		/// <summary>
		/// Raised at the end of CreateChildControls; attaching any handler replaces the built-in
		/// validator setup.
		/// </summary>
		public event EventHandler RenderingFinished;

		private IceNetTable m_pTable;

		public IceNetTable Table
		{
			get { return m_pTable; }
		}

		/// <summary>
		/// Must be set before CreateChildControls, which loops over it, and before
		/// ReportParamValues is read.
		/// </summary>
		private ReportParam[] aReportParams;

		public ReportParam[] ReportParams
		{
			set { aReportParams = value; }
		}

		/// <summary>
		/// Keyed by text-box ID, which equals the parameter name; Page_Load uses it to link each
		/// calendar to its box.
		/// </summary>
		private Dictionary<string, DhtmlCalendar> m_pCalendarControls;
		/// <summary>
		/// The three input maps are keyed by parameter name, so a duplicate name makes
		/// Dictionary.Add throw while the controls are being built.
		/// </summary>
		private Dictionary<string, DropDownList> m_mapParamDropDownList;
		private Dictionary<string, TextBox> m_mapParamTextBoxes;
		private Dictionary<string, TextBox> m_mapParamHiddenFields;

		/// <summary>
		/// Only data rows are added to the row maps; the header row never is.
		/// </summary>
		private Dictionary<TableRow, ReportParam> m_pRowReportParamDictionary;
		private Dictionary<TableRow, TableCell> m_pPickerCellDictionary;
		private Dictionary<TableRow, TableCell> m_pValidatorCellDictionary;

		/// <summary>
		/// Rebuilt from the current control state on every read, giving one entry per parameter in
		/// the same order as ReportParams.
		/// </summary>
		public ReportParamValue[] ReportParamValues
		{
			get { return FillParamsFromTextBoxes(); }
		}

		#endregion

		#region Constructor

		public ReportParamsControl(ILocalizationProvider pLocalizationProvider)
		{
			m_pLocalizationProvider = pLocalizationProvider;
			// Hooks Load so that the calendars are linked to their text boxes once the controls
			// exist.
			Load += new EventHandler(Page_Load);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Forces CreateChildControls to run first, because m_pCalendarControls is only created
			// there.
			this.EnsureChildControls();

			foreach (string parameter in m_pCalendarControls.Keys)
			{
				Control pTarget = FindControl(parameter);
				// Since each key is the text box's own ID, the target ends up as that ID; the
				// lookup expects the box to be inside this naming container.
				m_pCalendarControls[parameter].TargetControlId = pTarget.ID;
			}
		}

		#endregion

		#region CreateChildControls

		/// <summary>
		/// Creates a header row and then one row per parameter, filling the name, input, row,
		/// validator-cell and picker-cell maps used by the rest of the class.
		/// </summary>
		protected override void CreateChildControls()
		{
			m_pTable = new IceNetTable("ice_datatable");
			m_pTable.Width = this.Width;
			Controls.Add(m_pTable);

			m_mapParamDropDownList = new Dictionary<string, DropDownList>();
			m_mapParamTextBoxes = new Dictionary<string, TextBox>();
			m_mapParamHiddenFields = new Dictionary<string, TextBox>();
			m_pCalendarControls = new Dictionary<string, DhtmlCalendar>();
			m_pRowReportParamDictionary = new Dictionary<TableRow, ReportParam>();
			m_pPickerCellDictionary = new Dictionary<TableRow, TableCell>();
			m_pValidatorCellDictionary = new Dictionary<TableRow, TableCell>();

			TableHeaderRow pTableHeaderRow = new TableHeaderRow();
			pTableHeaderRow.CssClass = "ice_datatable";
			m_pTable.Controls.Add(pTableHeaderRow);

			TableHeaderCell pHeaderNameCell = new TableHeaderCell();
			pHeaderNameCell.CssClass = "ice_datatable";
			pTableHeaderRow.Controls.Add(pHeaderNameCell);

			Label pHeaderNameLabel = new Label();
			pHeaderNameLabel.Text = L10n("Label.Name", true);
			pHeaderNameCell.Controls.Add(pHeaderNameLabel);

			TableHeaderCell pHeaderValueCell = new TableHeaderCell();
			pHeaderValueCell.CssClass = "ice_datatable";
			// Spans two columns because each data row has both a value cell and a picker cell
			// under this header.
			pHeaderValueCell.ColumnSpan = 2;
			pHeaderValueCell.Style["width"] = "0%";
			pTableHeaderRow.Controls.Add(pHeaderValueCell);

			Label pHeaderValueLabel = new Label();
			pHeaderValueLabel.Text = L10n("Label.Value", true);
			pHeaderValueCell.Controls.Add(pHeaderValueLabel);

			TableHeaderCell pHeaderDescriptionCell = new TableHeaderCell();
			pHeaderDescriptionCell.CssClass = "ice_datatable";
			pTableHeaderRow.Controls.Add(pHeaderDescriptionCell);

			Label pHeaderDescriptionLabel = new Label();
			pHeaderDescriptionLabel.Text = L10n("Label.Description", true);
			pHeaderDescriptionCell.Controls.Add(pHeaderDescriptionLabel);

			foreach (ReportParam pReportParam in aReportParams)
			{
				TableRow pTableRow = new TableRow();
				pTableRow.CssClass = "ice_datatable";
				m_pTable.Controls.Add(pTableRow);
				// Lets GetReportParam map this row back to its parameter; the header row has no
				// entry, so it reads as null.
				m_pRowReportParamDictionary.Add(pTableRow, pReportParam);

				TableCell pNameCell = new TableCell();
				pNameCell.Width = Unit.Percentage(20);
				pNameCell.CssClass = "ice_datatable";
				pTableRow.Controls.Add(pNameCell);

				Label pNameLabel = new Label();
				pNameLabel.Text = pReportParam.DisplayName;
				pNameCell.Controls.Add(pNameLabel);

				TableCell pValueCell = new TableCell();
				pValueCell.Width = Unit.Percentage(0);
				pValueCell.HorizontalAlign = HorizontalAlign.Center;
				pValueCell.CssClass = "ice_datatable_rnb";
				pTableRow.Controls.Add(pValueCell);

				TextBox pTextBox = null;
				DropDownList pDropDownList = null;
				switch (pReportParam.Type)
				{
					case AttrValueType.Bool:
						// Bool values are posted as "true" or "false"; the optional "?" entry is
						// dropped again in FillParamsFromTextBoxes.
						pDropDownList = new DropDownList();
						if (EnableEmptyEnumerations)
							pDropDownList.Items.Add(new ListItem("?", "?"));
						pDropDownList.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
						pDropDownList.Items.Add(new ListItem(IceNetTexts.No, "false"));
						pDropDownList.CssClass = "ice_input";
						pDropDownList.Style["width"] = "20em";
						pDropDownList.ID = pReportParam.Name;
						pValueCell.Controls.Add(pDropDownList);
						m_mapParamDropDownList.Add(pReportParam.Name, pDropDownList);
						break;
					case AttrValueType.Enum:
						pDropDownList = new DropDownList();
						pDropDownList.CssClass = "ice_input";
						pDropDownList.Style["width"] = "20em";
						pDropDownList.ID = pReportParam.Name;
						// Options are loaded only when both names are set, and only through an
						// object-type lookup; otherwise the list stays empty.
						if (pReportParam.AttrDefName != null && pReportParam.AttrDefDeclTypeName != null)
						{
							IAttrDef pAttrDef = Repository.GetObjTypeByName(pReportParam.AttrDefDeclTypeName).GetAttrDefByName(pReportParam.AttrDefName);
							GetEnumList(pAttrDef.AttrType, pDropDownList);
						}
						pValueCell.Controls.Add(pDropDownList);
						m_mapParamDropDownList.Add(pReportParam.Name, pDropDownList);
						break;
					default:
						pTextBox = new TextBox();
						pTextBox.CssClass = "ice_input";
						pTextBox.Style["width"] = "20em";
						pTextBox.ID = pReportParam.Name;
						pValueCell.Controls.Add(pTextBox);

						TextBox pHiddenTextBox = new TextBox();
						// The hidden box "h" plus the name is returned by GetValueControl, while
						// the visible box is returned by GetDisplayValueControl. When the visible
						// box carries a readonly attribute, the submitted value is read from the
						// hidden box instead.
						pHiddenTextBox.ID = "h" + pReportParam.Name;
						pHiddenTextBox.Style.Add("display", "none");
						pValueCell.Controls.Add(pHiddenTextBox);

						m_mapParamHiddenFields.Add(pReportParam.Name, pHiddenTextBox);
						m_mapParamTextBoxes.Add(pReportParam.Name, pTextBox);
						break;
				}
				// The value cell also hosts this row's validators, so their error markers appear
				// next to the input.
				m_pValidatorCellDictionary.Add(pTableRow, pValueCell);

				TableCell pPickerCell = new TableCell();
				pPickerCell.Width = Unit.Percentage(0);
				pPickerCell.HorizontalAlign = HorizontalAlign.Left;
				pPickerCell.CssClass = "ice_datatable_lnb";
				pTableRow.Controls.Add(pPickerCell);
				m_pPickerCellDictionary.Add(pTableRow, pPickerCell);

				if (pTextBox != null)
				{
					// Only text-box rows can get a calendar, and only for DateTime; Page_Load
					// later sets its target.
					if (pReportParam.Type == AttrValueType.DateTime)
					{
						DhtmlCalendar pCalendar = new DhtmlCalendar();
						pPickerCell.Controls.Add(pCalendar);
						m_pCalendarControls[pTextBox.ID] = pCalendar;
					}
				}

				TableCell pDescriptionCell = new TableCell();
				pDescriptionCell.Width = Unit.Percentage(40);
				pDescriptionCell.CssClass = "ice_datatable";
				pTableRow.Controls.Add(pDescriptionCell);

				Label pDescriptionLabel = new Label();
				pDescriptionLabel.Text = pReportParam.Description;
				pDescriptionCell.Controls.Add(pDescriptionLabel);
			}

			// A handler receives the finished table and takes over; the default validators are
			// then not added.
			if (RenderingFinished != null)
				RenderingFinished(this, new EventArgs());
			else
			{
				// Table.Rows includes the header row, which GetReportParam returns null for and
				// which is skipped here.
				foreach (TableRow pRow in Table.Rows)
				{
					ReportParam pParam = GetReportParam(pRow);
					if (pParam != null)
					{
						TextBox pControl = GetDisplayValueControl(pRow);
						// BOOL and ENUM rows have no text box and get no validators.
						if (pControl == null)
							continue;
						if (pParam.Optional == false)
						{
							RequiredFieldValidator pRequiredFieldValidator = CreateRequiredFieldValidator(pControl);
							GetValidatorCell(pRow).Controls.Add(pRequiredFieldValidator);
						}
						// Every text-box row gets a type validator, and non-optional rows also get a
						// required-field check. Both are server-side only.
						CustomValidator pValidator = GetCustomValidator(pControl, pParam);
						GetValidatorCell(pRow).Controls.Add(pValidator);
					}
				}
			}
		}

		/// <summary>
		/// Adds a "?" entry with an empty value when the type has no values or the flag is set. For
		/// example, values {A, B} with the flag off give only A and B, while no values give just
		/// "?". The empty value later reads as a null parameter value.
		/// </summary>
		protected void GetEnumList(IAttrType pAttrType, DropDownList pList)
		{
			string[] values = pAttrType.GetEnumValues();
			if (values.Length == 0 || EnableEmptyEnumerations)
				pList.Items.Add(new ListItem("?", ""));
			foreach (string s in values)
				pList.Items.Add(new ListItem(s, s));
		}

		protected RequiredFieldValidator CreateRequiredFieldValidator(Control pControl)
		{
			RequiredFieldValidator pRequiredFieldValidator = new RequiredFieldValidator();
			// Shows an asterisk; with client script off, the check runs only when the page is
			// validated on the server.
			pRequiredFieldValidator.ErrorMessage = "<span class=\"ice_text_error\">*</span>";
			pRequiredFieldValidator.Display = ValidatorDisplay.Dynamic;
			pRequiredFieldValidator.ControlToValidate = pControl.ID;
			pRequiredFieldValidator.EnableClientScript = false;
			return pRequiredFieldValidator;
		}
		#endregion

		/// <summary>
		/// With forceString, a missing text becomes the key in brackets, so "Label.Name" gives
		/// "[Label.Name]"; without it, null is returned.
		/// </summary>
		private string L10n(string textId, bool forceString)
		{
			if (m_pLocalizationProvider != null)
			{
				string s = m_pLocalizationProvider.L10n(textId);
				if (s == null && forceString)
					return "[" + textId + "]";
				else
					return s;
			}
			else
			{
				if (forceString)
					return "[" + textId + "]";
				else
					return null;
			}
		}

		public CustomValidator GetCustomValidator(TableRow pRow)
		{
			return null;
		}

		/// <summary>
		/// Builds a server-only validator for a text box. Attribute fields on objects or
		/// relationships are checked against the attribute type and storage type found in the
		/// repository. Custom attribute fields get no handler, so ASP.NET treats them as valid.
		/// Non-attribute fields are checked by the parameter's value type. Because
		/// ValidateEmptyText stays false, empty boxes are never checked here; emptiness is left to
		/// the required-field validator.
		/// </summary>
		public CustomValidator GetCustomValidator(TextBox pControl, ReportParam pReportParam)
		{
			CustomValidator pValidator = new CustomValidator();
			pValidator.ControlToValidate = pControl.ID;
			pValidator.ErrorMessage = "<br /><span class=\"ice_text_error\">" + GetText("Message.Note.InvalidAttrValue", "Invalid attribute value") + "</span>";
			pValidator.ID = "attrvalidator_" + Url(pReportParam.Name);
			pValidator.EnableClientScript = false;
			pValidator.Display = ValidatorDisplay.Dynamic;
			if (pReportParam.FieldType == ReportParamFieldType.Attribute)
			{
				if (pReportParam.ItemType != ReportParamItemType.Custom)
				{
					IAttrType pAttrType = null;
					AttrStorageType pAttrStorageType = default(AttrStorageType);
					// ItemType is not Custom here, so one of these two branches fills the type and
					// storage type.
					if (pReportParam.ItemType == ReportParamItemType.Object)
					{
						IAttrDef pAttrDef = Repository.GetObjTypeByName(pReportParam.AttrDefDeclTypeName).GetAttrDefByName(pReportParam.AttrDefName);
						pAttrType = pAttrDef.AttrType;
						pAttrStorageType = pAttrDef.StorageType;
					}
					else if (pReportParam.ItemType == ReportParamItemType.Relationship)
					{
						IRelAttrDef pRelAttrDef = Repository.GetRelTypeByName(pReportParam.AttrDefDeclTypeName).GetAttrDefByName(pReportParam.AttrDefName);
						pAttrType = pRelAttrDef.AttrType;
						pAttrStorageType = pRelAttrDef.StorageType;
					}
					// Validation AttrDef depending on the type
					AttributesValidateHelper pValidateHelper = new AttributesValidateHelper(pAttrType, "", pControl, pAttrStorageType);
					pValidator.ServerValidate += new ServerValidateEventHandler(pValidateHelper.Validate);
				}
			}
			else
			{
				AttrValueTypeValidateHelper pValidateHelper = new AttrValueTypeValidateHelper(pReportParam.Type);
				pValidator.ServerValidate += new ServerValidateEventHandler(pValidateHelper.Validate);
			}
			return pValidator;
		}

		/// <summary>
		/// For each parameter, reads the text box first (or the hidden box when the visible one is
		/// readonly), and otherwise the drop-down. A null or empty string, or the Bool "?" entry,
		/// leaves Value null. Any other string, such as "true" from a Bool list, is converted by
		/// AttrValueUpdateHelper according to the parameter type.
		/// </summary>
		private ReportParamValue[] FillParamsFromTextBoxes()
		{
			ReportParamValue[] aParamValues = new ReportParamValue[aReportParams.Length];
			for (int i = 0; i < aReportParams.Length; i++)
			{
				aParamValues[i] = new ReportParamValue();

				ReportParam pParam = aReportParams[i];

				aParamValues[i].Name = pParam.Name;

				// Parse param value from textbox
				object typedValue = null;
				string stringValue = null;
				{
					TextBox pTextBox;
					if (m_mapParamTextBoxes.TryGetValue(pParam.Name, out pTextBox))
					{
						if (pTextBox.Attributes["readonly"] != null)
							m_mapParamHiddenFields.TryGetValue(pParam.Name, out pTextBox);
						stringValue = pTextBox.Text;
					}
					else
					{
						DropDownList pDropDownList;
						if (m_mapParamDropDownList.TryGetValue(pParam.Name, out pDropDownList))
						{
							// Catches the Bool placeholder; the enum placeholder has an empty
							// value and is caught by the IsNullOrEmpty check below.
							if (!pDropDownList.SelectedValue.Equals("?"))
								stringValue = pDropDownList.SelectedValue;
						}
					}
				}
				if (!string.IsNullOrEmpty(stringValue))
				{
					Boolean bAttrValueSet;
					Boolean bAttrValueRefreshNeeded;
					AttrValueUpdateHelper.CheckAndGetAttrValueFromText(pParam.Type, null, null, null, stringValue, out bAttrValueSet, out typedValue, out bAttrValueRefreshNeeded);
				}
				aParamValues[i].Value = typedValue;
			}
			return aParamValues;
		}

		/// <summary>
		/// Checks a text value by trying to parse it as the stored value type.
		/// </summary>
		public class AttrValueTypeValidateHelper
		{
			private AttrValueType m_pType;

			public AttrValueTypeValidateHelper(AttrValueType pType)
			{
				m_pType = pType;
			}

			public void Validate(object source, ServerValidateEventArgs args)
			{
				args.IsValid = ValidateValueType(args.Value);
			}

			/// <summary>
			/// Integer must parse as a long, so "12.5" fails. Real must parse as a double and
			/// DateTime with DateTime.Parse, both using the current culture. Enum accepts anything.
			/// Every other type fails only above 256 characters, so 257 characters is rejected.
			/// </summary>
			private bool ValidateValueType(string value)
			{
				bool bValid = true;
				if (m_pType == AttrValueType.Integer)
				{
					try
					{
						long pTemp = long.Parse(value);
					}
					catch
					{
						bValid = false;
					}
				}
				else if (m_pType == AttrValueType.Real)
				{
					try
					{
						double pTemp = double.Parse(value);
					}
					catch
					{
						bValid = false;
					}
				}
				else if (m_pType == AttrValueType.Enum)
				{

				}
				else if (m_pType == AttrValueType.DateTime)
				{
					try
					{
						DateTime pTemp = DateTime.Parse(value);
					}
					catch (Exception)
					{
						bValid = false;
					}
				}
				else if (value.Length > 256)
				{
					bValid = false;
				}
				return bValid;
			}
		}

		/// <summary>
		/// Returns null for rows this control did not create, such as the header row.
		/// </summary>
		public ReportParam GetReportParam(TableRow pRow)
		{
			if (m_pRowReportParamDictionary.ContainsKey(pRow))
				return m_pRowReportParamDictionary[pRow];
			else
				return null;
		}

		/// <summary>
		/// Throws KeyNotFoundException for rows without a parameter, including the header row.
		/// </summary>
		public TableCell GetPickerCell(TableRow pRow)
		{
			return m_pPickerCellDictionary[pRow];
		}

		public TableCell GetValidatorCell(TableRow pRow)
		{
			return m_pValidatorCellDictionary[pRow];
		}

		/// <summary>
		/// Returns the visible text box, or null for drop-down parameters. The row must belong to a
		/// parameter, because the name is read without a null check.
		/// </summary>
		public TextBox GetDisplayValueControl(TableRow pRow)
		{
			ReportParam pParam = GetReportParam(pRow);
			if (m_mapParamTextBoxes.ContainsKey(pParam.Name))
				return m_mapParamTextBoxes[pParam.Name];
			else
				return null;
		}

		/// <summary>
		/// Returns null for rows that have a text box instead of a list.
		/// </summary>
		public DropDownList GetEnumValueControl(TableRow pRow)
		{
			DropDownList pControl = null;
			ReportParam pParam = GetReportParam(pRow);
			m_mapParamDropDownList.TryGetValue(pParam.Name, out pControl);
			return pControl;
		}

		/// <summary>
		/// Every text-box parameter has a hidden box, so that hidden box is what this returns;
		/// drop-down rows give null.
		/// </summary>
		public TextBox GetValueControl(TableRow pRow)
		{
			ReportParam pParam = GetReportParam(pRow);
			if (m_mapParamHiddenFields.ContainsKey(pParam.Name))
				return m_mapParamHiddenFields[pParam.Name];
			else if (m_mapParamTextBoxes.ContainsKey(pParam.Name))
				return m_mapParamTextBoxes[pParam.Name];
			else
				return null;
		}

		/// <summary>
		/// Unlike L10n, falls back to defaultValue whenever the provider is missing or returns null
		/// or an empty string.
		/// </summary>
		protected string GetText(string key, string defaultValue)
		{
			string value = null;
			if (m_pLocalizationProvider != null)
				value = m_pLocalizationProvider.L10n(key);
			else
				value = defaultValue;

			if (value == null || value.Length == 0)
				return defaultValue;

			return value;
		}
	}
}
