using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	///		Server control for searching objects in iceNet.
	/// </summary>
	[ParseChildren(true),
	 PersistChildren(false)]
  public class ObjectFindControl : IceNetCompositeControl, INamingContainer, ISearchControl
	{
    private string m_targetFrame = null;

    private IObjType[] m_possibleObjTypes = new IObjType[0];

    private string m_urlFormatString = "~/imp_object_details.aspx?oid={0}";
    /// <summary>
    /// Defines how the lists of results/objects is displayed
    /// </summary>
    public enum ListDisplayType
    {
      /// <summary>
      /// List items are standard hyperlinks 
      /// </summary>
      Link,
      /// <summary>
      /// List items are normal radiobutton controls 
      /// </summary>
      RadioButton,
      /// <summary>
      /// List items are radio buttons followed by a link to an object detail page
      /// </summary>
      RadioButtonAndLink,
      /// <summary>
      /// List items are standard checkbox controls
      /// </summary>
      CheckBox,
      /// <summary>
      /// List items are checkboxes followed by a link to an object detail page
      /// </summary>
      CheckBoxAndLink,
      /// <summary>
      /// Spelling of the BatchHub UI (063): links to the object detail page
      /// </summary>
      Detail = Link
    };

    private string m_clientIdPrefix = "objsearch_";

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectFindControl"/> class.
    /// </summary>
    public ObjectFindControl()
    {
      Load += new EventHandler(objectFindControl_Load);
      PreRender += new EventHandler(objectFindControl_PreRender);
    }

    /// <summary>
    /// Occurs when the selected object type is changed (by the user).
    /// </summary>
    public event EventHandler SelectedObjTypeChanged
    {
      add { Events.AddHandler(SelectedObjTypeChangedKey, value); }
      remove { Events.RemoveHandler(SelectedObjTypeChangedKey, value); }
    }
    /// <summary>
    /// Occurs when the search is done (after displaying the list of results.
    /// </summary>
    public event EventHandler SearchDone
    {
      add { Events.AddHandler(SearchDoneKey, value); }
      remove { Events.RemoveHandler(SearchDoneKey, value); }
    }
    /// <summary>
    /// A delegate for the type of the SearchDone event.
    /// </summary>
    private EventHandler SearchDoneEventHandler
    {
      get { return (EventHandler)Events[SearchDoneKey]; }
    }
    /// <summary>
    /// Occurs when an item in the list needs to be displayed.
    /// </summary>
    public event ObjectFindEventHandler Display
    {
      add { Events.AddHandler(DisplayKey, value); }
      remove { Events.RemoveHandler(DisplayKey, value); }
    }
    /// <summary>
    /// A delegate for the type of the Display event.
    /// </summary>
    private ObjectFindEventHandler DisplayEventHandler
    {
      get { return (ObjectFindEventHandler)Events[DisplayKey]; }
    }

    /// <summary>
    /// Gets the index of the field the result is sorted by, or -1 if no sort order was chosen.
    /// </summary>
    private int ReOrder
    {
      get
      {
        if (!OrderChanged)
        {
          return -1;
        }
        // This throws if the posted value is not an integer, since the hidden field comes from the
        // client.
        return int.Parse(orderHtml.Value);
      }
    }

    /// <summary>
    /// Gets the chosen sort direction.
    /// </summary>
    private SortOrder ReOrderDir
    {
      get
      {
        if (!OrderChanged)
        {
          return SortOrder.Ascending;
        }
        // Enum.Parse throws for a posted value that is not a SortOrder name.
        return (SortOrder)Enum.Parse(typeof(SortOrder), dirHtml.Value);
      }
    }

    /// <summary>
    /// Gets a value indicating whether a sort order was chosen.
    /// </summary>
    private bool OrderChanged
    {
      // Both hidden fields must be set; a column index without a direction counts as no sort.
      get { return !string.IsNullOrEmpty(orderHtml.Value) && !string.IsNullOrEmpty(dirHtml.Value); }
    }

    /// <summary>
    /// The default key for the <see cref="SelectedObjTypeChanged"/> event.
    /// </summary>
    public static readonly object SelectedObjTypeChangedKey = new object();
    /// <summary>
    /// The default key for the <see cref="SearchDone"/> event.
    /// </summary>
    public static readonly object SearchDoneKey = new object();
    /// <summary>
    /// The default key for the <see cref="Display"/> event.
    /// </summary>
    public static readonly object DisplayKey = new object();


    private string m_predefinedName = null;

    private string m_predefinedDescription = null;


    private Dictionary<AttrDefSpec, object> m_predefinedAttributes = new Dictionary<AttrDefSpec, object>();

    private IFolder[] m_parentFolders = null;


    private List<AttrDefSpec> m_excludedAttributes = new List<AttrDefSpec>();

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public List<AttrDefSpec> ExcludedAttributes
    {
      get { return m_excludedAttributes; }
      set { m_excludedAttributes = value; }
    }


    private List<FolderDescription> m_preDefinedTargetFolders = new List<FolderDescription>();

    [PersistenceMode(PersistenceMode.InnerProperty)]
    public List<FolderDescription> PredefinedTargetFolders
    {
      get { 
        if (m_preDefinedTargetFolders == null)
        {
          m_preDefinedTargetFolders = new List<FolderDescription>();          
        }
        return m_preDefinedTargetFolders; }
    }

    private bool m_showCheckAll = false;

    [System.ComponentModel.DefaultValue(true)]
    public bool ShowCheckAll
    {
      get { return m_showCheckAll; }
      set { m_showCheckAll = value; }
    }


    private FindRange m_searchRange = FindRange.FolderTree;

    private bool m_checkAuthorization = false;

    private AuthorizedItemType m_authorizationTarget = AuthorizedItemType.Object;

    private Dictionary<FindField, string> m_fields = new Dictionary<FindField, string>();

    private Dictionary<FindFieldType, bool> m_hideFields = new Dictionary<FindFieldType, bool>();


    /// <summary>
    /// Gets or sets the possible object types.
    /// </summary>
    /// <value>The possible obj types.</value>
    public ICollection<IObjType> PossibleObjTypes
    {
      get { return m_possibleObjTypes; }
      set
      {
        // The collection is copied, so later changes to the caller's collection do not affect this
        // control.
        m_possibleObjTypes = new IObjType[value.Count];
        value.CopyTo(m_possibleObjTypes, 0);
      }
    }

    /// <summary>
    /// Gets the selected object type.
    /// </summary>
    /// <value>The selected obj type.</value>
    /// <returns>The selected object type.</returns>
    public IObjType SelectedObjType
    {
      get
      {
        if (m_findParameterControl == null)
        {
          return null;
        } else
        {
          return m_findParameterControl.SelectedObjType;
        }
      }
    }


    private IObjType m_preselectedObjType = null;

    /// <summary>
    /// Gets or sets the preselected object type.
    /// </summary>
    /// <value>The preselected obj type.</value>
    public IObjType PreselectedObjType
    {
      get { return m_preselectedObjType; }
      set
      {
        // A change to the preselected type, compared by Name, forces the child controls to be
        // rebuilt, because the parameter control takes the type in its constructor.
        if (m_preselectedObjType == null && value != null ||
          m_preselectedObjType != null && value == null ||
             (m_preselectedObjType != null && value != null && !m_preselectedObjType.Name.Equals(value.Name)))
        {
          ChildControlsCreated = false;
        }
        m_preselectedObjType = value;
      }
    }

    /// <summary>
    /// Gets or sets the search range of this search control.
    /// </summary>
    /// <value>The search range.</value>
    public FindRange SearchRange
    {
      get { return m_searchRange; }
      set { m_searchRange = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [is authorization checked].
    /// </summary>
    /// <value><c>true</c> if [is authorization checked]; otherwise, <c>false</c>.</value>
    public bool IsAuthorizationChecked
    {
      get { return m_checkAuthorization; }
      set { m_checkAuthorization = value; }
    }

    /// <summary>
    /// Gets or sets the authorization target.
    /// </summary>
    /// <value>The authorization target.</value>
    public AuthorizedItemType AuthorizationTarget
    {
      get { return m_authorizationTarget; }
      set { m_authorizationTarget = value; }
    }


    [System.ComponentModel.DefaultValue("objsearch_")]
    public string ClientIdPrefix
    {
      get { return m_clientIdPrefix; }
      set { m_clientIdPrefix = value; }
    }

    [Browsable(false)]
    public bool HasItems
    {
      get { return m_hasItems; }
    }


    public string SelectedItem
    {
      get
      {
        return Page.Request[ClientIdPrefix];
      }
    }

    public string[] SelectedItems
    {
      get
      {
        var rasidlist = new List<string>();
        int indexOffset = ClientIdPrefix.Length;
        foreach (var reqparam in Page.Request.Params.AllKeys)
        {
          // Any request key containing the prefix anywhere matches, not only keys that start with
          // it. With the default prefix "objsearch_", a key "objsearch_42" yields "42". The radio
          // group, whose name is the bare prefix, yields an empty string.
          int indexof = reqparam.IndexOf(ClientIdPrefix);
          if (indexof >= 0)
          {
            indexof += indexOffset;
            string addId = reqparam.Substring(indexof, reqparam.Length - indexof);
            rasidlist.Add(addId);
          }
        }
        return rasidlist.ToArray();
      }
    }


    private PlaceHolder pHold;
    private PlaceHolder pHoldList;
    private PlaceHolder pHoldPaging;

    private ListDisplayType m_displayType = ListDisplayType.Link;

    public ListDisplayType DisplayType
    {
      get { return m_displayType; }
      set { m_displayType = value; }
    }

    [System.ComponentModel.DefaultValue("~/imp_object_details.aspx?oid={0}")]
    public string UrlFormatString
    {
      get { return m_urlFormatString; }
      set { m_urlFormatString = value; }
    }
    public string TargetFrame
    {
      get { return m_targetFrame; }
      set { m_targetFrame = value; }
    }

    private bool m_showName = true;

    [System.ComponentModel.DefaultValue(true)]
    public bool ShowName
    {
      get { return m_showName; }
      set
      {
        if (m_showName != value)
        {
          ChildControlsCreated = false;
        }
        m_showName = value;
      }
    }

    private bool m_showDescription = false;

	  [System.ComponentModel.DefaultValue(false)]
	  public bool ShowDescription
	  {
      get { return m_showDescription; }
      set
      {
        if (m_showDescription != value)
        {
          ChildControlsCreated = false;
        }
        m_showDescription = value;
      }
    }


    public bool ShowFolderInfo
    {
      get { return m_showFolderInfo; }
      set
      {
        if (m_showFolderInfo != value)
        {
          ChildControlsCreated = false;
        }
        m_showFolderInfo = value;
      }
    }

    public bool ShowLockStatus
    {
      get { return m_showLockStatus; }
      set
      {
        if (m_showLockStatus != value)
        {
          ChildControlsCreated = false;
        }
        m_showLockStatus = value;
      }
    }

	  [System.ComponentModel.DefaultValue(false)]
	  public bool ShowMetadata
	  {
      get
      {
        return m_showMetadata;
      }
      set
      {
        if (m_showMetadata != value)
        {
          ChildControlsCreated = false;
        }
        m_showMetadata = value;
      }
    }
    /// <summary>
    /// When this is true the find query will search with pattern (the 
    /// query gets prepared with an addtional * for searching name like
    /// %*, the attribute values in text boxes will have a * suffix.
    /// </summary>
	  [System.ComponentModel.DefaultValue(false)]
	  public bool UsePatterns
	  {
      get { return m_usePattern; }
      set { m_usePattern = value; }
    }

	  public bool ShowConstraintsAsFields
	  {
      get { return m_showConstraintsAsFields; }
      set { m_showConstraintsAsFields = value; }
    }

    /// <summary>
    ///   Fügt bei der Suche ein Feld hinzu.
    /// </summary>
    public void AddField(FindField pField)
    {
      // m_fields is a dictionary, so adding the same field twice throws.
      m_fields.Add(pField, null);
    }

    /// <summary>
    /// Fügt bei der Suche ein Feld hinzu.
    /// </summary>
    /// <param name="pField">Das Feld das hinzugefügt wird.</param>
    /// <param name="caption">Der Name des Feldes der im Ergebnis angezeigt wird.</param>
    public void AddField(FindField pField, string caption)
    {
      m_fields.Add(pField, caption);
    }

    /// <summary>
    ///   Fügt bei der Suche ein Feld hinzu. Setzt den Typ als versteckt.
    /// </summary>
    /// <param name = "pField">Das Feld das hinzugefügt wird.</param>
    /// <param name = "isHidden">Gibt an, ob das Feld im Ergebnis angezeigt wird oder nicht.</param>
    public void AddField(FindField pField, string caption, bool isHidden)
    {
      m_fields.Add(pField, caption);
      // Hiding is keyed by field type, so all fields of that type share one setting. Adding a
      // second field of the same type with a hide flag replaces the setting for that type.
      m_hideFields[pField.FieldType] = isHidden;
    }

    /// <summary>
    ///   Fügt bei der Suche ein Feld hinzu. Setzt den Typ als versteckt.
    /// </summary>
    /// <param name = "pField">Das Feld das hinzugefügt wird.</param>
    /// <param name = "isHidden">Gibt an, ob das Feld im Ergebnis angezeigt wird oder nicht.</param>
    public void AddField(FindField pField, bool isHidden)
    {
      m_fields.Add(pField, null);
      m_hideFields[pField.FieldType] = isHidden;
    }

    /// <summary>
    /// Löscht Add Fields.
    /// </summary>
    public void ClearAddFields()
    {
      // The hide flags in m_hideFields are cleared as well.
      m_fields.Clear();
      m_hideFields.Clear();
    }

    public Dictionary<AttrDefSpec, object> PredefinedAttributes
    {
      get { return m_predefinedAttributes; }
    }

    /// <summary>
    /// Gets or sets the pre-defined name.
    /// </summary>
    /// <value>The name.</value>
    public string PredefinedName
    {
      get { return m_predefinedName; }
      set { m_predefinedName = value; }
    }

    /// <summary>
    /// Gets or sets the pre-defined description.
    /// </summary>
    /// <value>The description.</value>
    public string PredefinedDescription
    {
      get { return m_predefinedDescription; }
      set { m_predefinedDescription = value; }
    }

		/// <summary>
		/// Gets or sets the parent folder of the search.
		/// </summary>
    public IFolder ParentFolder
    {
      get
      {
        // ParentFolder is a view of element 0 of ParentFolders. Setting it replaces only that
        // element and leaves any other folders in place.
        if (ParentFolders != null && ParentFolders.Length > 0)
        {
          return m_parentFolders[0];
        }
        return null;
      }
      set
      {
        if (ParentFolders == null || ParentFolders.Length == 0)
        {
          m_parentFolders = new IFolder[1];
          m_parentFolders[0] = value;
        }
        else
        {
          m_parentFolders[0] = value;
        }
      }
    }

		/// <summary>
		/// Gets or sets the parent folders of the search.
		/// </summary>
    public IFolder[] ParentFolders
    {
      get { return m_parentFolders; }
      set { m_parentFolders = value; }
    }

    private bool m_hasItems;

    public void ExtractSearchParameters(out FindQuerySpecification pSpecification, out FindQueryParameters pParameters)
    {
      EnsureChildControls();
      m_findParameterControl.ExtractSearchParameters(out pSpecification, out pParameters);
    }

    public void SetQueryParameters(FindQuerySpecification pSpecification, FindQueryParameters pParameters)
    {
      EnsureChildControls();
      m_findParameterControl.SetQueryParameters(pSpecification, pParameters);
    }

    public void RefreshResult()
    {
      ExecuteSearch();
    }

    /// <summary>
    /// Passed to the paging control when the child controls are built, so it must be set before
    /// they are created.
    /// </summary>
    public bool PageSizeChangeEnabled = false;

    public bool ResultCountEnable = false;

    protected int m_resultCount = 0;

    protected int m_pageSize = 10;

    /// <summary>
    /// Gets or sets the size of the page.
    /// </summary>
    /// <value>The size of the page.</value>
    public int PageSize
    {
      get { return m_pageSize; }
      set { m_pageSize = value; }
    }

    /// <summary>
    /// Renders the control; nothing is rendered in design mode.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void Render(HtmlTextWriter writer)
    {
      if (DesignMode)
      {
        return;
      }
      base.Render(writer);
    }

    /// <summary>
    /// Creates the child controls: the search parameters, the result list and the paging.
    /// </summary>
    protected override void CreateChildControls()
    {
      InitControl();
      // A folder-scoped search needs somewhere to search: either ParentFolder or at least one
      // predefined target folder. Only FindRange.Anytime may run without either.
      if ((ParentFolder == null) && (PredefinedTargetFolders.Count == 0) && (SearchRange != FindRange.Global))
      {
        throw new ApplicationException("ObjectFindParameterControl: ParentFolder == null and PredefinedTargetFolders empty");
      }
      m_findPagingControl = new ObjectFindPagingControl();
      m_findPagingControl.Width = Width;
      m_findPagingControl.DefaultPageSize = m_pageSize;
      m_findPagingControl.ResultCountEnabled = ResultCountEnable;

      m_findPagingControl.DoSearchClick += new EventHandler(m_findPagingControl_DoSearchClick);
      m_findPagingControl.PageSizeChangeEnabled = PageSizeChangeEnabled;
      pHoldPaging.Controls.Add(m_findPagingControl);


      // When no types are given, the search defaults to the "Core.Object" type, and the first
      // possible type becomes preselected.
      if (m_possibleObjTypes.Length == 0)
      {
        m_possibleObjTypes = new IObjType[] { Repository.GetObjTypeByName("Core.Object") };
      }
      if (m_preselectedObjType == null)
      {
        m_preselectedObjType = m_possibleObjTypes[0];
      }
      m_findParameterControl = new ObjectFindParameterControl(m_preselectedObjType, m_possibleObjTypes);
      m_findParameterControl.ShowDescription = ShowDescription;
      m_findParameterControl.ShowMetadata = ShowMetadata;
      m_findParameterControl.ShowFolderInfo = ShowFolderInfo;
      m_findParameterControl.ShowLockStatus = ShowLockStatus;
      m_findParameterControl.ShowName = ShowName;
      m_findParameterControl.UsePatterns = UsePatterns;
      m_findParameterControl.SelectedObjTypeChanged += new EventHandler(m_findParameterControl_SelectedObjTypeChanged);
      m_findParameterControl.PredefinedName = m_predefinedName;
      m_findParameterControl.PredefinedDescription = m_predefinedDescription;
      m_findParameterControl.ExcludedAttributes = ExcludedAttributes;
      m_findParameterControl.TargetFolders = PredefinedTargetFolders;
      m_findParameterControl.Width = Width;
      m_findParameterControl.WithSubmitButton = true;
      m_findParameterControl.SubmitButtonClicked += new ButtonClickedEventHandler(m_findParameterControl_SubmitButtonClicked);
      // The paging control shares the parameter control's submit button, so paging can react to
      // the same submit.
      m_findPagingControl.SubmitButton = m_findParameterControl.SubmitButton;
      foreach (AttrDefSpec spec in PredefinedAttributes.Keys)
      {
        m_findParameterControl.PredefinedAttributes[spec] = PredefinedAttributes[spec];
      }
      pHold.Controls.Add(m_findParameterControl);

      // The hidden sort fields are created on every build with fixed IDs, so their posted values
      // are restored on postback and read by ReOrder and ReOrderDir.
      orderHtml = new HtmlInputHidden();
      orderHtml.ID = "order";

      dirHtml = new HtmlInputHidden();
      dirHtml.ID = "direction";

      Controls.Add(orderHtml);
      Controls.Add(dirHtml);
    }

    void m_findPagingControl_DoSearchClick(object sender, EventArgs e)
    {
      ExecuteSearch();
    }

    private void PreparePaging(int resultCount)
    {
      m_findPagingControl.ResultCount = resultCount;
      pHoldPaging.Controls.Add(m_findPagingControl.PreparePaging());
    }
    
    private void m_findParameterControl_SelectedObjTypeChanged(object sender, EventArgs e)
		{
      EventHandler handler = ((EventHandler)(Events[SelectedObjTypeChangedKey]));

			if (handler != null) {
				handler(this, e);
			}
		}

    private ObjectFindParameterControl m_findParameterControl;
    private ObjectFindPagingControl m_findPagingControl;


    /// <summary>
    /// Initializes the controls.
    /// </summary>
    private void InitControl()
    {
      pHold = new PlaceHolder();
      pHoldList = new PlaceHolder();
      pHoldPaging = new PlaceHolder();
      Controls.Add(pHold);
      Controls.Add(new LiteralControl("<br/>"));
      Controls.Add(pHoldList);
      Controls.Add(new LiteralControl("<br/>"));
      Controls.Add(pHoldPaging);
    }

    void m_findParameterControl_SubmitButtonClicked(object pSender, ItemEventArgs pArgs)
    {
      // Validators on the page block the search when input is invalid.
      if (!this.Page.IsValid) return;
      ExecuteSearch();
    }


    private bool m_isDataBound = false;
		/// <summary>
		/// Handles the Load event of the ObjectFindControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void objectFindControl_Load(object sender, EventArgs e)
    {
      EnsureChildControls();
      // When the paging control reports paging at load, the stored count is used so paging exists
      // before any search runs in this request.
      if (m_findPagingControl.ShowPagingOnPageLoad())
      {
        m_resultCount = m_findPagingControl.GetResultCount();
        PreparePaging(m_resultCount);
      } 
    }

		/// <summary>
		/// Handles the PreRender event of the ObjectFindControl control. Runs the search when a sort
    /// order was chosen and no search has been run yet.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void objectFindControl_PreRender(object sender, EventArgs e)
    {
      // m_isDataBound keeps this from running a second search when a button handler has already
      // searched during this request.
      if (OrderChanged && !m_isDataBound)
      {
        ExecuteSearch();
      }
    }

    private void PrepareFields(TableBuilder tableBuilder, FindQuerySpecification spec)
    {
      if (DisplayType == ListDisplayType.RadioButton ||
           DisplayType == ListDisplayType.RadioButtonAndLink ||
           DisplayType == ListDisplayType.CheckBox ||
           DisplayType == ListDisplayType.CheckBoxAndLink)
      {


        TableCell headerCell = tableBuilder.NewHeaderCell("");
        if (ShowCheckAll)
        {
          if (DisplayType == ListDisplayType.CheckBox || DisplayType == ListDisplayType.CheckBoxAndLink)
          {
            string javaScript = @"
function objectFindControl_CheckUncheckAll(htmlCheckUncheckAllBox) {
 var checkAllId = htmlCheckUncheckAllBox.name;
 var oTable = htmlCheckUncheckAllBox.parentNode.parentNode.parentNode.parentNode;
 var aCheckBoxes = oTable.getElementsByTagName('INPUT');
 for (i = 0; i < aCheckBoxes.length; i++) {
  var oCheckBox = aCheckBoxes[i];
  if (oCheckBox.type == 'checkbox' && oCheckBox.name != checkAllId)
   oCheckBox.checked = htmlCheckUncheckAllBox.checked;
 }
}
";
            // The script is registered once per page under a fixed key, so several instances share
            // one copy. It finds the enclosing table by walking four parent nodes up from the
            // header checkbox, so it depends on the table's markup depth.
            ScriptManager.RegisterClientScriptBlock(this, typeof(ObjectFindControl), "ObjectFindControl_CheckUncheckAll", javaScript, true);
            var cbAll = new CheckBox();
            cbAll.ID = "cbxAll";
            headerCell.HorizontalAlign = HorizontalAlign.Left;
            headerCell.Controls.Add(cbAll);
            cbAll.Attributes["onClick"] = "javascript:objectFindControl_CheckUncheckAll(this);";
          }
        }
      }
      for (int idx = 0; idx < spec.Fields.Count; idx++)
      {
        FindField spField = spec.Fields[idx];
        if (spField.FieldType != FindFieldType.Id || m_fields.ContainsKey(spField))
        {
          if (!m_hideFields.ContainsKey(spField.FieldType) || m_hideFields[spField.FieldType] == false)
          {
            string strCaption;

            if (m_fields.ContainsKey(spField) && (m_fields[spField] != null))
            {
              strCaption = m_fields[spField];
            } else
            {
              switch (spField.FieldType)
              {
                case FindFieldType.Attr:
                  strCaption =
                    ModelUtils.GetDisplayName(Repository.GetObjTypeByName(spField.AttrDefDeclTypeName).GetAttrDefByName(spField.AttrDefName));
                  break;
                case FindFieldType.ChangedBy:
                  strCaption = Sdk.IceNetTexts.ChangedBy;
                  break;
                case FindFieldType.ChangedOn:
                  strCaption = Sdk.IceNetTexts.ChangedOn;
                  break;
                case FindFieldType.CreatedBy:
                  strCaption = Sdk.IceNetTexts.CreatedBy;
                  break;
                case FindFieldType.CreatedOn:
                  strCaption = Sdk.IceNetTexts.CreatedOn;
                  break;
                case FindFieldType.Description:
                  strCaption = Sdk.IceNetTexts.Description;
                  break;
                case FindFieldType.FolderId:
                  strCaption = Sdk.IceNetTexts.Folder + Sdk.IceNetTexts.Id;
                  break;
                case FindFieldType.FolderName:
                  strCaption = Sdk.IceNetTexts.Folder + Sdk.IceNetTexts.Name;
                  break;
                case FindFieldType.FolderParentId:
                  strCaption = Sdk.IceNetTexts.ParentFolder + Sdk.IceNetTexts.Id;
                  break;
                case FindFieldType.LockedBy:
                  strCaption = Sdk.IceNetTexts.LockedBy;
                  break;
                case FindFieldType.LockedOn:
                  strCaption = Sdk.IceNetTexts.LockedOn;
                  break;
                case FindFieldType.Name:
                  strCaption = Sdk.IceNetTexts.Name;
                  break;
                case FindFieldType.TypeDisplayName:
                  strCaption = WebTexts.Type + Sdk.IceNetTexts.DisplayName;
                  break;
                case FindFieldType.TypeId:
                  strCaption = WebTexts.Type + Sdk.IceNetTexts.Id;
                  break;
                case FindFieldType.TypeName:
                  strCaption = WebTexts.Type + Sdk.IceNetTexts.Name;
                  break;
                default:
                  strCaption = "";
                  break;
              }
            }
            string dir;
            // This toggles the direction: anything already posted other than Descending becomes
            // Descending, and otherwise the header sorts Ascending. Every header uses the same
            // next direction, not a per-column one.
            if (!string.IsNullOrEmpty(dirHtml.Value) && !dirHtml.Value.Equals(SortOrder.Descending.ToString()))
            {
              dir = SortOrder.Descending.ToString();
            } else
            {
              dir = SortOrder.Ascending.ToString();
            }

            LinkButton linkButton = new LinkButton();
            linkButton.Click += new EventHandler(linkButton_Click);
            // The client script writes the column index and direction into the hidden fields
            // before postback. OrderChanged then becomes true, and PreRender runs the search with
            // that sort.
            linkButton.OnClientClick = "document.getElementById('" + orderHtml.ClientID + "').value = '" + idx.ToString() + "'; document.getElementById('" + dirHtml.ClientID + "').value = '" + dir + "';";

            linkButton.Text = System.Web.HttpUtility.HtmlEncode(strCaption);
            tableBuilder.NewHeaderCell(strCaption).Controls.Add(linkButton);
          }
        }
      }
    }

    HtmlInputHidden orderHtml;
    HtmlInputHidden dirHtml;

    void linkButton_Click(object sender, EventArgs e)
    {
    }

    private bool m_showFolderInfo;
    private bool m_showLockStatus;

    private bool m_showMetadata;
    private bool m_usePattern;
    private bool m_showConstraintsAsFields;


		/// <summary>
		/// Does the actual search.
		/// </summary>
    private void ExecuteSearch()
    {
      m_isDataBound = true;
      m_hasItems = false;
      List<DbTableRow> rows = new List<DbTableRow>();
      FindQuerySpecification spec;
      FindQueryParameters parms;
      m_findParameterControl.ExtractSearchParameters(out spec, out parms);

      // With no add fields configured, type and name columns are added. They are stored in
      // m_fields, so they stay in place for later searches on this instance.
      if (m_fields.Keys.Count == 0)
      {
        FindField field = new FindField();
        field.Name = "type";
        field.FieldType = FindFieldType.TypeDisplayName;
        m_fields.Add(field, null);
        
        field = new FindField();
        field.Name = "name";
        field.FieldType = FindFieldType.Name;
        m_fields.Add(field, null);
      }

      // The field list is rebuilt on every search: the id first, then the add fields in dictionary
      // order, then optional constraint columns. Sort indices and row.Items positions depend on
      // this order.
      spec.Fields.Clear();

      {
        FindField field = new FindField();

        field.Name = "id";
        field.FieldType = FindFieldType.Id;
        spec.Fields.Add(field);
      }
      foreach (FindField field in m_fields.Keys)
      {
        spec.Fields.Add(field);
      }

      if (ShowConstraintsAsFields)
      {
        int constraintsIdx = 0;
        foreach (FindConstraint constraint in spec.Constraints)
        {
          FindField constraintField = new FindField
          {
            Name = "constraintfield_" + constraintsIdx,
            FieldType = constraint.FieldType,
            AttrDefName = constraint.AttrDefName,
            AttrDefDeclTypeName = constraint.AttrDefDeclTypeName,
            AddSteps = constraint.AddSteps,
            ItemType = constraint.ItemType
          };
          // A constraint column is skipped when an add field with the same attribute, type, item
          // type and step path already exists, which avoids duplicate columns.
          if (!AddFiledAlreadyExists(constraintField))
          {
            spec.Fields.Add(constraintField);
          }
          constraintsIdx++;
        }
      }

      spec.Range = m_searchRange;
      spec.CheckAuthorization = m_checkAuthorization;
      spec.AuthorizationTarget = m_authorizationTarget;

      spec.IsPaged = true;
      if (OrderChanged && ReOrder >= 0 && ReOrder < spec.Fields.Count)
      {
        // ReOrder indexes spec.Fields, the same list PrepareFields enumerated when it wrote idx
        // into the hidden field. The field order must match between the render and the postback,
        // or the sort lands on a different column. A posted index outside the list falls back to
        // the default sort.
        spec.Fields[ReOrder].SortPriority = 0;
        spec.Fields[ReOrder].SortOrder = ReOrderDir;
      } else
      {
        // Without a chosen sort, the id field at index 0 gets the top sort priority.
        spec.Fields[0].SortPriority = 0;
      }

      int offset = m_findPagingControl.GetOffset();

      var query = Repository.CompileQuery(spec);
      m_resultCount = 0;
      spec.IsPaged = true;
      int pageSize = m_pageSize;
      if (m_findPagingControl.GetPageSize() > 0)
      {
        pageSize = m_findPagingControl.GetPageSize();
      }

      List<IFolder> search = new List<IFolder>();
      if (SearchRange != FindRange.Global)
      {
        if (m_findParameterControl.TargetFolders.Count > 0)
        {
          // When target folders are offered, only the folder the user picked is searched, and
          // ParentFolders is ignored.
          search.Add(Repository.GetFolder(m_findParameterControl.SelectedFolder.Id));
        } else
        {
          // CreateChildControls guarantees ParentFolder or target folders exist when the range is
          // not Anytime. Here ParentFolders can still be null if only target folders were set and
          // none is selected.
          foreach (IFolder pf in ParentFolders)
          {
            search.Add(pf);
          }
        }

        foreach (IFolder pf in search)
        {

          spec.IsCount = false;

          parms.FolderId = pf.Id;
          parms.UserName = IceNetUserName;
          // The same offset and page size apply to each folder, so with several folders one page
          // can hold up to pageSize rows per folder. For example, 3 folders with a page size of 10
          // can return 30 rows.
          parms.PagingOffset = offset;
          parms.MaxResults = pageSize;
          // Only results at authorization level 10 or higher are returned. The same minimum
          // applies in both search branches.
          parms.MinAuthLevel = AuthorizationLevel.Read;

          foreach (DbTableRow row in ((DbTable)Repository.ExecuteQuery(query, parms)).Rows)
          {
            rows.Add(row);
          }
          if (ResultCountEnable)
          {
            spec.IsCount = true;

            // The count query runs on the uncompiled spec with IsCount set and no row limit.
            // Counts from all folders are summed into m_resultCount.
            parms.MaxResults = 0;
            var resultCount = (FindCountQueryResult)Repository.ExecuteQuery(spec, parms);
            m_resultCount += resultCount.Count;
          }
        }
      } else
      {
        spec.IsCount = false;
        parms.UserName = IceNetUserName;
        parms.PagingOffset = offset;
        parms.MaxResults = pageSize;
        parms.MinAuthLevel = AuthorizationLevel.Read;

        foreach (DbTableRow row in ((DbTable)Repository.ExecuteQuery(query, parms)).Rows)
        {
          rows.Add(row);
        }
        if (ResultCountEnable)
        {
          spec.IsCount = true;
          parms.MaxResults = 0;
          var resultCount = (FindCountQueryResult)Repository.ExecuteQuery(spec, parms);
          m_resultCount += resultCount.Count;
        }
      }

      Table table = new Table();
      if (Width != null)
      {
        table.Width = Width;
      }

      TableBuilder tableBuilder = new TableBuilder(table, Page.Request.RawUrl,
        TableBuilder.CssStyles.DataTable);


      PrepareFields(tableBuilder, spec);

      foreach (DbTableRow row in rows)
      {
        tableBuilder.NewRow();

        if (DisplayType == ListDisplayType.RadioButton || DisplayType == ListDisplayType.RadioButtonAndLink)
        {
          string radioPrefix = System.Web.HttpUtility.HtmlAttributeEncode(ClientIdPrefix);
          // The first radio button rendered is pre-checked because m_hasItems is still false until
          // the first row completes, so a radio list always posts back one value. All radios share
          // the same name, ClientIdPrefix, which is what SelectedItem reads from the request.
          var radioButtonAdder = new LiteralControl("<input type=\"radio\" name=\"" + radioPrefix + "\" id=\"" + radioPrefix + "\"" + "value=\"" + System.Web.HttpUtility.HtmlAttributeEncode((string)row.Items[0]) + "\" " + (m_hasItems ? "" : "checked=\"checked\"") + "></input>");
          TableCell radioButtonCell = tableBuilder.NewCell();
          radioButtonCell.Controls.Add(radioButtonAdder);
        } else if (DisplayType == ListDisplayType.CheckBox || DisplayType == ListDisplayType.CheckBoxAndLink)
        {
          var value = (string)row.Items[0];
          // Each checkbox is named ClientIdPrefix followed by the object id, so SelectedItems can
          // recover the ids from the posted keys. Unchecked boxes are not posted, so only checked
          // ids come back.
          string cbName = System.Web.HttpUtility.HtmlAttributeEncode(ClientIdPrefix + value);
          var cbAdder = new LiteralControl("<input type=\"checkbox\" name=\"" + cbName + "\" id=\"" + cbName + "\"" + "value=\"" + System.Web.HttpUtility.HtmlAttributeEncode(value) + "\" ></input>");
          TableCell cbCell = tableBuilder.NewCell();
          cbCell.Controls.Add(cbAdder);
        }

        // Column 0 is always the id field that ExecuteSearch inserts first, so display starts at
        // 1. The id is used only as the radio or checkbox value and the detail link target.
        for (int idx = 1; idx <= (spec.Fields.Count - 1); idx++)
        {
          ObjectFindEventArgs args = new ObjectFindEventArgs(spec.Fields[idx].FieldType,
            spec.Fields[idx].Name, row.Items[idx], GetStringFromColumnObject(row.Items[idx]), row);

          if (!m_hideFields.ContainsKey(args.FieldType) || m_hideFields[args.FieldType] == false)
          {
            if (DisplayEventHandler != null)
            {
              DisplayEventHandler(this, args);

              // The Display handler decides the cell content through ImgUrl, Text and NavigateUrl.
              // A link is created only when a NavigateUrl is given, and only a link receives the
              // JavaScript event items.
              string imgUrl = args.ImgUrl;
              string text = args.Text;
              string navigateUrl = args.NavigateUrl;

              HyperLink hLink = null;
              if (imgUrl != null)
              {
                if (text != null && navigateUrl != null)
                {
                  tableBuilder.NewImageTextCell(text, imgUrl, navigateUrl, out hLink);
                } else if (navigateUrl != null)
                {
                  tableBuilder.NewImageUrlCell(navigateUrl, imgUrl, out hLink);
                } else if (text != null)
                {
                  tableBuilder.NewImageTextCell(text, imgUrl);
                } else
                {
                  tableBuilder.NewImageCell(imgUrl);
                }
              } else
              {
                if (text != null && navigateUrl != null)
                {
                  tableBuilder.NewCell(text, navigateUrl, out hLink);
                } else if (text != null)
                {
                  tableBuilder.NewCell(text);
                } else
                {
                  tableBuilder.NewCell();
                }
              }

              if (args.JavaScriptEventItems != null && args.JavaScriptEventItems.Count > 0 && hLink != null)
              {
                JavaScriptEventItemAppender.Append(hLink.Attributes, args.JavaScriptEventItems);
              }
            } else
            {
              if (spec.Fields[idx].FieldType == FindFieldType.Name)
              {
                if (string.IsNullOrEmpty(UrlFormatString))
                {
                  tableBuilder.NewCell((string)row.Items[idx]);
                } else
                {
                  // The link target is UrlFormatString with {0} replaced by the object id from
                  // column 0. The Name column is cast to string, so a non-string value there
                  // throws.
                  HyperLink link = new IceNetHyperLink(string.Format(UrlFormatString, IceNetWebControl.Url((string)row.Items[0])), (string)row.Items[idx]);
                  if (TargetFrame != null)
                  {
                    link.Target = TargetFrame;
                  }
                  tableBuilder.NewCell().Controls.Add(link);
                }
              } else
              {
                string val = GetStringFromColumnObject(row.Items[idx]);
                TableCell cell = tableBuilder.NewCell(val);
                // Empty values get a non-breaking space so the table cell still renders.
                if (val == null || val.Length == 0)
                {
                  cell.Controls.Add(new LiteralControl("&nbsp;"));
                }
              }
            }
          }
        }
        m_hasItems = true;
      }

      // The notice appears only when exactly 100 rows came back. It depends on page size and
      // folder count, not on a server cap.
      if (rows.Count == 100)
      {
        tableBuilder.NewRow();
        // The span is Fields.Count - 1 because the id column gets no header cell. An extra
        // selection column, when present, is not included in the span.
        tableBuilder.NewCell(spec.Fields.Count - 1, WebTexts.MoreThanSomeItemsFound(100)).HorizontalAlign
          = HorizontalAlign.Center;
      }
      if (rows.Count == 0)
      {
        tableBuilder.NewRow();
        tableBuilder.NewCell(spec.Fields.Count - 1, WebTexts.NoItemsFound).HorizontalAlign = HorizontalAlign.Center;
      }
      pHoldList.Controls.Add(table);

      // das kann erst sein, nachdem ein DAtabind gelaufen is
      if (!m_findPagingControl.ShowPagingOnPageLoad())
      {
        PreparePaging(m_resultCount);
      }
      if (SearchDoneEventHandler != null)
      {
        SearchDoneEventHandler(this, new EventArgs());
      }
		}

    /// <summary>
    /// Überprüft, ob ein bestimmtes Feld bereits als add-Feld angelegt wurde.
    /// </summary>
    /// <param name="pField">Ein FindField</param>
    /// <returns>True wenn das FindField bereits vorhanden ist, ansonsten false</returns>
    private bool AddFiledAlreadyExists(FindField pField)
    {
      foreach (var otherField in m_fields.Keys)
      {
        bool found = true;
        if (found && otherField.AttrDefName != pField.AttrDefName)
        {
          found = false;
        }
        if (found && otherField.AttrDefDeclTypeName != pField.AttrDefDeclTypeName)
        {
          found = false;
        }
        if (found && otherField.FieldType != pField.FieldType)
        {
          found = false;
        }
        if (found && otherField.ItemType != pField.ItemType)
        {
          found = false;
        }
        if (found)
        {
          // Fields match only if both have steps or both have none. One null step list and one
          // non-null list count as different.
          if ((otherField.AddSteps != null || pField.AddSteps != null) && (otherField.AddSteps == null || pField.AddSteps == null))
          {
            found = false;
          }
        }
        // The length check and the step-by-step comparison run only when the existing field has
        // steps. Once the null check above has passed, pField.AddSteps is non-null here too.
        if (otherField.AddSteps != null)
        {
          if (found && otherField.AddSteps.Count == pField.AddSteps.Count)
          {
            for (var addIdx = 0; addIdx < otherField.AddSteps.Count; addIdx++)
            {
              if (found && otherField.AddSteps[addIdx].RelDirection != pField.AddSteps[addIdx].RelDirection)
              {
                found = false;
              }
              if (found && otherField.AddSteps[addIdx].RelTypeName != pField.AddSteps[addIdx].RelTypeName)
              {
                found = false;
              }
            }
          } else
          {
            found = false;
          }
        }
        if (found)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Gets the string from column object.
    /// </summary>
    /// <param name="co">The column object.</param>
    /// <returns></returns>
    private string GetStringFromColumnObject(object co)
    {
      string s;
      if (co is DateTime)
      {
        // Dates are shown in local time. Numbers and booleans use the current culture's ToString.
        s = DateTimeUtils.RenderLocal((DateTime)co);
      } else if (co is double)
      {
        s = ((double)co).ToString();
      } else if (co is int)
      {
        s = ((int)co).ToString();
      } else if (co is long)
      {
        s = ((long)co).ToString();
      } else if (co is bool)
      {
        s = ((bool)co).ToString();
      } else
      {
        // Any other type is cast to string; null stays null, and an unlisted type such as decimal
        // throws InvalidCastException.
        s = (string)co;
      }

      return s;
    }
  }
}
