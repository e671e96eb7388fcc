/*
 * Builds the object-type administration page: a breadcrumb, a title and an action box in a
 * two-column table, then four tabs of which only the selected one gets content: allowed base
 * types, all their subtypes, packages, or attribute types. The tab comes from the tab query
 * parameter during CreateChildControls, and each pane is filled through filter helpers that share
 * two name sets, visible packages and excluded packages. The object-type panes apply only the
 * visible set, while the package and attribute-type panes apply both. AllowedSuperTypes, when not
 * set, is loaded once from the repository as the subtypes of Core.Object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Domain.Development.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ObjTypesAdminPageControl:ModelManagmentControl
    {
        private string m_sBackUrl = null;
        /// <summary>
        /// Cache for the AllowedSuperTypes getter; null means the next read loads it from the
        /// repository.
        /// </summary>
        private IObjType[] m_pAllowedSuperTypes = null;

        /// <summary>
        /// Both dictionaries act as sets of package names with null values; null means no
        /// restriction from that set.
        /// </summary>
        private Dictionary<string, string> m_pExcludedPackages = null;
        private Dictionary<string, string> m_pVisiblePackages = null;

        private string m_sTab = null;

        private PackagesControl m_pPackagesControl = null;
        private ObjTypesControl m_pObjTypesControl = null;
        private AttrTypesControl m_pAttrTypesControl = null;

        private ActionBox m_pActionBox = null;
        private RaltaDor.IceNet.Web.UI.Controls.TabControl m_pTabControl = null;

        private Label m_pObjectsTitle = null;
        private BreadCrumb m_pBreadCrumb = null;

        /// <summary>
        /// When non-empty, the action box offers Back to this URL instead of Refresh.
        /// </summary>
        public string BackUrl
        {
            get { return m_sBackUrl; }
            set { m_sBackUrl = value; }
        }

        public IObjType[] AllowedSuperTypes
        {
            get {
                // Lazily fills the cache, so assigning null makes the next read query the
                // repository again.
                if (m_pAllowedSuperTypes == null)
                {
                    // Read all the subtypes of the core object
                    m_pAllowedSuperTypes = Repository.GetObjTypeByName("Core.Object").GetSubtypes();
                }

                return m_pAllowedSuperTypes;
            }
            set
            {
                ChildControlsCreated = false;
                m_pAllowedSuperTypes = value;
            }
        }

        public string[] ExcludedPackages
        {
            get
            {
                string[] names = null;
                if (m_pExcludedPackages != null)
                {
                    names = new string[m_pExcludedPackages.Keys.Count];
                    m_pExcludedPackages.Keys.CopyTo(names, 0);
                }
                return names;
            }
            set
            {
                ChildControlsCreated = false;
                // A null value leaves the previous set in place instead of clearing it; a repeated
                // name makes Dictionary.Add throw.
                if (value != null)
                {
                    m_pExcludedPackages = new Dictionary<string, string>();
                    foreach (string name in value)
                    {
                        m_pExcludedPackages.Add(name, null);
                    }
                }
            }
        }

        public string[] VisiblePackegesNames
        {
            get
            {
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
                ChildControlsCreated = false;
                // Same null rule as ExcludedPackages: null keeps the earlier set. An empty array
                // installs an empty set, which the package tab treats as no filter but
                // IsObjTypeAllowed treats as rejecting every type.
                if (value != null)
                {
                    m_pVisiblePackages = new  Dictionary<string, string>();
                    foreach (string name in value)
                    {
                        m_pVisiblePackages.Add(name, null);
                    }
                }
            }
        }
        

        #region Constructors

        public ObjTypesAdminPageControl()
        {
        }

        #endregion


        #region events

        /// <summary>
        /// Builds controls in the order they are rendered and ends with FillTabControl, which needs
        /// the tab control already created.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Breadcrumb control
            m_pBreadCrumb = new ModelBreadCrumbBuilder(Page).Build();
            Controls.Add(m_pBreadCrumb);

             // Object type title
            m_pObjectsTitle = new Label();
            m_pObjectsTitle.CssClass = "ice_text_title";
            m_pObjectsTitle.Text = IceNetTexts.ObjTypes;           
            Controls.Add(m_pObjectsTitle);
            
            // Action box
            m_pActionBox = new ActionBox();
            m_pActionBox.Title = WebTexts.Actions; 
            // With a BackUrl the first action returns to that URL; without one it reloads the
            // current raw URL.
            if(!string.IsNullOrEmpty(m_sBackUrl))
            {
                m_pActionBox.Items.Add(WebTexts.Back + "...", m_sBackUrl);
            }
            else
            {
                m_pActionBox.Items.Add(WebTexts.Refresh + "...", Page.Request.RawUrl);
            }
            
            // The package link reloads this URL with mode=createp.
            m_pActionBox.Items.Add(WebTexts.CreateItem(IceNetTexts.Package) + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "createp"));
            Controls.Add(m_pActionBox);
            

            m_pTabControl = new RaltaDor.IceNet.Web.UI.Controls.TabControl();
            Controls.Add(m_pTabControl);

            FillTabControl();
        }

      

        /// <summary>
        /// Needs CreateChildControls to have run: renders the breadcrumb, then a one-row table with
        /// the title left and the action box right-aligned, then the tabs.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            m_pBreadCrumb.RenderControl(writer);

            // Each AddAttribute or AddStyleAttribute is consumed by the next RenderBeginTag, so
            // these lines must stay directly before the table tag.
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

            // Write the first row
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            // Write the first column
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pObjectsTitle.RenderControl(writer);
            writer.RenderEndTag();

            // Write the second column
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            m_pActionBox.RenderControl(writer);
            writer.RenderEndTag();

            // Write the last row
            writer.RenderEndTag();
            // The two end tags close the row and then the table.
            writer.RenderEndTag();

            // Rendering of the tabs...
            m_pTabControl.RenderControl(writer);
        }

        #endregion

        #region methods

        private void FillTabControl()
        {
            String tab = Page.Request["tab"];

            // Unknown or missing tab values fall back to allowed, e.g. ?tab=foo shows the base
            // types.
            if (tab == "all" || tab == "pac" || tab == "allowed" || tab == "at")
            {
                m_sTab = Page.Request["tab"];
            }
            else
            {
                m_sTab = "allowed";
            }

            // basetypes
            m_pTabControl.TabItems.Add(SR.Development_BaseTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "allowed"), m_sTab == "allowed");

            // all
            m_pTabControl.TabItems.Add(SR.Development_AllTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "all"), m_sTab == "all");

            // packages
            m_pTabControl.TabItems.Add(IceNetTexts.Packages, UrlUtils.GetUrlWithParam(Page.Request, "tab", "pac"), m_sTab == "pac");

            // attrtypes
            m_pTabControl.TabItems.Add(IceNetTexts.AttrTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "at"), m_sTab == "at");

            // Only the selected tab's content control is created and filled; the other content
            // fields stay null.
            switch (m_sTab)
            {
                case "pac":
                    m_pPackagesControl = new PackagesControl();
                    // The packages list gets the URL without its query string, so links built from
                    // it drop tab and other parameters; the other panes keep the raw URL.
                    m_pPackagesControl.BaseUrl = Page.Request.Url.GetLeftPart(System.UriPartial.Path);
                    m_pPackagesControl.Width = Unit.Percentage(100);
                    m_pPackagesControl.Packages = FilterVisiblePackages();
                    m_pTabControl.ContentControls.Add(m_pPackagesControl);

                    break;

                case "all":
                    m_pObjTypesControl = new ObjTypesControl();
                    m_pObjTypesControl.Width = Unit.Percentage(100);
                    m_pObjTypesControl.BaseUrl = Page.Request.RawUrl;     
                    // The all tab expands every allowed type to its subtypes before filtering by
                    // visible package.
                    m_pObjTypesControl.ObjTypes = FilterObjTypesByPackages(GetSubTypesOfAllowedTypes());
                    m_pTabControl.ContentControls.Add(m_pObjTypesControl);

                    break;

                case "allowed" :
                    m_pObjTypesControl = new ObjTypesControl();
                    m_pObjTypesControl.Width = Unit.Percentage(100);
                    m_pObjTypesControl.BaseUrl = Page.Request.RawUrl;
                    m_pObjTypesControl.ObjTypes = FilterObjTypesByPackages(AllowedSuperTypes);
                    m_pTabControl.ContentControls.Add(m_pObjTypesControl);
                    break;

                case "at":
                    m_pAttrTypesControl = new AttrTypesControl();
                    m_pAttrTypesControl.BaseUrl = Page.Request.RawUrl;
                    m_pAttrTypesControl.Width = Unit.Percentage(100);
                    m_pAttrTypesControl.AttrTypes = FilterAttrTypesOfPackages();
                    m_pTabControl.ContentControls.Add(m_pAttrTypesControl);

                    break;
            }
        }

        /// <summary>
        /// Without visible names, or with an empty list, all repository packages are taken;
        /// otherwise each listed name is looked up. Either way excluded names are skipped, e.g.
        /// visible {A, B} with excluded {B} yields just A.
        /// </summary>
        private IPackage[] FilterVisiblePackages()
        {
            List<IPackage> filteredPackages = new List<IPackage>();

            if(VisiblePackegesNames==null || VisiblePackegesNames.Length==0)
            {
                foreach(IPackage package in Repository.GetPackages())
                {
                    if (m_pExcludedPackages != null && m_pExcludedPackages.ContainsKey(package.Name))
                        continue;
                    filteredPackages.Add(package);
                }
            }
            else
            {
                foreach (string name in VisiblePackegesNames)
                {
                    IPackage package = Repository.GetPackageByName(name);
                    if (m_pExcludedPackages != null && m_pExcludedPackages.ContainsKey(package.Name))
                        continue;
                    filteredPackages.Add(package);
                }
            }

            return filteredPackages.ToArray();
        }

        /// <summary>
        /// A null input gives an empty array; otherwise types keep their order and only the
        /// visible-package check applies, so excluded packages do not hide types here.
        /// </summary>
        private IObjType[] FilterObjTypesByPackages(IObjType[] objTypes)
        {
            List<IObjType> filteredObjTypes = new List<IObjType>();

            if (objTypes != null)
            {
                foreach (IObjType objType in objTypes)
                {
                    if (IsObjTypeAllowed(objType))
                        filteredObjTypes.Add(objType);
                }
            }
            return filteredObjTypes.ToArray();
        }

        /// <summary>
        /// Concatenates the attribute types of every package FilterVisiblePackages returns, so the
        /// visible and excluded rules apply per package.
        /// </summary>
        private IAttrType[] FilterAttrTypesOfPackages()
        {
            List<IAttrType> filteredAttrTypes = new List<IAttrType>();

            foreach (IPackage package in FilterVisiblePackages())
            {
                filteredAttrTypes.AddRange(package.GetAttrTypes());
            }

            return filteredAttrTypes.ToArray();
        }
        /// <summary>
        /// Adds the result of ModelUtils.GetAllSubtypes for each allowed type in turn without
        /// removing duplicates, so a type returned for two allowed types is listed twice.
        /// </summary>
        private IObjType[] GetSubTypesOfAllowedTypes()
        {
            List<IObjType> subs = new List<IObjType>();

            foreach (IObjType objType in AllowedSuperTypes)
            {
                subs.AddRange(ModelUtils.GetAllSubtypes(objType, true));
            }

            return subs.ToArray();
        }

        /// <summary>
        /// A null visible set allows everything; otherwise the type's Package.Name must be a key,
        /// e.g. visible {Core} rejects a type from any other package.
        /// </summary>
        private bool IsObjTypeAllowed(IObjType allowedType)
        {
            bool allowed = true;
            if (m_pVisiblePackages != null)
            {
                allowed = m_pVisiblePackages.ContainsKey(allowedType.Package.Name);
            }
            return allowed;
        }

     
        #endregion
    }
}
