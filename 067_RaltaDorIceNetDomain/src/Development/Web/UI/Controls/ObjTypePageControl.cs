/*
 * Builds the detail page for one object type: a breadcrumb, an ObjTypeControl holding the type's
 * basic data beside an action box, and below them a tab control whose single content pane lists
 * the type's attribute definitions, its subtypes or its supertypes. CreateChildControls checks the
 * show-details permission, reads the edit and tab query parameters, and fills the action box and
 * tabs from them; ObjType must be set first, since its Id is read at once. Saving goes through
 * ObjDetailsControl_SubmitButtonClicked, which checks the edit permission, saves in a repository
 * transaction and reloads the URL. Render then lays the built controls out as a two-column table
 * followed by the tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;
using RaltaDor.IceNet.Web.Ajax;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ObjTypePageControl : ModelManagmentControl
    {
        private IObjType m_pObjType = null;
        /// <summary>
        /// Selected tab key, one of ad, sub or super once FillTabControl has run.
        /// </summary>
        private string m_pTab = null;
        /// <summary>
        /// Passed straight to ObjTypeControl.ReadOnly and also decides which edit link the action
        /// box shows.
        /// </summary>
        private bool m_bEditMode;

        private ObjTypeControl m_pObjTypeControl = null;
        private ActionBox m_pActionBox = null;
        private RaltaDor.IceNet.Web.UI.Controls.TabControl m_pTabControl = null;

        private Label m_pObjectTitle = null;
        private BreadCrumb m_pBreadCrumb = null;

        private AttrDefsControl m_pAttrDefsControl = null;
        private ObjTypesControl m_pObjTypesControl = null;

        /// <summary>
        /// Used as a set of package names with null values; null means no package filter, while an
        /// empty set rejects every subtype and supertype.
        /// </summary>
        private Dictionary<string, string> m_pVisiblePackages = null;

        /// <summary>
        /// Keyed by type name, so two types with the same Name make the setter throw.
        /// </summary>
        private Dictionary<string, IObjType> m_pAllowedSuperTypes = null;

        #region Public properties

        public string[] VisiblePackegesNames
        {
            get
            {
                // Returns a fresh copy of the names, or null when the set was never assigned.
                string[] names = null;
                if (m_pVisiblePackages != null)
                {
                    names = new string[m_pVisiblePackages.Keys.Count];
                    m_pVisiblePackages.Keys.CopyTo(names, 0);
                }
                return names;
            }
            set
            {
                // A null value still installs an empty set, so assigning null hides every type in
                // the sub and super tabs rather than showing all of them; a repeated name makes
                // Dictionary.Add throw.
                ChildControlsCreated = false;
                m_pVisiblePackages = new Dictionary<string, string>();
                if (value != null)
                {
                    foreach (string name in value)
                    {
                        m_pVisiblePackages.Add(name, null);
                    }                    
                }
            }
        }

        public IObjType[] AllowedSuperTypes
        {
            get
            {
                // After any assignment, even of null, this returns an array, possibly empty; null
                // comes back only before the first set.
                if (m_pAllowedSuperTypes != null)
                {
                    IObjType[] objTypes = new IObjType[m_pAllowedSuperTypes.Values.Count];
                    m_pAllowedSuperTypes.Values.CopyTo(objTypes, 0);
                    return objTypes;
                }
                return null;
            }
            set
            {
                ChildControlsCreated = false;
                m_pAllowedSuperTypes = new Dictionary<string, IObjType>();
                if (value != null)
                {
                    foreach (IObjType objType in value)
                    {
                        m_pAllowedSuperTypes.Add(objType.Name, objType);
                    }
                }
            }
        }

        public IObjType ObjType
        {
            get { return m_pObjType; }
            set
            {
                // Forces child controls to be rebuilt for the new type on the next
                // EnsureChildControls.
                ChildControlsCreated = false;
                m_pObjType = value;
            }
        }

        #endregion

        #region Constructors

        public ObjTypePageControl():base()
        {           
        }

        #endregion


        #region Methods

        protected override void CreateChildControls()
        {
            // Check auth
            CheckAuth(ModelAdminActions.ObjTypeShowDetails, m_pObjType.Id);

            // Breadcrumb control
            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build(m_pObjType);
            Controls.Add(m_pBreadCrumb);

            // Example: ?edit=1 gives false, an editable form, while no edit value or edit=0 gives
            // true, read-only; a non-numeric value makes int.Parse throw a FormatException.
            m_bEditMode = (string.IsNullOrEmpty(Page.Request["edit"]) || int.Parse(Page.Request["edit"]) != 1);
            m_pObjectTitle = new Label();

            // Action box
            m_pActionBox = new ActionBox();
            Controls.Add(m_pActionBox);

            // Basic data control
            m_pObjTypeControl = new ObjTypeControl();            
            m_pObjTypeControl.ObjType = m_pObjType;
            m_pObjTypeControl.ReadOnly = m_bEditMode;
            m_pObjTypeControl.ButtonCaption = WebTexts.Save;
            m_pObjTypeControl.SubmitButtonClicked += new EventHandler(ObjDetailsControl_SubmitButtonClicked);
            Controls.Add(m_pObjTypeControl);

            // Tab control
            m_pTabControl = new RaltaDor.IceNet.Web.UI.Controls.TabControl();
            Controls.Add(m_pTabControl);


            // FillActionBox must follow the m_bEditMode computation above, since the edit link
            // depends on it.
            FillActionBox();
            FillTabControl();            
        }

        void ObjDetailsControl_SubmitButtonClicked(object sender, EventArgs e)
        {
            // Ignore the click if validation failed; the edit permission, separate from
            // show-details, is then checked again on this postback.
            if (!Page.IsValid)
                return;

            // Check auth
            CheckAuth(ModelAdminActions.ObjTypeEdit, m_pObjType.Id);

            // Edit the object
            Repository.ExecuteTransaction(delegate() { 
                // The save runs inside Repository.ExecuteTransaction; afterwards the page
                // redirects to its own URL so it is rebuilt from the saved type.
                m_pObjTypeControl.Save(); 
            });

            // Reload the page
            Page.Response.Redirect(Page.Request.RawUrl);
        }

        private void FillActionBox()
        {            
            // Set the title
            m_pActionBox.Title = WebTexts.Actions;

            // Create the edit hyperlink
            ActionBoxItem editHyperlink = CreateEditHyperlink();

            // Add items to the action box
            m_pActionBox.Items.Add(editHyperlink);
            // Each of these items links to the current URL with a different mode value: createad,
            // createot or deleteot.
            m_pActionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.AttrDef) + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "createad"));
            m_pActionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Subtype) + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "createot"));
            m_pActionBox.Items.Add(WebTexts.Delete + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "deleteot"));
        }

        private ActionBoxItem CreateEditHyperlink()
        {
            ActionBoxItem editHyperlink = null;

            // m_bEditMode false means the form is editable, so the link offers leaving edit mode
            // with edit=0; otherwise it offers entering it with edit=1.
            if (!m_bEditMode)
            {
                editHyperlink = new ActionBoxItem(WebTexts.EditExit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "0"));
            }
            else
            {
                editHyperlink = new ActionBoxItem(WebTexts.Edit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "1"));
            }

            return editHyperlink;
        }

        private void FillTabControl()
        {
            String tab = Page.Request["tab"];

            // Only the three known keys are accepted; a missing or unknown tab value falls back to
            // ad, e.g. ?tab=xyz shows the attribute definitions.
            if (tab == "ad" || tab == "sub" || tab == "super")
            {
                m_pTab = Page.Request["tab"];
            }
            else
            {
                m_pTab = "ad";
            }

            // attrypes
            m_pTabControl.TabItems.Add(IceNetTexts.AttrDefs, UrlUtils.GetUrlWithParam(Page.Request, "tab", "ad"), m_pTab == "ad");

            // subtypes
            m_pTabControl.TabItems.Add(IceNetTexts.Subtypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "sub"), m_pTab == "sub");                   

            // supertypes
            m_pTabControl.TabItems.Add(IceNetTexts.Supertypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "super"), m_pTab == "super");

            // Only the selected tab's list is built, so the queries for the other two tabs do not
            // run on this request.
            switch(m_pTab)
            {
                case "sub":
                    m_pObjTypesControl = new ObjTypesControl();
                    m_pObjTypesControl.Width = Unit.Percentage(100);
                    m_pObjTypesControl.BaseUrl = Page.Request.RawUrl;
                    m_pObjTypesControl.ObjTypes = FilterObjTypesByPackages(m_pObjType.GetSubtypes());
                    m_pTabControl.ContentControls.Add(m_pObjTypesControl);

                    break;

                case "super":
                    m_pObjTypesControl = new ObjTypesControl();
                    m_pObjTypesControl.Width = Unit.Percentage(100);
                    m_pObjTypesControl.BaseUrl = Page.Request.RawUrl;
                    m_pObjTypesControl.ObjTypes = FilterObjTypesByPackages(m_pObjType.GetSupertypes());
                    m_pTabControl.ContentControls.Add(m_pObjTypesControl);
                    break;
                    
                default:
                    m_pAttrDefsControl = new AttrDefsControl();
                    m_pAttrDefsControl.Width = Unit.Percentage(100);
                    // In the attribute tab the base URL has otid set empty, whereas the type lists
                    // reuse the raw URL unchanged; attribute definitions are not filtered by
                    // package.
                    m_pAttrDefsControl.BaseUrl = UrlUtils.GetUrlWithParam(Page.Request, "otid", "");
                    m_pAttrDefsControl.AttrDefs = m_pObjType.GetAttrDefs(true);
                    m_pTabControl.ContentControls.Add(m_pAttrDefsControl);
                    break;
            }
        }

        /// <summary>
        /// Keeps the types whose package is visible, in input order; a null array would throw in
        /// the foreach.
        /// </summary>
        private IObjType[] FilterObjTypesByPackages(IObjType[] objTypes)
        {
            List<IObjType> filteredObjTypes = new List<IObjType>();

            foreach (IObjType objType in objTypes)
            {
                if (IsObjTypeAllowed(objType))
                    filteredObjTypes.Add(objType);
            }

            return filteredObjTypes.ToArray();
        }

        private bool IsObjTypeAllowed(IObjType allowedType)
        {
            bool allowed = true;
            // Without a visible-package set every type is allowed; with one, only types whose
            // Package.Name is a key pass.
            if (m_pVisiblePackages != null)
            {
                allowed = m_pVisiblePackages.ContainsKey(allowedType.Package.Name);

            }
            return allowed;
        }


        /// <summary>
        /// Needs CreateChildControls to have run, since it renders the built controls directly:
        /// breadcrumb, then a one-row table with the basic data left and the action box right, then
        /// the tabs.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {            
            // Write the header
            m_pBreadCrumb.RenderControl(writer);

            // Render the layout table
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            // The attributes and width style added above are consumed by this RenderBeginTag; the
            // VerticalAlign style that follows goes onto the row.
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            // Render the first column
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");          
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pObjTypeControl.RenderControl(writer);
            writer.RenderEndTag();

            // Render the second column
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pActionBox.RenderControl(writer);
            writer.RenderEndTag();

            // The two end tags close the row and then the table, in reverse order of opening.
            writer.RenderEndTag();
            writer.RenderEndTag();

            // Rendering of the tabcontrol
            m_pTabControl.RenderControl(writer);
        }

        #endregion
    }
}
