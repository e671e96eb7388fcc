using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Application;
using RaltaDor.IceNet.Web.Utils;


namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Provides a control displaying the attributes of an IceNet Object.
	/// </summary>
	public class ObjectAttributesControl : IceNetCompositeControl, INamingContainer, IObjectAttributesControl
	{

		#region Events

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.ControlAdded"/> event.
		/// </summary>
		public event ControlEventHandler ControlAdded;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.MultilineLinkClicked"/> event.
		/// </summary>
		public event AttrValueControlEventHandler MultilineLinkClicked;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.MultilineLinkAdded"/> event.
		/// </summary>
		public event AttrValueControlEventHandler MultilineLinkAdded;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.RangeHelperButtonAdded"/> event.
		/// </summary>
		public event AttrValueControlEventHandler RangeHelperButtonAdded;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.RangeHelperButtonClicked"/> event.
		/// </summary>
		public event AttrValueControlEventHandler RangeHelperButtonClicked;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.SubmitClicked"/> event.
		/// </summary>
		public event EventHandler SubmitClicked;

		/// <summary>
		/// Represents the method that will handle the <see cref="ObjectAttributesControl.CustomizableRowAdded"/> event.
		/// </summary>
		public event CustomizableAttributeRowEventHandler CustomizableRowAdded;

		#endregion


		#region Properties

		[Browsable(false)]
		public IceNetTable Table
		{
			get { return m_pIceNetTable; }
		}

		protected TableCell HeaderCellValue
		{
			get { return m_pHdrCellValue; }
		}


		private bool m_bDisplayButton = true;

		[DefaultValue(true)]
		public bool DisplayButton
		{
			get { return m_bDisplayButton; }
			set
			{
                // Only changes the layout when the control is editable, since a read-only control
                // never shows the button.
                if (!m_readonly && m_bDisplayButton != value)
                    this.ChildControlsCreated = false;

                m_bDisplayButton = value;
			}
		}

		private bool m_bDisplayHeader = true;

		/// <summary>
		/// Gets/sets whether the header row is displayed.
		/// </summary>
		[DefaultValue(true)]
		public bool DisplayHeaderRow
		{
			get { return m_bDisplayHeader; }
			set { m_bDisplayHeader = value; }
		}

		private bool m_bClickOnce = false;

		/// <summary>
		/// Gets/sets a value preventing multiple clicks of the submit button.
		/// </summary>
		[DefaultValue(false)]
		public bool ClickOnce
		{
			get { return m_bClickOnce; }
			set
			{
				if (m_bClickOnce != value)
					this.ChildControlsCreated = false;

				m_bClickOnce = value;
			}
		}

		private bool m_displayDescription = false;

		[DefaultValue(false)]
		public bool DisplayDescription
		{
			get { return m_displayDescription; }
			set
			{
				if (m_displayDescription != value)
					this.ChildControlsCreated = false;
		
				m_displayDescription = value;
			}
		}

		private string m_validationGroup = null;

		/// <summary>
		/// Gets/sets the validation group for every control of the ObjectAttributes control.
		/// Note: each instance of the ObjectAttribute control on a page, must use a different
		/// validation group string.
		/// </summary>
		public string ValidationGroup
		{
			get { return m_validationGroup; }
			set { m_validationGroup = value; }
		}

		private IObject m_pObject = null;

		/// <summary>
		/// Gets/sets the Object whose attributes should be displayed.
		/// </summary>
        public IObject Object
		{
			get { return m_pObject; }
			set { m_pObject = value; }
		}


		private bool m_bDisplayRange = false;

		[DefaultValue(false)]
		public bool DisplayRange
		{
			get { return m_bDisplayRange; }
			set
			{
				if (m_bDisplayRange != value)
					this.ChildControlsCreated = false;		// force recreate of controls.

				m_bDisplayRange = value;
			}
		}


		private bool m_bDisplayUnit = false;

		[DefaultValue(false)]
		public bool DisplayUnit
		{
			get { return m_bDisplayUnit; }
			set
			{
				if (m_bDisplayUnit != value)
					this.ChildControlsCreated = false;		// force recreate of controls.

				m_bDisplayUnit = value;
			}
		}

		private bool m_standardCalender = true;

		public bool StandardCalender
		{
			get { return m_standardCalender; }
			set
			{
				m_standardCalender = value;
			}
		}

		private bool m_createSubmitButtonInTopRow = false;

		[DefaultValue(false)]
		public bool CreateSubmitButtonInTopRow
		{
			get { return m_createSubmitButtonInTopRow; }
			set
			{
				// A top-row button exists only when DisplayButton is set, so other changes need no
				// rebuild.
				if (m_bDisplayButton && (m_createSubmitButtonInTopRow != value))
					this.ChildControlsCreated = false;		// force recreation of controls.

				m_createSubmitButtonInTopRow = value;
			}
		}

		private bool m_bRangeHelpButton = false;

		[DefaultValue(false)]
		public bool DisplayRangeHelpButton
		{
			get { return m_bRangeHelpButton; }
			set
			{
				// The range help button shows only with DisplayRange, so only then does a change
				// need a rebuild.
				if (m_bDisplayRange && (m_bRangeHelpButton != value))
					this.ChildControlsCreated = false;		// force recreate

				m_bRangeHelpButton = value;
			}
		}

		private bool m_readonly = false;

		[DefaultValue(false)]
		public bool ReadOnly
		{
			set
			{
                if (m_readonly != value)
                {
                    this.ChildControlsCreated = false;
                }
				m_readonly = value;
			}
			get
			{
				return m_readonly;
			}
		}


		private string m_rangeHelpImgUrl = null;

		/// <summary>
		/// Gets/sets the url for the image the range help button uses.
		/// </summary>
		public string RangeHelpButtonImageUrl
		{
			get { return m_rangeHelpImgUrl; }
			set { m_rangeHelpImgUrl = value; }
		}


		private string m_parSort = "sort";

		/// <summary>
		/// Gets/sets the name of the parameter identifying the sorting column
		/// in the connection URL.
		/// </summary>
		/// <remarks>
		/// If this value is changed when the page already has been loaded, an
		/// important change is forcing the control to recreate its child
		/// controls.
		/// </remarks>
		[DefaultValue("sort")]
		public string SortParameter
		{
			get
			{
				return this.m_parSort;
			}
			set
			{
				if (m_parSort != value)
					this.ChildControlsCreated = false;  // recreate controls

				m_parSort = value;
			}
		}

		private string m_parSortDir = "sortdir";

		/// <summary>
		/// Gets/sets the name of the parameter identifying the direction of the
		/// sorting in the column.
		/// </summary>
		/// <remarks>
		/// If this value is changed when the page already has been loaded, an
		/// important change is forcing the control to recreate its child
		/// controls.
		/// </remarks>
		[DefaultValue("sortdir")]
		public string SortDirectionParameter
		{
			get
			{
				return this.m_parSortDir;
			}
			set
			{
				if (m_parSortDir != value)
					this.ChildControlsCreated = false;	// recreate controls

				m_parSortDir = value;
			}
		}


        public enum DescriptionDisplayPosition
        {
            Normal,
            RightMost,
            // spelling of the BatchHub UI (063): the description after the value
            BelowValue = RightMost
        }


        private DescriptionDisplayPosition m_descrPos = DescriptionDisplayPosition.Normal;

		/// <summary>
        /// Sets/gets whether the description columns is "Normal" (numbering between the name and the value column) or
        /// on the "RightMost" position (after the unit column).
		/// </summary>
		[DefaultValue(DescriptionDisplayPosition.Normal)]
        public DescriptionDisplayPosition DescriptionPosition
		{
			get { return m_descrPos; }
			set { m_descrPos = value; }
		}




        private Unit m_textBoxHeight = new Unit(100, UnitType.Pixel);



        /// <summary>
        /// When rendering Multiline text-boxes their height can determined in pixels using this property.
        /// </summary>
        public Unit TextBoxHeight
        {
            get
            {
                return m_textBoxHeight;
            }
            set
            {
                if (this.m_textBoxHeight != value)
                    this.ChildControlsCreated = false;
                m_textBoxHeight = value;
            }
        }


		private string m_pageUrl = null;

		/// <summary>
		/// Gets/sets the url used for generating the urls to sort a columns sort
		/// direction.
		/// </summary>
		public string PageUrl
		{
			get { return m_pageUrl; }
			set { m_pageUrl = value; }
		}


		public class StyleSheetClasses
		{
			public string RightNoBorderEdit = "ice_datatable_rnb_edit";
			public string RightLeftNoBorderEdit = "ice_datatable_lrnb_edit";
			public string LeftNoBorderEdit = "ice_datatable_lnb_edit";
			public string LeftNoBorder = "ice_datatable_lnb";


            public TableBuilder.CssStyles TableBuilderCssClasses = TableBuilder.CssStyles.DataTable;
		};


		private StyleSheetClasses m_pCssClasses = new StyleSheetClasses();

		
		/// <summary>
		/// The STYLE-classes this control uses for rendering itself.
		/// </summary>
		public StyleSheetClasses CssClasses
		{
			get { return m_pCssClasses; }
		}


        ///<summary>
        ///Gets/Sets whether attributes of type "MULTILINE" should be rendered as in a HTML-TextArea (True) or
        ///as a LinkButton again linking to a TextArea descibing the multiline attribute. This is especially useful
        ///if this control is used on a clippoard or in a short version of an attribute-viever
        ///</summary>
        [DefaultValue(false)]
        public bool ShowBulkAttrsAsMultiline
        {
            get
            {
                return m_showBulkAttrAsMultiline;
            }
            set
            {
                if (this.m_showBulkAttrAsMultiline != value)
                    this.ChildControlsCreated = false;

                this.m_showBulkAttrAsMultiline = value;
            }
        }



		#region Attribute Sorting

		private GenericCollectionBase<AttrDefSpec> m_excludedAttrs = null;

		/// <summary>
		/// Gets the list of attributes not to display.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public List<AttrDefSpec> ExcludedAttributes
		{
			get
			{
				if (m_excludedAttrs == null)
				{
					m_excludedAttrs = new GenericCollectionBase<AttrDefSpec>();
					m_excludedAttrs.CollectionChanged += new EventHandler(m_attrSorter_OnChange);
				}

				return m_excludedAttrs;
			}
		}

		/// <summary>
		/// Determines whether or to display the specified attribute.
		/// </summary>
		/// <param name="attrDefSpec">
		/// The attribute specification (definition name and attribute name) of
		/// the attribute to test.</param>
		public bool IsExcluded(AttrDefSpec attrDefSpec)
		{
			foreach (AttrDefSpec spec in this.ExcludedAttributes)
			{
				if ((spec.AttrDefName == attrDefSpec.AttrDefName) &&
					(spec.DeclTypeName == attrDefSpec.DeclTypeName))
				{
					return true;
				}
			}
			return false;
		}


		private GenericCollectionBase<AttrDefSpec> m_readonlyAttrs = null;

		/// <summary>
		/// Gets the list of attributes displayed read-only.
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public List<AttrDefSpec> ReadOnlyAttributes
		{
			get
			{
				if (m_readonlyAttrs == null)
				{
					m_readonlyAttrs = new GenericCollectionBase<AttrDefSpec>();
					m_readonlyAttrs.CollectionChanged += new EventHandler(m_attrSorter_OnChange);
				}

				return m_readonlyAttrs;
			}
		}

		void m_attrSorter_OnChange(object sender, EventArgs e)
		{
			this.ChildControlsCreated = false;
		}

		private Dictionary<AttrDefSpec, object> m_predefinedAttrs = new Dictionary<AttrDefSpec,object>();

		/// <summary>
		/// Lists the attributes that should be pre-set with specified values before the
		/// user manipulates the values.
		/// </summary>
		public Dictionary<AttrDefSpec, object> PredefinedAttributes
		{
			get { return m_predefinedAttrs; }
		}

		private GenericCollectionBase<AttrDefSpec> m_requiredAttributes = null;

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GenericCollectionBase<AttrDefSpec> RequiredAttributes
		{
			get 
			{
				if (m_requiredAttributes == null)
				{
					m_requiredAttributes = new GenericCollectionBase<AttrDefSpec>();
					m_requiredAttributes.CollectionChanged += new EventHandler(m_attrSorter_OnChange);
				}

				return m_requiredAttributes;
			}
		}


		private GenericCollectionBase<AttrDefSpec> m_customizableAttributes = null;

		/// <summary>
		/// This List contains all attributes whose <see cref="AttrDefSpec"/> objects are part
		/// of this list, the presenter developer will provide specialisied controls for the user
		/// to manipulated their values.<br/><br/>
		/// If users decided to provide their own attribute-manipulating control or their own
		/// control for date-fields <see cref="ObjectAttributesControl.CustomizableRowAdded"/> can
		/// be used for that.<br/>
		/// Attributes whose values are contained in this List are rendered without any kind of special
		/// additional HTML-controls for any ranges/unit/help-buttons
		/// </summary>
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public List<AttrDefSpec> CustomizableAttributes
		{
			get
			{
				if (m_customizableAttributes == null)
				{
					m_customizableAttributes = new GenericCollectionBase<AttrDefSpec>();
					m_customizableAttributes.CollectionChanged += new EventHandler(m_attrSorter_OnChange);
				}

				return m_customizableAttributes;
			}
		}


		private bool m_acceptCommaAsFloatingPoint = false;

		
		/// <summary>
		/// Gets/sets whether comma should be accepted for indicated floating-point or not. By default
		/// only a period-character is accepted as comma-symbol for floating-point values..
		/// </summary>
		[DefaultValue(false)]
		public bool AcceptCommaAsFloatingPoint
		{
			get { return m_acceptCommaAsFloatingPoint; }
			set
			{
				if (m_acceptCommaAsFloatingPoint != value)
				{
					this.ChildControlsCreated = false;
					// The cached parser depends on this flag and is rebuilt on the next use.
					m_pAttrValueParsingHelper = null;
				}

				m_acceptCommaAsFloatingPoint = value;
			}
		}

		/// <summary>
		/// Gets the helper converting attribute values between their model and
		/// their textual representation.
		/// </summary>
		protected virtual IGuiAttrValueParsingHelper AttrValueParsingHelper
		{
			get
			{
				if (m_pAttrValueParsingHelper == null)
					m_pAttrValueParsingHelper = new GuiAttrValueParsingHelper(this.AcceptCommaAsFloatingPoint);

				return m_pAttrValueParsingHelper;
			}
		}
		
		#endregion

		#endregion


		#region Public Methods

		/// <summary>
		/// Constructor. Don't forget to set an object before using dialog.
		/// </summary>
		public ObjectAttributesControl() : base()
		{
			this.Load += new EventHandler(ObjectAttributesControl_Load);
			m_pycalControls = new Dictionary<string, DhtmlCalendar>();
			m_predefinedAttrs = new Dictionary<AttrDefSpec, object>();
			m_createSubmitButtonInTopRowdownrows = new Dictionary<TableRow, IAttrDef>();
			m_createSubmitButtonInTopRowdowncells = new Dictionary<TableRow, TableCell>();

			// The config is picked by Repository during construction, so this member must be
			// usable by then.
			m_pAppConfig = ((ApplicationConfig)(RepositoryConfigBase<ApplicationConfig>.Settings[Repository]));
		}

		/// <summary>
		/// Convenience constructor that sets the initialization <see cref="Object"/> for
		/// developer comfort.
		/// </summary>
		/// <param name="pObject">
		/// Reference to the object whose properties should be set.</param>
		public ObjectAttributesControl(IObject pObject) : this()
		{
			if (pObject == null)
				throw new ArgumentNullException("pObject");

			m_pObject = pObject;
		}


		protected override void Render(HtmlTextWriter writer)
		{
            if (this.DesignMode)
                return;

			base.Render(writer);
		}

		/// <summary>
		/// Overridden method that creates the child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
            if (this.DesignMode)
                return;

			if (this.Object != null)
			{
				InitializeComponents();

                if (m_bDisplayHeader == true)
					CreateHeader();

				// A top button is added before the attribute rows, so its column span counts only
				// the header columns.
				if (m_createSubmitButtonInTopRow == true && m_readonly == false && m_bDisplayButton)
					CreateButton();

				CreateControls();

				if (m_readonly == false && m_bDisplayButton)
					CreateButton();

				// The value header is reset to one column, then widened for each extra edit column
				// that follows each value cell. Example: range help and calendars both on give a
				// span of 3.
				if (m_bDisplayHeader == true)
					m_pHdrCellValue.ColumnSpan = 1;

				if (m_readonly == false)
				{
					if (m_bRangeHelpButton && m_bDisplayHeader)
						m_pHdrCellValue.ColumnSpan++;
					
					// The calendar dictionary is filled in CreateControls, so this check must come
					// after it.
					if (m_pycalControls.Count > 0 && m_bDisplayHeader)
						m_pHdrCellValue.ColumnSpan++;
				}

				this.OnRenderingFinished();
			}
			
			// Skipped when Object is null, because LoadValues and FillPredefinedAttributes read
			// this.Object.
			if (this.Object != null)
				LoadValues();

			// Preset values are applied after LoadValues, so they overwrite what the object holds.
			// They are not re-applied on postback once the child controls exist.
			if (this.Object != null)
				FillPredefinedAttributes();
		}

		protected void OnRenderingFinished()
		{
			if (RenderingFinished != null) 
				RenderingFinished(this, new EventArgs());
		}
		#endregion

		#region Protected Methods


		protected virtual void InitializeComponents()
		{
			m_pIceNetTable = new IceNetTable();

			if (!this.Width.IsEmpty)
				m_pIceNetTable.Width = this.Width;
			
			string sUrl = m_pageUrl;

			// use Request.RawUrl as default URL
			if (string.IsNullOrEmpty(sUrl))
				sUrl = this.Page.Request.RawUrl;

            m_pTableBuilder = new TableBuilder(
                m_pIceNetTable, this.DesignMode ? "" : sUrl, m_pCssClasses.TableBuilderCssClasses
            );


			// define the parameter names used for sorting the columns in the connection URLs
			m_pTableBuilder.SortDirectionParameter = this.SortDirectionParameter;
			m_pTableBuilder.SortParameter = this.SortParameter;


			this.Controls.Add(m_pIceNetTable);

			// prepare hashtables to store the created controls
			m_pTextboxControls = new Hashtable();
            m_pDropDownLists   = new Hashtable();
			m_pLinkButtonControls = new Hashtable();
			m_pRangeButtonControls = new Hashtable();
			m_pReadOnlyControls = new Hashtable();
		}


		private int GetTableColumnsCount()
		{
			int iTableColumns = 0;

			foreach (TableRow row in m_pTableBuilder.Table.Rows)
			{
				if (row.Cells.Count > iTableColumns)
					iTableColumns = row.Cells.Count;
			}
			return iTableColumns;
		}

		protected virtual void CreateButton()
		{
			var pButton = new IceNetButton();

			pButton.Text = WebTexts.Save;
			pButton.CssClass = "ice_input";
			pButton.Click += buttonSubmit_Click;
			pButton.ClickOnce = this.ClickOnce;
			pButton.ValidationGroup = this.ValidationGroup;

			m_pTableBuilder.NewRow(TableBuilder.RowStyle.Button);
			var cell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Button);
			// Spans the widest row built so far. Rows added after this call are not counted.
			cell.ColumnSpan = GetTableColumnsCount();
			cell.Controls.Add(pButton);
		}


		protected virtual void CreateHeader()
		{
			m_pTableBuilder.NewRow();

			m_pTableBuilder.NewHeaderCell(IceNetTexts.Name, "name");

            if (DescriptionPosition == DescriptionDisplayPosition.Normal && DisplayDescription == true)
				m_pTableBuilder.NewHeaderCell(IceNetTexts.Description, "descr");		
	
			m_pHdrCellValue = m_pTableBuilder.NewHeaderCell(IceNetTexts.Value);

			if (this.DisplayRange == true)
				m_pTableBuilder.NewHeaderCell(IceNetTexts.Range);

			if (this.DisplayUnit == true)
				m_pTableBuilder.NewHeaderCell(IceNetTexts.Unit, "unit");

            if (DescriptionPosition == DescriptionDisplayPosition.RightMost && DisplayDescription == true)
				m_pTableBuilder.NewHeaderCell(IceNetTexts.Description, "descr");
		}


		private bool IsIncludedAttr(IAttrDef pAttrDef)
		{
			bool bIsIncluded = true;
			
			if (this.ExcludedAttributes != null && 
				this.ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef)))
			{
				bIsIncluded = false;
			}

			return bIsIncluded;
		}

		
		private bool IsAttrReadOnly(IAttrDef pAttrDef)
		{
			bool bReadOnly = false;

			if (this.ReadOnlyAttributes != null && 
				this.ReadOnlyAttributes.Contains(new AttrDefSpec(pAttrDef)))
			{
				bReadOnly = true;
			}

			return bReadOnly;
		}


		public bool IsCustomizableAttribute(IAttrDef pAttrDef)
		{
			foreach (AttrDefSpec spec in this.CustomizableAttributes)
			{
				if ((spec.AttrDefName == pAttrDef.Name) &&
					(spec.DeclTypeName == pAttrDef.ObjType.Name))
				{
					return true;
				}
			}
			return false;
		}


        /// <summary>
        /// Gets the list of attribute definitions of the object's type,
        /// including inherited ones.
        /// </summary>
        /// <returns>
        /// Returns an array of <see cref="IAttrDef"/>.
        /// </returns>
        protected virtual IAttrDef[] GetAttrDefs()
        {
            return this.Object.ObjType.GetAttrDefs(true);
        }


		/// <summary>
		/// Initialises the predefined attributes using the developer-provided dictionary.
		/// </summary>
		protected virtual void FillPredefinedAttributes()
		{
			IAttrDef[] pAttrDefs = GetAttrDefs();

			for (int i = 0; i < pAttrDefs.Length; i++)
			{
				string sAttrDefId = pAttrDefs[i].Id;

				if (m_predefinedAttrs.ContainsKey(
						new AttrDefSpec(pAttrDefs[i])))
				{
					object sValue = 
						m_predefinedAttrs[new AttrDefSpec(pAttrDefs[i])];

					// Editable attributes get the value in their input control, read-only ones in
					// their label.
					if (!(this.ReadOnly || this.IsAttrReadOnly(pAttrDefs[i])))
					{
						if (pAttrDefs[i].AttrType.ValueType == AttrValueType.Enum ||
							this.CheckIsSpecialEnumAttr(pAttrDefs[i].AttrType))
						{
							if (m_pDropDownLists.ContainsKey(sAttrDefId))
							{
								DropDownList pDd = 
									(DropDownList) m_pDropDownLists[sAttrDefId];

								// The selection is set only to a value the list already holds,
								// because SelectedValue throws for an unknown value.
								if (((string)sValue != "") &&
                                    this.IsValidStringValue(pDd, (string)sValue)
                                )
								{
									pDd.SelectedValue = (string) sValue;
								}
							}
						}
						else if (pAttrDefs[i].AttrType.ValueType == AttrValueType.Bool)
						{
							if (m_pDropDownLists.ContainsKey(sAttrDefId))
							{
								DropDownList pDd =
									(DropDownList) m_pDropDownLists[sAttrDefId];

								// The cast throws unless the preset value for a Bit attribute is a
								// bool.
								pDd.SelectedValue = 
									((bool) sValue) ? "true" : "false";
							}
						}
                        else if (pAttrDefs[i].AttrType.ValueType == AttrValueType.String &&
                                 pAttrDefs[i].AttrType.RangeSpec == "[Text]")
                        {
                            // text-only attributes are displayed as links and are not pre-set
                        }
						else
						{
							if (m_pTextboxControls.ContainsKey(sAttrDefId))
							{
								TextBox pTb =
									(TextBox) m_pTextboxControls[sAttrDefId];

								pTb.Text = this.RenderValueModel2UI(
									new AttrValue(pAttrDefs[i], sValue, true)
								);
							}
						}
					}
					else
					{
						Label pLabel = (Label) m_pReadOnlyControls[sAttrDefId];

						if (pLabel != null)
						{
							// If the attribute consists only of one word, it cannot be
							// automatically broken into lines because it lacks space
							// characters. Therefore the class for all attribute values
							// if informed via an inline style.
							Control pParent = pLabel.Parent;
							if (pParent != null && pParent is TableCell)
								((TableCell) pParent).Style.Add("word-break", "break-all");

							pLabel.Text = Html(this.RenderValueModel2UI(
								new AttrValue(pAttrDefs[i], sValue, true)));
						}
					}
				}
			}
		}

		public void ForcePredefinedAttributes()
		{
			FillPredefinedAttributes();
		}


		private bool IsValidStringValue(DropDownList pDd, string sValue)
		{
			foreach (ListItem item in pDd.Items)
			{
				if (item.Value == sValue)
					return true;
			}

			return false;
		}


		protected virtual void CreateControls()
		{
			AttrValue[] attributes = this.GetAttrValues();

			bool bNeedsCalendars = false;

			// One DateTime attribute that can be edited is enough to give every row a picker cell,
			// so all rows keep the same number of columns.
			if (!m_readonly)
			{
				foreach (AttrValue value in attributes)
				{
					if (this.IsIncludedAttr(value.AttrDef) == true
						 && !this.IsAttrReadOnly(value.AttrDef)
						 && value.AttrDef.AttrType.ValueType == AttrValueType.DateTime)
					{
						bNeedsCalendars = true;
						break;
					}
				}
			}

			if (attributes.Length > 0)
			{
				if (m_pTableBuilder.GetSortBy() != null)
				{
					// Sorting must happen before the rows are built, because the rows are added in
					// array order.
					Array.Sort(
						attributes,
						new AttrValueSorter(m_pTableBuilder.GetSortBy(), m_pTableBuilder.GetSortDirection()));
				}

				bool bFoundAttributes = false;

				foreach (AttrValue value in attributes)
				{
					if (this.IsIncludedAttr(value.AttrDef))
					{
						bFoundAttributes = true;

						TableRow row = m_pTableBuilder.NewRow();

						//in Render we need this row for Spacers and the button
						//if this row gets removed, we need a new list, for speed lets refer to this dictionary
						m_createSubmitButtonInTopRowdownrows.Add(row, value.AttrDef);
							
						IAttrDef pAttrDef = value.AttrDef;
						IAttrType pAttrType = pAttrDef.AttrType;
						string sRange = pAttrType.RangeSpec;

						TableCell nameCell = m_pTableBuilder.NewCell();
						// The description cell is always built and then moved or removed, so the
						// cell order stays the same whatever the settings.
						TableCell descCell = m_pTableBuilder.NewCell();

						TableCell valueCell = null;
						TableCell rangeCell = null;
						TableCell pickerCell = null;

						bool bReadOnly =
							this.ReadOnly || this.IsAttrReadOnly(value.AttrDef);

						if (bReadOnly == false)
						{
							valueCell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Standard);

							if (bNeedsCalendars || m_bRangeHelpButton)
								valueCell.CssClass = m_pCssClasses.RightNoBorderEdit;

							if (bNeedsCalendars)
							{
								pickerCell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Standard);

								pickerCell.CssClass = 
									m_bRangeHelpButton ? 
									m_pCssClasses.RightLeftNoBorderEdit : 
									m_pCssClasses.LeftNoBorderEdit;
								
								m_createSubmitButtonInTopRowdowncells[row] = pickerCell;
							}

							if (m_bRangeHelpButton)
							{
								rangeCell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Standard);
								rangeCell.CssClass = m_pCssClasses.LeftNoBorder;
							}
						}
						else
						{
							valueCell = m_pTableBuilder.NewCell();

							// Read-only attributes in an editable table still get empty picker and
							// range cells, so their rows line up with the editable ones.
							if (!this.ReadOnly)
							{
								if (bNeedsCalendars)
									pickerCell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Standard);

								if (m_bRangeHelpButton)
									rangeCell = m_pTableBuilder.NewCell(TableBuilder.CellStyle.Standard);
							}
						}

						valueCell.Wrap = 
							pAttrType.ValueType == AttrValueType.String;

						if (this.DisplayRange)
						{
							TableCell cell = m_pTableBuilder.NewCell();
							cell.Wrap = false;

							cell.Text = Html(this.RenderRangeModel2UI(pAttrDef));
						}

						if (this.DisplayUnit)
						{
							// The unit cell is added after the range cell, matching the header
							// order in CreateHeader.
							TableCell cell = this.DisplayUnit ? m_pTableBuilder.NewCell() : null;
							cell.Wrap = false;

							cell.Text = Html(this.RenderUnitModel2UI(pAttrDef));
						}

						nameCell.Wrap = false;
						nameCell.Text = Html(ModelUtils.GetDisplayName(pAttrDef));

						descCell.Text = Html(ModelUtils.GetDescription(pAttrDef));

						if (this.DisplayDescription)
						{
                            if (DescriptionPosition == DescriptionDisplayPosition.RightMost)
							{
								// if the status of DisplayDescRightmost has changed, take
								// care of this!

								row.Cells.Remove(descCell);
								row.Cells.Add(descCell);
							}
						}
						else
						{
							row.Cells.Remove(descCell);
						}

						WebControl pCntrl;

						if (bReadOnly)
						{
							// prepare read-only (Label) control

							Label pLabel = new Label();

							valueCell.Controls.Add(pLabel);
							valueCell.Style["width"] = "40ex";

							if (this.ControlAdded != null)
								this.ControlAdded(this, new ControlEventArgs(pLabel));

							m_pReadOnlyControls[pAttrDef.Id] = pLabel;
							pCntrl = pLabel;
						}
						else if (
							pAttrType.ValueType == AttrValueType.Enum ||
							this.CheckIsSpecialEnumAttr(pAttrDef.AttrType)
						)
						{
							// prepare the display of enumeration attribute values

							bool m_bidLink = false;

							DropDownList pEnumDropDownList = new DropDownList();
							pEnumDropDownList.ID = "attr_" + pAttrDef.Id;
							pEnumDropDownList.CssClass = "ice_input";
							pEnumDropDownList.Style["width"] = "20em";

							string[] enumValues;

							if (pAttrType.ValueType == AttrValueType.Enum)
							{
								enumValues = pAttrType.GetEnumValues();
							}
							else
							{
								// ValueType is a string
								enumValues = m_pAppConfig.ReferenceValueLists[pAttrType.Name].Values.ToArray();
								m_bidLink = m_pAppConfig.ReferenceValueLists[pAttrType.Name].MultiSelect;
								if (m_bidLink == true)
								{
									pEnumDropDownList.CssClass += " multiselect";
								}
							}

							// A "?" entry with an empty value is added when the current value is
							// not in the list, so nothing wrong is shown as selected. Multi-select
							// lists get no such entry.
							if (Array.IndexOf(enumValues, value.Value) < 0 && !m_bidLink)
							{
								pEnumDropDownList.Items.Add(new ListItem("?", ""));
							}

							foreach (string enumValue in enumValues)
							{
								pEnumDropDownList.Items.Add(new ListItem(
									ModelUtils.GetEnumDisplayValue(
										pAttrDef.AttrType,
										enumValue),
									enumValue));
							}


							valueCell.Controls.Add(pEnumDropDownList);

							if (this.ControlAdded != null)
								this.ControlAdded(this, new ControlEventArgs(pEnumDropDownList));

							m_pDropDownLists[pAttrDef.Id] = pEnumDropDownList;
							pCntrl = pEnumDropDownList;

                            // Selection can only be pre-set when selectable values are known
                            // at the time this method is called. This is always true for
                            // bit-values (Yes/No).
                            //
                            // If predefined attributes are set here, the PredefinedAttribute
                            // collections needs any kind of strong type checking because
                            // you cannot set a non-existing value as selectable value!
						}
						else if (pAttrDef.AttrType.ValueType == AttrValueType.String &&
									sRange == "[Text]")
						{
							valueCell.Style["width"] = "40ex";

							// prepare hyperlink to text copy
							var pLink = new LinkButton();
							pLink.CssClass = "ice_link";
							pLink.ID = "attr_" + pAttrDef.Id;
							pLink.CommandArgument = "attr_" + pAttrDef.Id;
							pLink.Click += pLink_Click;

							valueCell.Controls.Add(pLink);

							m_pLinkButtonControls[pAttrDef.Id] = pLink;

							if (this.MultilineLinkAdded != null)
							{
								this.MultilineLinkAdded(
								this,
								new AttrValueControlEventArgs(pLink, value));
							}

							pCntrl = pLink;
						}
						else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
						{
							DropDownList pYesNoDropDownList = new DropDownList();
							
							pYesNoDropDownList.ID = "attr_" + pAttrDef.Id;
							pYesNoDropDownList.CssClass = "ice_input";
							pYesNoDropDownList.Style["width"] = "20em";

							pYesNoDropDownList.Items.Add(new ListItem("?", ""));
							pYesNoDropDownList.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
							pYesNoDropDownList.Items.Add(new ListItem(IceNetTexts.No, "false"));

							valueCell.Controls.Add(pYesNoDropDownList);

							if (this.ControlAdded != null)
								this.ControlAdded(this, new ControlEventArgs(pYesNoDropDownList));

							pCntrl = pYesNoDropDownList;

							// Save control for reference
							m_pDropDownLists[pAttrDef.Id] = pYesNoDropDownList;
						}
						else
						{
							TextBox pTextBox = new TextBox();

							pTextBox.ID = "attr_" + pAttrDef.Id;
							pTextBox.MaxLength = 256;
							pTextBox.Style["width"] = "20em";
							pTextBox.CssClass = "ice_input";

							if (this.m_showBulkAttrAsMultiline && pAttrDef.StorageType == AttrStorageType.Bulk)
							{
								pTextBox.TextMode = TextBoxMode.MultiLine;
								pTextBox.Style["height"] = TextBoxHeight.ToString();
							}
							
							valueCell.Controls.Add(pTextBox);

							if (this.ControlAdded != null)
								this.ControlAdded(this, new ControlEventArgs(pTextBox));

							m_pTextboxControls[pAttrDef.Id] = pTextBox;
							pCntrl = pTextBox;

							if (
								pAttrType.ValueType == AttrValueType.DateTime &&
								bReadOnly == false
							)
							{
								if (m_standardCalender)
								{
									DhtmlCalendar pCalendar = new DhtmlCalendar();

									pickerCell.Controls.Add(pCalendar);
									// Keyed by the text box ID. The Load handler later looks up
									// the text box with this key and sets the calendar's target.
									m_pycalControls[pTextBox.ID] = pCalendar;
								}
								else
								{
									// With the non-standard calendar, the DateTime attribute is
									// added to CustomizableAttributes, so the page gets the row
									// through CustomizableRowAdded. The list's change event also
									// marks the child controls for re-creation.
									CustomizableAttributes.Add(new AttrDefSpec(pAttrDef));
								}
							}
						}

						if (this.DisplayRange && m_bRangeHelpButton && rangeCell != null)
						{
							ImageButton pRangeButton = null;
							if ((sRange != null) && (sRange != ""))
							{
								// Display a button to display the possible ranges for the attribute value
								pRangeButton = new ImageButton();

								pRangeButton.ImageUrl = this.RangeHelpButtonImageUrl;
								pRangeButton.ID = "range_" + pAttrDef.Id;
								pRangeButton.CommandArgument = "attr_" + pAttrDef.Id;
								pRangeButton.Click += pRangeButton_Click;

								rangeCell.Controls.Add(pRangeButton);

								// Add throws on a duplicate ID, while the other maps use the
								// indexer and overwrite.
								m_pRangeButtonControls.Add(pAttrDef.Id, pRangeButton);

								if (this.RangeHelperButtonAdded != null)
								{
									this.RangeHelperButtonAdded(
										this,
										new AttrValueControlEventArgs(pRangeButton, value));
								}
							}
						}

						if (bReadOnly == false)
						{
							if (pCntrl is ListBox || pCntrl is TextBox)
							{
								// validate on server only is the value type is not bulk
								if (pAttrDef.StorageType != AttrStorageType.Bulk)
								{
									// validate on server
									CustomValidator cv = new CustomValidator();

									cv.ControlToValidate = "attr_" + pAttrDef.Id;
									cv.ErrorMessage = "<br /><span class=\"ice_text_error\">" +
										StringUtils.Html(WebTexts.InvalidAttributeValue) + "</span>";
									cv.Display = ValidatorDisplay.Dynamic;
									cv.EnableClientScript = false;
									cv.ValidationGroup = this.ValidationGroup;

									// The validator is given the value as it was when the controls
									// were built (invariant culture) and the text box to read the
									// new input from.
									AttributesValidateHelper validator = new
										AttributesValidateHelper(
											pAttrType,
											Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture),
											(TextBox) m_pTextboxControls[pAttrDef.Id],
											pAttrDef.StorageType,
											sRange
										);

									cv.ServerValidate +=
										new ServerValidateEventHandler(validator.Validate);

									valueCell.Controls.Add(cv);
								}
							}
						}

						if (bReadOnly == false)
						{
							// used to attach a required field validator
							if (pCntrl is TextBox || pCntrl is DropDownList)
							{
								if (this.RequiredAttributes.Contains(
									new AttrDefSpec(pAttrDef)))
								{
									// The red asterisk is appended after the name text was set, so
									// it is not HTML-encoded.
									nameCell.Text += "<span class=\"ice_text_error\">*</span>";

									// add the required field validator to textboxes and dropdown lists
									valueCell.Controls.Add(
										this.CreateRequiredFieldValidator(
											pCntrl.ID,
											ModelUtils.GetDisplayName(pAttrDef)));
								}
							}
						}

						if (this.CustomizableRowAdded != null && this.IsCustomizableAttribute(pAttrDef))
						{
							List<TableCell> exceptCells = new List<TableCell>();
							// The description, range and picker cells are passed as cells the
							// handler is told to leave alone.
							exceptCells.Add(descCell);
							if (rangeCell != null)
								exceptCells.Add(rangeCell);
							if (pickerCell != null)
								exceptCells.Add(pickerCell);

							this.CustomizableRowAdded(
								this,
								new CustomizableAttributeRowEventArgs(
									pAttrDef,
									nameCell,
									valueCell,
									exceptCells.ToArray()));
						}
					}
				}

				// The attributes exist but all of them are excluded.
				if (bFoundAttributes == false)
				{
					// display that no attributes were found

					TableRow row = m_pTableBuilder.NewRow();

					TableCell cell = m_pTableBuilder.NewCell();
					cell.Text = Html(WebTexts.NoAttributes);
					cell.Font.Italic = true;
					cell.ColumnSpan = GetTableColumnsCount();
					cell.HorizontalAlign = HorizontalAlign.Center;
				}
			}
			else
			{
				// No attribute values at all

				TableRow row = m_pTableBuilder.NewRow();

				TableCell cell = m_pTableBuilder.NewCell();
				cell.Text = Html(WebTexts.NoAttributes);
				cell.Font.Italic = true;
				cell.ColumnSpan = GetTableColumnsCount();
				cell.HorizontalAlign = HorizontalAlign.Center;
			}
		}


		/// <summary>
		/// Gets the attribute values displayed by the control. By default it
		/// gets all attribute values of the defined object.
		/// </summary>
		/// <returns>
		/// Returns the list of attribute values that should be displayed.
		/// </returns>
		protected virtual AttrValue[] GetAttrValues()
		{
			return this.Object.GetAttrValues();
		}


		protected string RenderUnitModel2UI(IAttrDef pAttrDef)
		{
			return this.AttrValueParsingHelper.RenderUnitModel2UI(pAttrDef);
		}


		protected string RenderRangeModel2UI(IAttrDef pAttrDef)
		{
			return this.AttrValueParsingHelper.RenderRangeModel2UI(pAttrDef);
		}


		protected void LoadValues()
		{
			this.EnsureChildControls();

			// Load the attribute values from the underlying object
			AttrValue[] attrValues = this.Object.GetAttrValues();

			foreach (AttrValue value in attrValues)
			{
				IAttrDef pAttrDef = value.AttrDef;

				TextBox pTextBox =
					(TextBox) m_pTextboxControls[pAttrDef.Id];

				if (pTextBox != null)
				{
					string sValue = this.RenderValueModel2UI(value);

					pTextBox.Text = sValue;
				}

				/////////////////

				LinkButton pLink =
					(LinkButton) m_pLinkButtonControls[pAttrDef.Id];

				if (pLink != null)
				{
					// Converts the raw value to text; a null value becomes an empty string and is
					// handled by the empty check below.
					string sValue = Convert.ToString(value.Value);

					// Link text is cut to 100 characters plus "...". Example: 250 characters show
					// as the first 100 and "...".
					if (sValue.Length > 100)
					{
						sValue = sValue.Substring(0, 100) + "...";
					}
					else if (sValue == null || sValue.Length == 0)
					{
						sValue = "(empty...)";
					}

					pLink.Text = Html(sValue);
				}

				/////////////////

				DropDownList pDd =
					(DropDownList) m_pDropDownLists[pAttrDef.Id];

				if (pDd != null)
				{
                    if (value.Value is string)
                    {
                        // Multi-select lists get their stored comma-separated values as a data
                        // attribute for client script instead of a selection. Empty entries are
                        // dropped: "a,,b" becomes "a,b".
                        if (m_pAppConfig.ReferenceValueLists.ContainsKey(value.AttrDef.AttrType.Name) &&
                            m_pAppConfig.ReferenceValueLists[value.AttrDef.AttrType.Name].MultiSelect)
                        {
                            const String custAttrDef = "data-custom-values";
                            const String delimiter = ",";

                            var displayedValues = ((string)value.Value).Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
                            pDd.Attributes.Add(custAttrDef, String.Join(delimiter, displayedValues));
                        }
                        else
                        {
                            int index = 0;
                            foreach (ListItem item in pDd.Items)
                            {
                                // With duplicate item values the last match wins, because the loop
                                // does not stop at the first one.
                                if (value.Value.ToString() == item.Value)
                                {
                                    pDd.SelectedIndex = index;
                                }

                                index++;
                            }
                        }
                    }
                    else if (value.IsValueAssigned && value.Value is bool)
                    {
                        pDd.SelectedValue = (bool)value.Value ? "true" : "false";
                    }
                }

				/////////////////

				Label pLabel =
					(Label) m_pReadOnlyControls[pAttrDef.Id];
				
				if (pLabel != null)
				{
					// If the attribute consists only of one word, it cannot be
					// automatically broken into lines because it lacks space
					// characters. Therefore the class for all attribute values
					// if informed via an inline style.
					Control pParent = pLabel.Parent;
					if (pParent != null && pParent is TableCell)
						((TableCell) pParent).Style.Add("word-break", "break-all");

					pLabel.Text = Html(this.RenderValueModel2UI(value));
				}
			}
		}

		/// <summary>
		/// Converts the internal representation of the specified attribute
		/// value into its textual representation.
		/// <code>
		/// protected override String RenderValueModel2UI(AttrValue val)
		///	{
		///		// Could be anything
		///		return base.RenderValueModel2UI (val);
		///	}
		/// </code>
		/// </summary>
		/// <param name="sAttrValue">
		/// The attribute value to format.
		/// </param>
		/// <returns>
		/// Returns a culture-neutral string representation of the specified
		/// value.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if the <c>sAttrValue</c> parameter references null.
		/// </exception>
		protected virtual string RenderValueModel2UI(AttrValue sAttrValue)
		{
			return this.AttrValueParsingHelper.RenderValueModel2UI(sAttrValue);
		}

		/// <summary>
		/// Gets a textual representation of the symbol of the specified 
		/// attribute.
		/// </summary>
		/// <param name="attrType">
		/// A non-null reference to the attribute to obtain a textual
		/// representation from.
		/// </param>
		/// <param name="sValue">
		/// The optional value whose type and value should be concretized.
		/// </param>
		/// <returns>
		/// Returns the alphabetic or symbolic representation of the attributes
		/// value.
		/// </returns>
		private string GetSymbol(IAttrType attrType, object sValue)
		{
			return this.AttrValueParsingHelper.GetSymbol(attrType, sValue);
		}


		/// <summary>
		/// Writes the values of the controls back into the underlying object.
		/// </summary>
		[Obsolete("Use the Save method instead.")]
		public virtual void PostValues()
		{
			Save();
		}

		/// <summary>
		/// Writes the values of the controls back into the specified object.
		/// </summary>
		/// <param name="pObject">
		/// The non-null reference to the object to write the attribute
		/// values to.
		/// </param>
		[Obsolete("Use the Save method instead.")]
		public virtual void PostValues(IObject pObject)
		{
			Save(pObject);
		}


		public virtual void Save()
		{
			SaveValues(this.Object);
		}


		public virtual void Save(IObject pObject)
		{
			SaveValues(pObject);
		}


		private void SaveValues(IObject pObject)
		{
			pObject.SetAttrValues(
				this.GetChangedValues(pObject)
			);
		}


		public AttrValue[] GetChangedValues(IObject pObject)
		{
			this.EnsureChildControls();

			try
			{
				// Load the attribute values from the underlying object
				AttrValue[] attributes = pObject.GetAttrValues();

				// Collect the attribute values to write back.
				ArrayList newValuesTemp = new ArrayList();

				for (int i = 0; i < attributes.Length; i++)
				{
					IAttrDef pAttrDef    = attributes[i].AttrDef;

					// textbox controls
					TextBox pTextBox     =
						(TextBox) m_pTextboxControls[pAttrDef.Id];

					// dropdown lists for enum attributes and attributes of type
					// bool.
					DropDownList pDdList =
						(DropDownList) m_pDropDownLists[pAttrDef.Id];

					// Disabled controls are skipped, so values a page disabled are never written
					// back.
					if (pTextBox != null && pTextBox.Enabled)
					{
						string newContent = pTextBox.Text;

						// If the textbox should not be left as it was
						// but become empty, it has to be set to null
						// at this point.
						bool bValueChanged;
						object newValue = 
							this.ParseValueUI2Model(attributes[i], newContent, out bValueChanged);

						if (bValueChanged)
						{
							AttrValue newAttrValue = attributes[i];
							
							// An emptied text box becomes an empty string marked unassigned, not a
							// null value.
							newAttrValue.Value = newValue ?? "";
							newAttrValue.IsValueAssigned = newValue != null;

							newValuesTemp.Add(newAttrValue);
						}
					}

					if (pDdList != null && pDdList.Enabled)
					{
						string sSelectedValue = 
							(pDdList.SelectedItem != null) ?
							pDdList.SelectedItem.Value :
							null;

                        if (m_pAppConfig.ReferenceValueLists.ContainsKey(pAttrDef.AttrType.Name))
                        {
                            var referenceValueList = m_pAppConfig.ReferenceValueLists[pAttrDef.AttrType.Name];
                            if (referenceValueList != null && referenceValueList.MultiSelect)
                            {
                                // A multi-select list posts several values. The raw request field
                                // is read because SelectedItem holds only the first one.
                                sSelectedValue = this.Page.Request[pDdList.UniqueID];
                            }
                        }

						bool bValueChanged;
						object newValue = 
							this.ParseValueUI2Model(attributes[i], sSelectedValue, out bValueChanged);

						if (bValueChanged)
						{
							AttrValue newAttrValue = attributes[i];

                            if (attributes[i].AttrDef.AttrType.ValueType == AttrValueType.Enum ||
                                this.CheckIsSpecialEnumAttr(attributes[i].AttrDef.AttrType))
                            {
                                // Enum values are stored as the selected string. The value counts
                                // as assigned only when the parsed result is non-empty, so the "?"
                                // entry clears it.
                                newAttrValue.Value = sSelectedValue;
							    newAttrValue.IsValueAssigned =
								    !string.IsNullOrEmpty((string) newValue);
							}
							else if (attributes[i].AttrDef.AttrType.ValueType == AttrValueType.Bool)
							{
								newAttrValue.Value = newValue;
								newAttrValue.IsValueAssigned = newValue != null;
							}

							newValuesTemp.Add(newAttrValue);
						}
					}
				}

				// Copy values from array list back into an re-sized array
                AttrValue[] newValues = new AttrValue[newValuesTemp.Count];
                newValuesTemp.CopyTo(newValues);

				return newValues;
			}
			catch
			{
				throw;
			}
		}


		protected virtual object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged)
		{
			return this.AttrValueParsingHelper.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
		}



		protected object GetAttrValue(string declaringTypeName, string attrDefName)
		{
			return this.Object.GetAttrValue(declaringTypeName, attrDefName);
		}


		/// <summary>
		/// Creates a validator that reports a missing value of a required attribute.
		/// </summary>
		/// <param name="controlToValidate">
		/// The ID of the control holding the attribute value.
		/// </param>
		/// <param name="displayName">
		/// The display name of the attribute.
		/// </param>
		protected RequiredFieldValidator CreateRequiredFieldValidator(string controlToValidate, string displayName)
		{
			RequiredFieldValidator validator = new RequiredFieldValidator();

			validator.ErrorMessage = "<br />" + Html(WebTexts.MissingAttribute + ": " + displayName);
			validator.CssClass = "ice_text_error";
			validator.Display = ValidatorDisplay.Dynamic;
			validator.ControlToValidate = controlToValidate;
			validator.EnableClientScript = false;
			validator.ValidationGroup = this.ValidationGroup;

			return validator;
		}

		#endregion


		#region Event handlers

        void pLink_Click(object sender, EventArgs e)
        {
            if (this.MultilineLinkClicked != null)
            {
                // CommandArgument holds "attr_" plus the attribute id; the prefix is removed
                // before the repository lookup.
                LinkButton link = (LinkButton)sender;
                IAttrDef pAttrDef =
                    Repository.GetObjAttrDefById(link.CommandArgument.Substring("attr_".Length));
                AttrValue pAttrValue =
                    new AttrValue(
                        pAttrDef,
                        this.GetAttrValue(pAttrDef.ObjType.Name, pAttrDef.Name),
                        true
                    );

                this.MultilineLinkClicked(this, new AttrValueControlEventArgs(link, pAttrValue));
            }
        }


        void pRangeButton_Click(object sender, ImageClickEventArgs e)
        {
            if (this.RangeHelperButtonClicked != null)
            {
                ImageButton link = (ImageButton)sender;
                IAttrDef pAttrDef =
                    Repository.GetObjAttrDefById(link.CommandArgument.Substring("attr_".Length));
                AttrValue pAttrValue =
                    new AttrValue(
                        pAttrDef,
                        this.GetAttrValue(pAttrDef.ObjType.Name, pAttrDef.Name),
                        true
                    );

                this.RangeHelperButtonClicked(this, new AttrValueControlEventArgs(link, pAttrValue));
            }
        }


        void buttonSubmit_Click(object sender, EventArgs e)
        {
            if (this.SubmitClicked != null)
                this.SubmitClicked(this, new EventArgs());
        }

		/// <summary>
		/// Inserts the calendar controls into page.
		/// </summary>
		/// <param name="sender">
		/// The calling object.
		/// </param>
		/// <param name="e">
		/// Event arguments about the event.
		/// </param>
		void ObjectAttributesControl_Load(object sender, EventArgs e)
		{
			// The calendars are created with the child controls, so they must exist before their
			// targets are set.
			this.EnsureChildControls();

			foreach (String key in m_pycalControls.Keys)
			{
				// FindControl searches this naming container, and the text box must be there too,
				// because the calendar targets the ID, not the UniqueID.
				Control theControl = this.FindControl(key);

				// use the ID (not the uniqueID) of the control 
				// because it has to be on the same name container!
				m_pycalControls[key].TargetControlId = theControl.ID;
            }
		}

		#endregion


        bool CheckIsSpecialEnumAttr(IAttrType attrType)
        {
            return (
          attrType.ValueType == AttrValueType.String &&
          this.m_pAppConfig.ReferenceValueLists.ContainsKey(attrType.Name)
            );
        }

        protected Dictionary<String, DhtmlCalendar> CalendarControls => this.m_pycalControls;

		#region Member variables

		protected IGuiAttrValueParsingHelper m_pAttrValueParsingHelper;

		private IceNetTable m_pIceNetTable;
		private TableBuilder m_pTableBuilder;

		private Hashtable m_pTextboxControls;
		private Hashtable m_pLinkButtonControls;
		private Hashtable m_pDropDownLists;
		private Hashtable m_pRangeButtonControls;
		private Hashtable m_pReadOnlyControls;

		private bool m_showBulkAttrAsMultiline = false;

		private Dictionary<string, DhtmlCalendar> m_pycalControls;
		private TableCell m_pHdrCellValue;

		private Dictionary<TableRow, IAttrDef> m_createSubmitButtonInTopRowdownrows;
		private Dictionary<TableRow, TableCell> m_createSubmitButtonInTopRowdowncells;

		private ApplicationConfig m_pAppConfig;


        /// <summary>
        /// Represents the method that will handle right after rendering process has been finished
        /// so developer can insert additional rows
        /// </summary>
        public event EventHandler RenderingFinished;

        #region GetProperty-Members

        [Browsable(false)]
		public int InsertNewRowsAt
		{
			get
			{
				// When not read-only, new rows go in before the last row, which is taken to be the
				// submit button row. Example: 6 rows give index 5.
				if ( !ReadOnly )
				{
					return Table.Rows.Count - 1;
				}
				else
				{
					return Table.Rows.Count;
				}
			}
		}

		[Browsable(false)]
		public string TypeName
		{
			get
			{
				return m_pObject.ObjType.Name;
			}
		}
        #endregion

        public IAttrDef GetAttribute(TableRow pRow)
        {
            if (m_createSubmitButtonInTopRowdownrows.ContainsKey(pRow))
                return m_createSubmitButtonInTopRowdownrows[pRow];

            return null;
        }
        
		/// <summary>
		/// Call this method to add html when rendering is finished
		/// <code>
		/// TableCell cell = this.CreateOrGetPickerCell(newRow);
		/// cell.Controls.Add(YourWebControl);
		/// </code>
		/// </summary>
		/// <param name="pRow"></param>
		/// <returns></returns>
        public TableCell CreateOrGetPickerCell(TableRow pRow)
        {
			if (m_readonly)
				throw new ApplicationException("This method is invalid in ReadOnly mode");
		
			//check if nobody ran createOrGetPickerCell before (value difference)
            if (m_createSubmitButtonInTopRowdowncells.Count == 0 && this.Table.Rows.Count > 0)
            {
                // The picker cell goes right after the value cell. The value cell sits at index 2
                // when the description stays between name and value (name, description, value),
                // otherwise at index 1.
                int iStartPickerSpace = -1;
                if (DisplayDescription && DescriptionPosition == ObjectAttributesControl.DescriptionDisplayPosition.Normal)
                    iStartPickerSpace = 3;
                else
                    iStartPickerSpace = 2;

				//is a new blank cell added where picker shall come
                foreach (TableRow pr in m_createSubmitButtonInTopRowdownrows.Keys)
                {
                    TableCell newCell = new IceNetTableCell(DisplayRangeHelpButton ? "ice_datatable_lrnb" : "ice_datatable_lnb");
                    newCell.Style["width"] = "1px";
                    pr.Cells.AddAt(iStartPickerSpace, newCell);
                    m_createSubmitButtonInTopRowdowncells[pr] = newCell;

                    // The value cell left of the new picker cell loses its right border, so value
                    // and picker look like one column.
                    pr.Cells[iStartPickerSpace - 1].CssClass = "ice_datatable_rnb_edit";
                }

                //system header
                if (DisplayHeaderRow)
                {
                    // The header value cell must span the new picker column too. A span already
                    // widened by range-help or calendar columns grows by one, a single cell
                    // becomes two.
                    if (this.Table.Rows[0].Cells[iStartPickerSpace-1].ColumnSpan > 1)
                        this.Table.Rows[0].Cells[iStartPickerSpace-1].ColumnSpan++;
                    else
                        this.Table.Rows[0].Cells[iStartPickerSpace-1].ColumnSpan = 2;
                }

                // Assumes the last row is the button row, which holds for a non-read-only control
                // with DisplayButton set, because CreateChildControls appends the button last.
                if (DisplayButton)
                {
                    // widen the button row by the new picker column
                    this.Table.Rows[this.Table.Rows.Count - 1].Cells[0].ColumnSpan++;
                }
            }

            return m_createSubmitButtonInTopRowdowncells[pRow];
        }


        public Control GetValueControl(TableRow pRow)
        {
            Control pBack;
            string id = GetAttribute(pRow).Id;

            if (m_pTextboxControls.Contains(id))
            {
                pBack = (Control)m_pTextboxControls[id];
            }
            else if (m_pLinkButtonControls.Contains(id))
            {
                pBack = (Control)m_pLinkButtonControls[id];
            }
            else if (m_pDropDownLists.Contains(id))
            {
                pBack = (Control)m_pDropDownLists[id];
            }
            else if (m_pReadOnlyControls.Contains(id))
            {
                pBack = (Control)m_pReadOnlyControls[id];
            }
            else
                return null;


            return pBack;
        }

        #endregion


		/// <summary>
		/// Compares attribute values by the column the table is sorted by.
		/// </summary>
		private class AttrValueSorter : IComparer
		{
			private string m_sortBy;
			private SortDirection m_sortDirection;

			public AttrValueSorter(string sortBy, SortDirection sortDirection)
			{
				m_sortBy = sortBy;
				m_sortDirection = sortDirection;
			}

			public int Compare(object x, object y)
			{
				int iResult = 0;

				// Nulls sort after non-null values; the descending branch below reverses that too.
				if (x == null)
				{
					iResult = 1;
				}
				else if (y == null)
				{
					iResult = -1;
				}
				else
				{
					AttrValue first = (AttrValue) x;
					AttrValue second = (AttrValue) y;

					// An unknown sort column leaves everything equal, so Array.Sort may reorder
					// rows in any way, because it is not a stable sort.
					switch (m_sortBy)
					{
						case "name":
							iResult = first.AttrDef.Name.CompareTo(second.AttrDef.Name);
							break;

						case "descr":
							iResult = first.AttrDef.Description.CompareTo(second.AttrDef.Description);
							break;

						case "unit":
							iResult = first.AttrDef.AttrType.Uom.CompareTo(second.AttrDef.AttrType.Uom);
							break;
					}
				}

				if (m_sortDirection == SortDirection.Descending)
					return iResult * -1;

				return iResult;
			}
		}
	}


}
