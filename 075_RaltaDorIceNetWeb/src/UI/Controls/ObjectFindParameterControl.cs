using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// The search form of <see cref="ObjectFindControl"/>: object type, target folder, name, description, creator,
	/// modifier, whether locked, and one input per attribute of the selected type. <see cref="ExtractSearchParameters"/>
	/// turns the form into a find query and its parameters; <see cref="SetQueryParameters"/> fills the form from them.
	/// </summary>
	public class ObjectFindParameterControl : IceNetCompositeControl
	{
		private const string LockAny = "";
		private const string LockLocked = "locked";

		private static readonly object SelectedObjTypeChangedKey = new object();
		private static readonly object SubmitButtonClickedKey = new object();

		private readonly IObjType m_preselectedObjType;
		private readonly IObjType[] m_possibleObjTypes;

		private DropDownList m_objTypeList;
		private DropDownList m_folderList;
		private TextBox m_nameBox;
		private TextBox m_descriptionBox;
		private TextBox m_createdByBox;
		private TextBox m_modifiedByBox;
		private DropDownList m_lockList;
		private Button m_submitButton;
		// attribute definition -> its input (TextBox or DropDownList)
		private readonly Dictionary<IAttrDef, WebControl> m_attrInputs = new Dictionary<IAttrDef, WebControl>();

		private List<AttrDefSpec> m_excludedAttributes = new List<AttrDefSpec>();
		private List<FolderDescription> m_targetFolders = new List<FolderDescription>();
		private readonly Dictionary<AttrDefSpec, object> m_predefinedAttributes = new Dictionary<AttrDefSpec, object>();

		public ObjectFindParameterControl(IObjType preselectedObjType, IObjType[] possibleObjTypes)
		{
			m_possibleObjTypes = possibleObjTypes ?? new IObjType[0];
			m_preselectedObjType = preselectedObjType ?? (m_possibleObjTypes.Length > 0 ? m_possibleObjTypes[0] : null);
			ShowName = true;
		}

		/// <summary>
		/// Raised when the user picks another object type (the list posts back).
		/// </summary>
		public event EventHandler SelectedObjTypeChanged
		{
			add { Events.AddHandler(SelectedObjTypeChangedKey, value); }
			remove { Events.RemoveHandler(SelectedObjTypeChangedKey, value); }
		}

		/// <summary>
		/// Raised when the search button is clicked.
		/// </summary>
		public event ButtonClickedEventHandler SubmitButtonClicked
		{
			add { Events.AddHandler(SubmitButtonClickedKey, value); }
			remove { Events.RemoveHandler(SubmitButtonClickedKey, value); }
		}

		public bool ShowName { get; set; }
		public bool ShowDescription { get; set; }
		public bool ShowMetadata { get; set; }
		public bool ShowFolderInfo { get; set; }
		public bool ShowLockStatus { get; set; }

		/// <summary>
		/// Text inputs are matched as patterns: a '*' is appended to their values.
		/// </summary>
		public bool UsePatterns { get; set; }

		public string PredefinedName { get; set; }
		public string PredefinedDescription { get; set; }

		/// <summary>
		/// Whether the form shows its own search button (<see cref="SubmitButton"/>).
		/// </summary>
		public bool WithSubmitButton { get; set; }

		public List<AttrDefSpec> ExcludedAttributes
		{
			get { return m_excludedAttributes; }
			set { m_excludedAttributes = value ?? new List<AttrDefSpec>(); }
		}

		/// <summary>
		/// Folders the user may pick from; when empty the caller decides where to search.
		/// </summary>
		public List<FolderDescription> TargetFolders
		{
			get { return m_targetFolders; }
			set { m_targetFolders = value ?? new List<FolderDescription>(); }
		}

		/// <summary>
		/// Values shown in the attribute inputs when the form is built.
		/// </summary>
		public Dictionary<AttrDefSpec, object> PredefinedAttributes
		{
			get { return m_predefinedAttributes; }
		}

		public Button SubmitButton
		{
			get
			{
				EnsureChildControls();
				return m_submitButton;
			}
		}

		/// <summary>
		/// The object type chosen in the list, or the preselected one.
		/// </summary>
		public IObjType SelectedObjType
		{
			get
			{
				EnsureChildControls();
				string name = m_objTypeList != null ? m_objTypeList.SelectedValue : null;
				if (!string.IsNullOrEmpty(name))
				{
					foreach (IObjType objType in m_possibleObjTypes)
					{
						if (objType.Name == name)
							return objType;
					}
				}
				return m_preselectedObjType;
			}
		}

		/// <summary>
		/// The target folder chosen in the list (the first one when the list is not shown), or
		/// <see cref="FolderDescription.Empty"/> when there are no target folders.
		/// </summary>
		public FolderDescription SelectedFolder
		{
			get
			{
				EnsureChildControls();
				if (m_targetFolders.Count == 0)
					return FolderDescription.Empty;
				if (m_folderList != null && !string.IsNullOrEmpty(m_folderList.SelectedValue))
				{
					foreach (FolderDescription folder in m_targetFolders)
					{
						if (folder.Id == m_folderList.SelectedValue)
							return folder;
					}
				}
				return m_targetFolders[0];
			}
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			m_attrInputs.Clear();

			Table table = new Table();
			table.CssClass = "ice_find";
			Controls.Add(table);

			m_objTypeList = new DropDownList();
			m_objTypeList.ID = "objtype";
			m_objTypeList.AutoPostBack = true;
			foreach (IObjType objType in m_possibleObjTypes)
			{
				ListItem item = new ListItem(ModelUtils.GetDisplayName(objType), objType.Name);
				item.Selected = m_preselectedObjType != null && objType.Name == m_preselectedObjType.Name;
				m_objTypeList.Items.Add(item);
			}
			m_objTypeList.SelectedIndexChanged += new EventHandler(m_objTypeList_SelectedIndexChanged);
			// A single type needs no choice; the list stays in the tree (hidden) so SelectedObjType reads it alike.
			m_objTypeList.Visible = m_possibleObjTypes.Length > 1;
			AddRow(table, WebTexts.Type, m_objTypeList);

			m_folderList = new DropDownList();
			m_folderList.ID = "folder";
			foreach (FolderDescription folder in m_targetFolders)
			{
				m_folderList.Items.Add(new ListItem(folder.Text ?? folder.Id, folder.Id));
			}
			m_folderList.Visible = m_targetFolders.Count > 1 || (ShowFolderInfo && m_targetFolders.Count > 0);
			AddRow(table, IceNetTexts.Folder, m_folderList);

			m_nameBox = NewTextBox("name", PredefinedName, ShowName);
			AddRow(table, IceNetTexts.Name, m_nameBox);

			m_descriptionBox = NewTextBox("description", PredefinedDescription, ShowDescription);
			AddRow(table, IceNetTexts.Description, m_descriptionBox);

			m_createdByBox = NewTextBox("createdby", null, ShowMetadata);
			AddRow(table, IceNetTexts.CreatedBy, m_createdByBox);

			m_modifiedByBox = NewTextBox("modifiedby", null, ShowMetadata);
			AddRow(table, IceNetTexts.ChangedBy, m_modifiedByBox);

			m_lockList = new DropDownList();
			m_lockList.ID = "lock";
			m_lockList.Items.Add(new ListItem("*", LockAny));
			m_lockList.Items.Add(new ListItem(IceNetTexts.Locked, LockLocked));
			m_lockList.Visible = ShowLockStatus;
			AddRow(table, IceNetTexts.Lock, m_lockList);

			// The attribute inputs follow the type chosen so far (the posted list value when the list already has one).
			IObjType objTypeShown = SelectedObjTypeFromRequest();
			if (objTypeShown != null)
			{
				foreach (IAttrDef attrDef in objTypeShown.GetAttrDefs(true))
				{
					AttrDefSpec spec = new AttrDefSpec(attrDef);
					if (IsExcluded(spec))
						continue;
					WebControl input = NewAttrInput(attrDef, spec);
					if (input == null)
						continue;
					m_attrInputs[attrDef] = input;
					AddRow(table, ModelUtils.GetDisplayName(attrDef), input);
				}
			}

			m_submitButton = new IceNetButton();
			m_submitButton.ID = "submit";
			m_submitButton.Text = WebTexts.Search;
			m_submitButton.Visible = WithSubmitButton;
			m_submitButton.Click += new EventHandler(m_submitButton_Click);
			TableRow buttonRow = new TableRow();
			TableCell buttonCell = new TableCell();
			buttonCell.ColumnSpan = 2;
			buttonCell.Controls.Add(m_submitButton);
			buttonRow.Cells.Add(buttonCell);
			table.Rows.Add(buttonRow);
		}

		/// <summary>
		/// Builds a find query over the selected type with one constraint per filled input, and its parameters
		/// holding the values. Fields, range and paging are left to the caller.
		/// </summary>
		public void ExtractSearchParameters(out FindQuerySpecification pSpecification, out FindQueryParameters pParameters)
		{
			EnsureChildControls();

			pSpecification = IceNetSdk.CreateFindQuerySpecification();
			IObjType objType = SelectedObjType;
			if (objType != null)
				pSpecification.ObjTypeName = objType.Name;
			pSpecification.IsExactType = false;
			pParameters = (FindQueryParameters)pSpecification.GetParameters();

			if (m_nameBox.Visible)
				AddTextConstraint(pSpecification, pParameters, FindFieldType.Name, "name", m_nameBox.Text);
			if (m_descriptionBox.Visible)
				AddTextConstraint(pSpecification, pParameters, FindFieldType.Description, "description", m_descriptionBox.Text);
			if (m_createdByBox.Visible)
				AddTextConstraint(pSpecification, pParameters, FindFieldType.CreatedBy, "createdby", m_createdByBox.Text);
			if (m_modifiedByBox.Visible)
				AddTextConstraint(pSpecification, pParameters, FindFieldType.ChangedBy, "modifiedby", m_modifiedByBox.Text);

			if (m_lockList.Visible && m_lockList.SelectedValue != LockAny)
			{
				// Locked objects have a lock owner: "locked" matches any LockedBy value.
				FindConstraint lockConstraint = new FindConstraint();
				lockConstraint.ItemType = FindItemType.Object;
				lockConstraint.FieldType = FindFieldType.LockedBy;
				lockConstraint.Parameter0Name = "lockedby";
				lockConstraint.ConstraintType = FindConstraintType.Like;
				pSpecification.Constraints.Add(lockConstraint);
				pParameters.ConstraintValues.Add(new FindConstraintValue("lockedby", "*"));
			}

			foreach (KeyValuePair<IAttrDef, WebControl> entry in m_attrInputs)
			{
				IAttrDef attrDef = entry.Key;
				string text = entry.Value is DropDownList ? ((DropDownList)entry.Value).SelectedValue : ((TextBox)entry.Value).Text;
				if (text == null || text.Trim() == "")
					continue;

				FindConstraint constraint = new FindConstraint();
				constraint.ItemType = FindItemType.Object;
				constraint.FieldType = FindFieldType.Attr;
				constraint.AttrDefDeclTypeName = attrDef.ObjType.Name;
				constraint.AttrDefName = attrDef.Name;
				constraint.Parameter0Name = "attr_" + attrDef.Id + "_0";
				constraint.ConstraintType = FindConstraintType.Equal;

				object value;
				switch (attrDef.AttrType.ValueType)
				{
					case AttrValueType.Bool:
						value = bool.Parse(text);
						break;
					case AttrValueType.Integer:
						value = long.Parse(text.Trim(), CultureInfo.InvariantCulture);
						break;
					case AttrValueType.Real:
						value = double.Parse(text.Trim(), CultureInfo.InvariantCulture);
						break;
					case AttrValueType.DateTime:
						value = DateTimeUtils.ParseLocal(text.Trim());
						break;
					case AttrValueType.String:
						value = PatternOf(text);
						if (UsePatterns || text.Contains("*"))
							constraint.ConstraintType = FindConstraintType.Like;
						break;
					default:
						value = text;
						break;
				}
				pSpecification.Constraints.Add(constraint);
				pParameters.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, value));
			}
		}

		/// <summary>
		/// Fills the form from a query built by <see cref="ExtractSearchParameters"/>.
		/// </summary>
		public void SetQueryParameters(FindQuerySpecification pSpecification, FindQueryParameters pParameters)
		{
			EnsureChildControls();

			if (pSpecification == null || pParameters == null)
				return;

			if (!string.IsNullOrEmpty(pSpecification.ObjTypeName) && m_objTypeList.Items.FindByValue(pSpecification.ObjTypeName) != null)
				m_objTypeList.SelectedValue = pSpecification.ObjTypeName;

			foreach (FindConstraint constraint in pSpecification.Constraints)
			{
				object value = pParameters.ConstraintValues[constraint.Parameter0Name];
				string text = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
				if (UsePatterns && text.EndsWith("*"))
					text = text.Substring(0, text.Length - 1);

				switch (constraint.FieldType)
				{
					case FindFieldType.Name:
						m_nameBox.Text = text;
						break;
					case FindFieldType.Description:
						m_descriptionBox.Text = text;
						break;
					case FindFieldType.CreatedBy:
						m_createdByBox.Text = text;
						break;
					case FindFieldType.ChangedBy:
						m_modifiedByBox.Text = text;
						break;
					case FindFieldType.LockedBy:
						m_lockList.SelectedValue = LockLocked;
						break;
					case FindFieldType.Attr:
						foreach (KeyValuePair<IAttrDef, WebControl> entry in m_attrInputs)
						{
							if (entry.Key.Name == constraint.AttrDefName && entry.Key.ObjType.Name == constraint.AttrDefDeclTypeName)
							{
								if (value is DateTime)
									text = ((DateTime)value).ToString(CultureInfo.CurrentCulture);
								SetInputText(entry.Value, text);
							}
						}
						break;
				}
			}
		}

		private void m_objTypeList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The attribute inputs belong to the type: rebuild them for the new one.
			ChildControlsCreated = false;

			EventHandler handler = (EventHandler)Events[SelectedObjTypeChangedKey];
			if (handler != null)
				handler(this, e);
		}

		private void m_submitButton_Click(object sender, EventArgs e)
		{
			ButtonClickedEventHandler handler = (ButtonClickedEventHandler)Events[SubmitButtonClickedKey];
			if (handler != null)
				handler(this, new ItemEventArgs());
		}

		private IObjType SelectedObjTypeFromRequest()
		{
			// Before the list has loaded its posted state, the request tells which type the user chose.
			if (Page != null && Page.IsPostBack && m_objTypeList.Visible)
			{
				string posted = Page.Request.Form[m_objTypeList.UniqueID];
				if (!string.IsNullOrEmpty(posted))
				{
					foreach (IObjType objType in m_possibleObjTypes)
					{
						if (objType.Name == posted)
							return objType;
					}
				}
			}
			return m_preselectedObjType;
		}

		private bool IsExcluded(AttrDefSpec spec)
		{
			foreach (AttrDefSpec excluded in m_excludedAttributes)
			{
				if (excluded.Equals(spec))
					return true;
			}
			return false;
		}

		private WebControl NewAttrInput(IAttrDef attrDef, AttrDefSpec spec)
		{
			object predefined;
			m_predefinedAttributes.TryGetValue(spec, out predefined);

			WebControl input;
			switch (attrDef.AttrType.ValueType)
			{
				case AttrValueType.Binary:
					return null;
				case AttrValueType.Bool:
					DropDownList boolList = new DropDownList();
					boolList.Items.Add(new ListItem("*", ""));
					boolList.Items.Add(new ListItem(WebTexts.True, bool.TrueString));
					boolList.Items.Add(new ListItem(WebTexts.False, bool.FalseString));
					input = boolList;
					break;
				default:
					input = new TextBox();
					break;
			}
			input.ID = "attr_" + attrDef.Id;
			if (predefined != null)
			{
				string text = predefined is DateTime ? ((DateTime)predefined).ToString(CultureInfo.CurrentCulture) : Convert.ToString(predefined, CultureInfo.InvariantCulture);
				SetInputText(input, text);
			}
			return input;
		}

		private static void SetInputText(WebControl input, string text)
		{
			if (input is DropDownList)
			{
				DropDownList list = (DropDownList)input;
				ListItem item = list.Items.FindByValue(text);
				if (item != null)
					list.SelectedValue = item.Value;
			}
			else
			{
				((TextBox)input).Text = text;
			}
		}

		private static TextBox NewTextBox(string id, string text, bool visible)
		{
			TextBox box = new TextBox();
			box.ID = id;
			box.Text = text;
			box.Visible = visible;
			return box;
		}

		private static void AddRow(Table table, string caption, WebControl input)
		{
			TableRow row = new TableRow();
			TableCell captionCell = new TableCell();
			captionCell.Text = System.Web.HttpUtility.HtmlEncode(caption) + ":";
			TableCell inputCell = new TableCell();
			inputCell.Controls.Add(input);
			row.Cells.Add(captionCell);
			row.Cells.Add(inputCell);
			// A hidden input hides its row too.
			row.Visible = input.Visible;
			table.Rows.Add(row);
		}

		private string PatternOf(string text)
		{
			return UsePatterns && !text.EndsWith("*") ? text + "*" : text;
		}

		private void AddTextConstraint(FindQuerySpecification pSpecification, FindQueryParameters pParameters, FindFieldType fieldType, string parameterName, string text)
		{
			if (text == null || text.Trim() == "")
				return;

			FindConstraint constraint = new FindConstraint();
			constraint.ItemType = FindItemType.Object;
			constraint.FieldType = fieldType;
			constraint.Parameter0Name = parameterName;
			constraint.ConstraintType = (UsePatterns || text.Contains("*")) ? FindConstraintType.Like : FindConstraintType.Equal;
			pSpecification.Constraints.Add(constraint);
			pParameters.ConstraintValues.Add(new FindConstraintValue(parameterName, PatternOf(text)));
		}
	}
}
