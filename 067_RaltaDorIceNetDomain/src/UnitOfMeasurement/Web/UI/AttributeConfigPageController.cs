/*
 * Lets a user choose an application unit and a display format for each real-with-unit or DateTime
 * attribute definition of the object type named by the "otid" request parameter, and saves those
 * choices as repository objects. The constructor hooks the host page's Init and Load events. Init
 * loads the container object for the type and its attribute-unit records, gathers units inherited
 * from supertypes, and builds the editing table plus supertype and subtype link tables. Load fills
 * the controls from stored values on the first request only. On submit, UpdateData runs inside a
 * repository transaction and the browser is redirected back to the same URL. The dictionaries
 * keyed by attribute definition Id are filled in Init and read by Load and UpdateData, so Init
 * must have run first.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.Web.UI
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Core.Database;
	using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Web;
	using RaltaDor.IceNet.Web.Utils;
	using RaltaDor.IceNet.Web.UI.Controls;
	using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Domain.Resources;
    using RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects;

    /// <summary>
    /// Model for attribute configuration edit page
    /// </summary>
    public class AttributeConfigPageController
    {
        #region Members

        /// <summary>
        /// Initial Input Data
        /// </summary>
        protected IceNetWebPage m_pPage = null;
        /// <summary>
        /// Container that receives every generated control; the order in which controls are added
        /// to it is the order in which they render.
        /// </summary>
        protected Control m_pGuiContainer = null;
        /// <summary>
        /// Folder key handed only to UnitManager, which resolves the conversion units and inherited
        /// units.
        /// </summary>
        protected string m_uomUnitFolderKey = null;
        /// <summary>
        /// Folder in which the container and attribute-unit objects are searched for and created;
        /// it is touched at the end of each save.
        /// </summary>
        protected string m_uomAttrFolderKey = null;

        /// <summary>
        /// GUI controls
        /// </summary>
        protected System.Web.UI.WebControls.Label aspLabelTitle;
        /// <summary>
        /// All GUI fields are created in code during Page_Init rather than declared in markup.
        /// </summary>
        protected System.Web.UI.WebControls.Table aspTableAttrDefs;
        protected System.Web.UI.WebControls.Button aspButtonSubmit;
        protected System.Web.UI.WebControls.Label aspLabelSupertypes;
        protected System.Web.UI.WebControls.Table aspTableSupertypes;
        protected System.Web.UI.WebControls.Label aspLabelSubtypes;
        protected System.Web.UI.WebControls.Table aspTableSubtypes;

        /// <summary>
        /// Business Objects
        /// </summary>
        protected IObjType m_pObjType = null;
        /// <summary>
        /// Container object whose name equals the object type's name; it stays null until one is
        /// found in Page_Init or created by UpdateData.
        /// </summary>
        protected IObject m_pObjTypeUnits = null;

        /// <summary>
        /// The Unit-attr - objects, non-broken part
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, IObject> m_dcAttrUnits =
            new System.Collections.Generic.Dictionary<string, IObject>();

        /// <summary>
        /// The Unit-attr - objects with link to non existing (removed) attrdef
        /// </summary>
        protected System.Collections.Generic.List<IObject> m_ltAttrUnitsBroken =
            new System.Collections.Generic.List<IObject>();

        /// <summary>
        /// Units from objecttype hierarchy
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, AttributeUnit> m_dcAppUnitsInherit =
            new System.Collections.Generic.Dictionary<string, AttributeUnit>();

        /// <summary>
        /// Generated attr-unit-list-boxes
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, IceNetListBox> m_dcUnitLists =
            new System.Collections.Generic.Dictionary<string, IceNetListBox>();

        /// <summary>
        /// Generated attr-format-text-boxes
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, IceNetTextBox> m_dcFormatBoxes =
            new System.Collections.Generic.Dictionary<string, IceNetTextBox>();

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AttributeConfigPageController(
            IceNetWebPage pPage, System.Web.UI.Control pGuiContainer,
            string uomUnitFolderKey, string uomAttrFolderKey)
        {
            // Store init parameters
            this.m_pPage = pPage;
            this.m_pGuiContainer = pGuiContainer;
            this.m_uomUnitFolderKey = uomUnitFolderKey;
            this.m_uomAttrFolderKey = uomAttrFolderKey;

            // Subscribe for events
			m_pPage.Init += new EventHandler(Page_Init);
            // Both handlers are registered here, so the controller must be constructed before the
            // page raises Init; otherwise the controls and dictionaries used by Load and the click
            // handler never exist.
            m_pPage.Load += new EventHandler(Page_Load);
        }

        /// <summary>
        /// Every data access in the controller goes through the host page's repository.
        /// </summary>
        private IDatabaseRepository Repository
        {
            get { return m_pPage.Repository; }
        }

        /// <summary>
        /// Delegate to IceNetWebPage
        /// </summary>
        private string Url(string s)
        {
            // Used to encode the Core.Object type Id when the otid parameter is added in a
            // redirect.
            return IceNetWebPage.Url(s);
        }

        /// <summary>
        /// Delegate to HttpUtility
        /// </summary>
        private string Html(string s)
        {
            // Label and cell Text is rendered without encoding, so names and formats are passed
            // through here first.
            return HttpUtility.HtmlEncode(s);
        }

        /// <summary>
        /// Init
        /// </summary>
        private void Page_Init(object sender, EventArgs E)
        {
            #region Initialize page

            // Determine object function to be used
			if (m_pPage.Request.Params["otid"] == null) 
                m_pPage.Response.Redirect(
					UrlUtils.GetUrlWithParam(m_pPage.Request, "otid", 
                        Url(Repository.GetObjTypeByName("Core.Object").Id)));

        	// When otid is missing, the request is redirected to the same URL with the Core.Object
        	// type Id added, which ends this response, so this line normally runs with the
        	// parameter present.
        	m_pObjType = Repository.GetObjTypeById(m_pPage.Request.Params["otid"]);

            #endregion

            #region Initialize data

            // Obj-type objects
            m_pObjTypeUnits = null;
            // Scans every ObjTypeUnits object in the attribute folder and matches on the name
            // alone; if several share the type's name, the last one found wins, and if none does
            // the container stays null.
            foreach (IObject pCurrentObjTypeUnits in Repository.GetFolderByKey(m_uomAttrFolderKey).GetObjects(
                Repository.GetObjTypeByName("IceNet.UnitOfMeasurement.ObjTypeUnits"),
                false, -1))
            {
                if (pCurrentObjTypeUnits.Name == m_pObjType.Name)
                    m_pObjTypeUnits = pCurrentObjTypeUnits;
            }

            // Attr-unit objects
            if (m_pObjTypeUnits != null)
            {
                // Each target object of this relationship carries the attribute definition name as
                // its own name and the declaring type's name in DeclTypeName; together these
                // identify the definition.
                foreach (IRelationship pRelUnitAttr in m_pObjTypeUnits.GetRelationships(
                    "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits", RelDirection.Forward))
                {
                    IObject pObjAttrUnit = pRelUnitAttr.GetObject(Direction.To);
                    string attrDefName = pObjAttrUnit.Name;
                    string attrDefTypeName =
                        (string)pObjAttrUnit.GetAttrValue(
                        "IceNet.UnitOfMeasurement.ObjAttrUnit", "DeclTypeName");

                    // A failure to find either the declaring type or the definition is swallowed
                    // and leaves null. Such records, and any second record for an Id already seen,
                    // go to the broken list and are destroyed on the next save.
                    IAttrDef pAttrDef = null;
                    try
                    {
                        pAttrDef = Repository.GetObjTypeByName(attrDefTypeName).GetAttrDefByName(attrDefName);
                    }
                    catch
                    {
                    }

                    // Only if the attrdef exists and its ID is not yet present in the dictionary
                    if (pAttrDef != null && !m_dcAttrUnits.ContainsKey(pAttrDef.Id))
                         m_dcAttrUnits[pAttrDef.Id] = pObjAttrUnit;
                    else
                        m_ltAttrUnitsBroken.Add(pObjAttrUnit);
                }
            }

            // Collect inherited units
            UnitManager unitManager = new UnitManager(Repository, m_uomUnitFolderKey, m_uomAttrFolderKey);
            // Supertypes are sorted by name and merged in that order, so when two supertypes both
            // supply a unit for the same attribute, the later one overwrites the earlier. For
            // example, with A and B sorted, B's entry is kept. The same sorted array later fills
            // the supertypes table.
            var objTypesAssociated = m_pObjType.GetSupertypes();
            // Sort by name for determinism
            System.Array.Sort(objTypesAssociated, delegate(IObjType x, IObjType y) { return x.Name.CompareTo(y.Name); });

            m_dcAppUnitsInherit = new System.Collections.Generic.Dictionary<string, AttributeUnit>();
            foreach (var objType in objTypesAssociated)
            {
                // Only supertypes contribute here; the type's own settings come from the container
                // read above. Keys are later looked up by attribute definition Id.
                var units = unitManager.GetConversionUnits(objType);
                foreach (string key in units.Keys)
                    m_dcAppUnitsInherit[key] = units[key];
            }

            #endregion

            #region Construct GUI

            // Controls are rebuilt on every request, postbacks included, during Init, so ASP.NET
            // can restore posted values into them before Load and the click handler run. The order
            // is title, attribute table, save button, two breaks, supertypes, one break, subtypes.
            aspLabelTitle = new Label();
            m_pGuiContainer.Controls.Add(aspLabelTitle);
            aspLabelTitle.CssClass = "ice_text_title";

            aspTableAttrDefs = new Table();
            m_pGuiContainer.Controls.Add(aspTableAttrDefs);

            aspButtonSubmit = new Button();
            m_pGuiContainer.Controls.Add(aspButtonSubmit);
            aspButtonSubmit.CssClass = "ice_input";

            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));
            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));

            aspLabelSupertypes = new Label();
            m_pGuiContainer.Controls.Add(aspLabelSupertypes);
            aspLabelSupertypes.CssClass = "ice_text_title";

            aspTableSupertypes = new Table();
            m_pGuiContainer.Controls.Add(aspTableSupertypes);

            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));

            aspLabelSubtypes = new Label();
            m_pGuiContainer.Controls.Add(aspLabelSubtypes);
            aspLabelSubtypes.CssClass = "ice_text_title";

            aspTableSubtypes = new Table();
            m_pGuiContainer.Controls.Add(aspTableSubtypes);

            #endregion

            #region Initialize GUI controls

            aspButtonSubmit.Text = WebTexts.Save;
            aspLabelTitle.Text = Html(SR.UoM_AttributeConfigurationFor(m_pObjType.Name));
            aspLabelSupertypes.Text = IceNetTexts.Supertypes;
            aspLabelSubtypes.Text = IceNetTexts.Subtypes;

            // The handler has to be attached on every request so that the postback Click event is
            // raised.
            aspButtonSubmit.Click += new EventHandler(ButtonSubmit_Click);

            TableBuilder tb = new TableBuilder(aspTableAttrDefs,
                m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            // Seven columns; the empty-table message further down spans the same seven.
            tb.NewHeaderCell(IceNetTexts.AttrDef);
            tb.NewHeaderCell(IceNetTexts.AttrType);
            tb.NewHeaderCell(IceNetTexts.Inherited);
            tb.NewHeaderCell(SR.UoM_BaseUnit);
            tb.NewHeaderCell(SR.UoM_ApplicationUnit);
            tb.NewHeaderCell(SR.UoM_InheritedFormat);
            tb.NewHeaderCell(SR.UoM_Format);

            // The list can hold definitions declared on other types; such rows get an X in the
            // third column because the declaring type's Id differs.
            IAttrDef[] attrDefs = m_pObjType.GetAttrDefs(true);
            // Sort by name for determinism
            Array.Sort(attrDefs, delegate(IAttrDef x, IAttrDef y) { return x.Name.CompareTo(y.Name); });

            foreach (IAttrDef pCurrentAttrDef in attrDefs)
            {
                tb.NewRow();
                tb.NewCell(pCurrentAttrDef.Name);
                tb.NewCell(pCurrentAttrDef.AttrType.Name);
                tb.NewCell(pCurrentAttrDef.ObjType.Id != m_pObjType.Id ? "X" : "");
                tb.NewCell(pCurrentAttrDef.AttrType.Uom);

                // These three cells are created for every row so that rows stay seven cells wide
                // even when an attribute gets no controls.
                TableCell listCell = tb.NewCell();
                TableCell inheritedFormatCell = tb.NewCell();
                TableCell formatCell = tb.NewCell();

                // The three cases must match those in Page_Load and UpdateData. Real with a
                // non-empty Uom gets a unit list and a format box, DateTime gets only a format
                // box, and any other type leaves the cells empty. A mismatch would make the
                // dictionary lookups there throw KeyNotFoundException.
                if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.Real &&
                    pCurrentAttrDef.AttrType.Uom != string.Empty)
                {
                    IceNetListBox pListBox = new IceNetListBox(1);

                    listCell.Controls.Add(pListBox);
                    // IDs are derived from the attribute definition Id so that posted values map
                    // back to the same control on postback.
                    pListBox.ID = "uom_" + pCurrentAttrDef.Id;
                    // Item 0 carries the value "" and means no setting of the type's own; its text
                    // shows the inherited application unit if a supertype has one, otherwise the
                    // base unit marked as model.
                    string inheritedName = Html(pCurrentAttrDef.AttrType.Uom + " (model)");
                    AttributeUnit inheritedUnit = null;
                    if (m_dcAppUnitsInherit.TryGetValue(pCurrentAttrDef.Id, out inheritedUnit))
                    {
                        inheritedName = inheritedUnit.ApplicationUnitSymbol + "(inherited)";
                    }

                    // Example with Uom "m" and an inherited symbol "km": item 0 is "km(inherited)"
                    // with value "", item 1 is "m (base unit)" with value "m", and each conversion
                    // unit follows. UpdateData treats index 0 as a request to remove the record.
                    pListBox.Items.Add(new ListItem(inheritedName, ""));
                    pListBox.Items.Add(new ListItem(
                        pCurrentAttrDef.AttrType.Uom + " (base unit)",
                        pCurrentAttrDef.AttrType.Uom));

                    // Each conversion unit from UnitManager uses the same string for its text and
                    // its value, so SelectedValue is the stored unit.
                    foreach (string s in unitManager.GetPossibleConversionUnits(pCurrentAttrDef.AttrType.Uom))
                        pListBox.Items.Add(new ListItem(s, s));

                    m_dcUnitLists[pCurrentAttrDef.Id] = pListBox;
                    if (inheritedUnit != null)
                    {
                        // The inherited format is shown read-only; the editable box beside it
                        // holds only this type's own format.
                        inheritedFormatCell.Text = Html(inheritedUnit.Format);
                    }

                    IceNetTextBox txtboxFormat = new IceNetTextBox();
                    formatCell.Controls.Add(txtboxFormat);
                    txtboxFormat.ID = "format_" + pCurrentAttrDef.Id;
                    m_dcFormatBoxes[pCurrentAttrDef.Id] = txtboxFormat;

                }
                else if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                    // Inherited format for DateTime
                {
                    // Inherited value
                    AttributeUnit inheritedUnit = null;
                    // DateTime attributes take part only through a format; no unit is listed or
                    // stored for them.
                    if (m_dcAppUnitsInherit.TryGetValue(pCurrentAttrDef.Id, out inheritedUnit))
                    {
                        inheritedFormatCell.Text = Html(inheritedUnit.Format);
                    }

                    IceNetTextBox txtboxFormat = new IceNetTextBox();
                    formatCell.Controls.Add(txtboxFormat);
                    txtboxFormat.ID = "format_" + pCurrentAttrDef.Id;
                    m_dcFormatBoxes[pCurrentAttrDef.Id] = txtboxFormat;

                }
            }

            // With no attribute definitions, a single row spanning all seven columns shows the
            // no-items text.
            if (attrDefs.Length == 0)
            {
                tb.NewRow();
                tb.NewCell(7, WebTexts.NoItemsFound);
            }

            // Supertypes
            TableBuilder tbs = new TableBuilder(aspTableSupertypes,
                m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            tbs.NewHeaderCell(IceNetTexts.ObjType);
            tbs.NewHeaderCell(IceNetTexts.DisplayName);
            tbs.NewHeaderCell(IceNetTexts.Package);

            // Each link reloads this page with otid replaced by that type's Id.
            foreach (IObjType pCurrentObjType in objTypesAssociated)
            {
                tbs.NewRow();

                TableCell linkCell = tbs.NewCell();
                tbs.NewCell(ModelUtils.GetDisplayName(pCurrentObjType));
                tbs.NewCell(pCurrentObjType.Package.Name);
                linkCell.Controls.Add(new IceNetHyperLink(
                    UrlUtils.GetUrlWithParam(m_pPage.Request, "otid", pCurrentObjType.Id), pCurrentObjType.Name));
            }

            if (objTypesAssociated.Length == 0)
            {
                tbs.NewRow();
                // The span of 3 matches the three header cells of this table.
                tbs.NewCell(3, WebTexts.NoItemsFound);
            }

            // Subtypes
            TableBuilder tbt = new TableBuilder(aspTableSubtypes,
                m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            tbt.NewHeaderCell(IceNetTexts.ObjType);
            tbt.NewHeaderCell(IceNetTexts.DisplayName);
            tbt.NewHeaderCell(IceNetTexts.Package);

            // Subtypes are shown only as navigation links; their units do not enter the inherited
            // dictionary.
            var subTypes = m_pObjType.GetSubtypes();
            // Sort by name for determinism
            System.Array.Sort(subTypes, delegate(IObjType x, IObjType y) { return x.Name.CompareTo(y.Name); });

            foreach (IObjType pCurrentObjType in subTypes)
            {
                tbt.NewRow();

                TableCell linkCell = tbt.NewCell();
                tbt.NewCell(ModelUtils.GetDisplayName(pCurrentObjType));
                tbt.NewCell(pCurrentObjType.Package.Name);
                linkCell.Controls.Add(new IceNetHyperLink(
                    UrlUtils.GetUrlWithParam(m_pPage.Request, "otid", pCurrentObjType.Id), pCurrentObjType.Name));
            }

            if (subTypes.Length == 0)
            {
                tbt.NewRow();
                tbt.NewCell(3, WebTexts.NoItemsFound);
            }

            #endregion
        }

        /// <summary>
        /// Load
        /// </summary>
        private void Page_Load(object sender, EventArgs E)
        {
            // Controls are filled only on the first GET. On postback they keep the submitted
            // values, which the click handler must read unchanged.
            if (!m_pPage.IsPostBack)
            {
                foreach (IAttrDef pCurrentAttrDef in m_pObjType.GetAttrDefs(true))
                {
                    if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.Real &&
                        pCurrentAttrDef.AttrType.Uom != string.Empty)
                    {
                        // real with Unit of measure

                        IceNetListBox pListBox = m_dcUnitLists[pCurrentAttrDef.Id];
                        IceNetTextBox txtboxFormat = m_dcFormatBoxes[pCurrentAttrDef.Id];

                        IObject pObject = null;
                        // With a stored record, the item whose value equals the stored
                        // ApplicationUnit is selected; the loop does not stop early, and if
                        // nothing matches the selection is left as it was.
                        if (m_dcAttrUnits.TryGetValue(pCurrentAttrDef.Id, out pObject))
                        {
                            IObjAttrUnit pObjAttrUnit = pObject.Cast<IObjAttrUnit>();

                            string val = pObjAttrUnit.ApplicationUnit;
                            for (int i = 0; i < pListBox.Items.Count; ++i)
                            {
                                if (pListBox.Items[i].Value == val)
                                    pListBox.SelectedIndex = i;
                            }

                            txtboxFormat.Text = pObjAttrUnit.Format;
                        }
                        else
                        {
                            // Without a record, item 0 (inherited or model) is selected and the
                            // format is cleared.
                            pListBox.SelectedIndex = 0;
                            txtboxFormat.Text = "";
                        }
                    }
                    else if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                    {
                        // Date time

                        IceNetTextBox txtboxFormat = m_dcFormatBoxes[pCurrentAttrDef.Id];

                        IObject pObject = null;
                        if (m_dcAttrUnits.TryGetValue(pCurrentAttrDef.Id, out pObject))
                        {
                            IObjAttrUnit pObjAttrUnit = pObject.Cast<IObjAttrUnit>();
                            txtboxFormat.Text = pObjAttrUnit.Format;
                        }
                        else
                        {
                            txtboxFormat.Text = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Submit button click - Post back
        /// </summary>
        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            // UpdateData runs inside a transaction. A validation ApplicationException propagates
            // out before the redirect, which therefore runs only after a successful save and then
            // reloads the page with the stored values.
            m_pPage.Repository.ExecuteTransaction(() => UpdateData());
            m_pPage.Response.Redirect(m_pPage.Request.RawUrl);
        }

        /// <summary>
        /// Relies on the dictionaries built in Page_Init for this request. It ends by touching the
        /// attribute folder.
        /// </summary>
        internal void UpdateData()
        {
            // Destroy all broken attr-unit objects
            foreach (IObject pObject in m_ltAttrUnitsBroken)
                pObject.Destroy();

            // Check needed for unit container creation
            bool bUnitUsed = false;
            // bUnitUsed becomes true when any real attribute has an item other than index 0
            // selected or any DateTime format is non-blank. Those are exactly the cases that
            // create attribute-unit records below, so the container is created only when a record
            // will need it.
            foreach (IAttrDef pCurrentAttrDef in m_pObjType.GetAttrDefs(true))
            {
                if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.Real &&
                        pCurrentAttrDef.AttrType.Uom != string.Empty)
                {
                    if (m_dcUnitLists[pCurrentAttrDef.Id].SelectedIndex != 0)
                        bUnitUsed = true;
                }
                else if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                {
                    if (m_dcFormatBoxes[pCurrentAttrDef.Id].Text.Trim() != string.Empty)
                        bUnitUsed = true;
                }
            }

            // Create obj-type unit container
            if (m_pObjTypeUnits == null && bUnitUsed)
            {
                // The new container is named after the object type, which is how Page_Init finds
                // it again.
                m_pObjTypeUnits = Repository.GetObjTypeByName("IceNet.UnitOfMeasurement.ObjTypeUnits").CreateObject(
                    Repository.GetFolderByKey(this.m_uomAttrFolderKey), m_pObjType.Name, "");
            }

            // Synchronize
            foreach (IAttrDef pCurrentAttrDef in m_pObjType.GetAttrDefs(true))
            {
                if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.Real &&
                        pCurrentAttrDef.AttrType.Uom != string.Empty)
                {
                    IceNetListBox pListBox = m_dcUnitLists[pCurrentAttrDef.Id];
                    IceNetTextBox txtboxFormat = m_dcFormatBoxes[pCurrentAttrDef.Id];

                    IObject pObject = null;
                    // pObject stays null when the attribute has no stored record yet.
                    m_dcAttrUnits.TryGetValue(pCurrentAttrDef.Id, out pObject);

                    // Choosing item 0 destroys any existing record, so the attribute falls back to
                    // the inherited or model unit.
                    if (pListBox.SelectedIndex == 0)
                    {
                        if (pObject != null)
                        {
                            pObject.Destroy();
                            pObject = null;
                        }
                    }
                    else
                    {
                        if (pObject == null)
                        {
                            // The new record is given the same shape that Page_Init reads back:
                            // named after the definition, with DeclTypeName set to the declaring
                            // type, which may be a supertype, and linked from the container.
                            pObject = Repository.GetObjTypeByName(
                                "IceNet.UnitOfMeasurement.ObjAttrUnit").CreateObject(
                                Repository.GetFolderByKey(this.m_uomAttrFolderKey), pCurrentAttrDef.Name, "");

                            pObject.SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit",
                                "DeclTypeName", 
                                pCurrentAttrDef.ObjType.Name);

                            Repository.GetRelTypeByName(
                                "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits").CreateRelationship(m_pObjTypeUnits, pObject, "");
                        }

                        // The stored unit is the item value; for example "m" when the base unit
                        // item is chosen.
                        string strAppUnit = pListBox.SelectedValue;
                        string strFormat = txtboxFormat.Text.Trim();

                        // Try to parse format
                        if (!String.IsNullOrEmpty(strFormat))
                        {
                            double d;
                            // The format is checked by formatting 99.999 with it and parsing the
                            // result back as a double. "0.00" gives "100.00", which parses. "0.0
                            // km" gives "100.0 km", which does not and throws. An empty format
                            // skips the check and is stored as empty.
                            if (!Double.TryParse(99.999.ToString(strFormat), out d))
                                throw new ApplicationException(string.Format("Format {0} is not valid for Real", strFormat));
                        }

                        // Both values are overwritten on every save, whether the record is new or
                        // existing.
                        pObject.SetAttrValue(
                            "IceNet.UnitOfMeasurement.ObjAttrUnit", "ApplicationUnit", strAppUnit);
                        pObject.SetAttrValue(
                            "IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", strFormat);
                    }
                }
                else if (pCurrentAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                {
                    IceNetTextBox txtboxFormat = m_dcFormatBoxes[pCurrentAttrDef.Id];

                    IObject pObject = null;
                    m_dcAttrUnits.TryGetValue(pCurrentAttrDef.Id, out pObject);

                    string strFormat = txtboxFormat.Text.Trim();
                    // A blank trimmed format destroys the record, just as index 0 does for real
                    // attributes.
                    if (string.IsNullOrEmpty(strFormat))
                    {
                        if (pObject != null)
                        {
                            pObject.Destroy();
                            pObject = null;
                        }
                    }
                    else
                    {
                        // Create new object
                        if (pObject == null)
                        {
                            pObject = Repository.GetObjTypeByName(
                                "IceNet.UnitOfMeasurement.ObjAttrUnit").CreateObject(
                                Repository.GetFolderByKey(this.m_uomAttrFolderKey), pCurrentAttrDef.Name, "");

                            pObject.SetAttrValue("IceNet.UnitOfMeasurement.ObjAttrUnit",
                                "DeclTypeName",
                                pCurrentAttrDef.ObjType.Name);

                            Repository.GetRelTypeByName(
                                "IceNet.UnitOfMeasurement.ObjTypeHasAttrUnits").CreateRelationship(m_pObjTypeUnits, pObject, "");
                        }

                        // Validate format
                        // Format for datetime is only one character
                        switch (strFormat)
                        {
                            // Only these six single-character standard DateTime specifiers are
                            // accepted. Anything else, including custom patterns such as
                            // "yyyy-MM-dd", throws. By this point a new record may already have
                            // been created earlier in this iteration.
                            case "G":
                            case "g":
                            case "d":
                            case "D":
                            case "u":
                            case "s":
                                break;
                            default:
                                throw new ApplicationException(string.Format("Format {0} is not valid for DateTime", strFormat));
                        }

                        // Update format
                        pObject.SetAttrValue(
                            "IceNet.UnitOfMeasurement.ObjAttrUnit", "Format", strFormat);
                    }
                }
            }

            // Touch
            Repository.GetFolderByKey(this.m_uomAttrFolderKey).Touch();
        }


    }
}
