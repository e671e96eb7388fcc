/*
 * Shows one package's details page: a breadcrumb, the package form, an action box and a tab strip
 * whose selected tab lists one kind of item that belongs to the package. CreateChildControls
 * checks the show-details permission, reads the edit and tab query parameters and builds every
 * child, then CreateActions and CreateNavTreeControl fill the action box and tab strip it has just
 * made. Render places the children by hand. Submitting the form checks the edit permission, saves
 * in a repository transaction and redirects to the same URL.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class PackagePageControl : ModelManagmentControl
    {
        /// <summary>
        /// Has to be set before child controls are built, because CreateChildControls reads its Id
        /// with no null check.
        /// </summary>
        private IPackage _package;

        public IPackage Package
        {
            get => _package;
            set
            {
                // Clearing ChildControlsCreated discards any children already built, so they are
                // rebuilt from the new package.
                ChildControlsCreated = false;
                this._package = value;
            }
        }

        private PackageControl objt;
        private bool readOnly;
        private string head;
        private ActionBox actions;
        private RaltaDor.IceNet.Web.UI.Controls.TabControl objectNav;
        private BreadCrumb breadCrumb;

        private string backUrl;

        public string BackUrl
        {
            get => backUrl;
            set
            {
                // Nvl turns null into an empty string, so switching between null and "" does not
                // force a rebuild; only a real change of text does.
                if (IceNetWebControl.Nvl(this.backUrl, "").CompareTo(IceNetWebControl.Nvl(value, "")) != 0) ChildControlsCreated = false;
                this.backUrl = value;
            }
        }

        protected override void CreateChildControls()
        {
            // The show-details check runs before anything is added to Controls and before any
            // query against the package.
            this.CheckAuth(ModelAdminActions.PackageShowDetails, _package.Id);

            this.breadCrumb = new ModelBreadCrumbBuilder(Page).Build(_package);
            this.Controls.Add(breadCrumb);

            // Read-only unless edit is the integer 1: a missing or empty value, or edit=0, gives
            // read-only. The value goes to int.Parse, so it has to be numeric.
            this.readOnly = string.IsNullOrEmpty(Page.Request["edit"]) || int.Parse(Page.Request["edit"]) != 1;

            this.actions = new ActionBox();
            this.Controls.Add(actions);

            this.objt = new PackageControl();
            this.objt.Package = _package;
            this.objt.ReadOnly = this.readOnly;
            this.objt.ButtonCaption = WebTexts.Save;
            this.objt.SubmitButtonClicked += new EventHandler(objt_SubmitButtonClicked);
            this.Controls.Add(objt);

            this.objectNav = new RaltaDor.IceNet.Web.UI.Controls.TabControl();
            this.Controls.Add(objectNav);

            // Both helpers fill the action box and tab strip created above, so they must run after
            // them; CreateActions also depends on readOnly.
            CreateActions();
            CreateNavTreeControl();
        }

        private void CreateActions()
        {
            actions.Title = WebTexts.Actions;
            ActionBoxItem edit = null;
            // The first item toggles editing: in edit mode it links to the current URL with
            // edit=0, and in read-only mode with edit=1, which matches the test that set readOnly.
            if (!readOnly) edit = new ActionBoxItem(WebTexts.EditExit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "0")); else edit = new ActionBoxItem(WebTexts.Edit + "...", UrlUtils.GetUrlWithParam(Page.Request, "edit", "1"));
            actions.Items.Add(edit);
            // The other items only set the mode parameter on the current request URL, to createat,
            // createot or deletep.
            actions.Items.Add(WebTexts.CreateItem(IceNetTexts.AttrType) + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "createat"));
            actions.Items.Add(WebTexts.CreateItem(IceNetTexts.ObjType) + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "createot"));
            actions.Items.Add(WebTexts.Delete + "...", UrlUtils.GetUrlWithParam(Page.Request, "mode", "deletep"));
        }

        private void CreateNavTreeControl()
        {
            string currentTab = Page.Request["tab"];
            // Only the six known tab keys are accepted. Any other value, or no tab parameter,
            // falls back to "ot", so tab=xyz shows object types.
            if ((currentTab == "ot") || (currentTab == "rt") || (currentTab == "at") || (currentTab == "pd") || (currentTab == "dp") || (currentTab == "acl")) this.head = Page.Request["tab"]; else this.head = "ot";

            // Each tab links to the current URL with tab replaced, and is selected when its key
            // equals head, so exactly one tab is selected.
            this.objectNav.TabItems.Add(IceNetTexts.ObjTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "ot"), this.head == "ot");
            this.objectNav.TabItems.Add(IceNetTexts.RelTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "rt"), this.head == "rt");
            // This tab lists attribute types.
            this.objectNav.TabItems.Add(IceNetTexts.AttrTypes, UrlUtils.GetUrlWithParam(Page.Request, "tab", "at"), this.head == "at");
            this.objectNav.TabItems.Add(IceNetTexts.PackageDependencies, UrlUtils.GetUrlWithParam(Page.Request, "tab", "pd"), this.head == "pd");
            this.objectNav.TabItems.Add(IceNetTexts.DependentPackages, UrlUtils.GetUrlWithParam(Page.Request, "tab", "dp"), this.head == "dp");
            this.objectNav.TabItems.Add(IceNetTexts.Permissions, UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), this.head == "acl");

            // Only the selected tab's content control is built, so each request loads at most one
            // of the package's lists.
            switch (this.head)
            {
                case "ot":
                    ObjTypesControl ott = new ObjTypesControl();
                    ott.Width = Unit.Percentage(100);
                    ott.ObjTypes = Package.GetObjTypes();
                    // GetLeftPart(UriPartial.Path) drops the query string, so item links from this
                    // tab start from the bare page path without tab or edit.
                    ott.BaseUrl = this.Page.Request.Url.GetLeftPart(UriPartial.Path);
                    this.objectNav.ContentControls.Add(ott);
                    break;
                case "rt":
                    RelTypesControl rtt = new RelTypesControl();
                    rtt.Width = Unit.Percentage(100);
                    // No BaseUrl is set here, so RelTypesControl shows relationship names without
                    // links.
                    rtt.RelTypes = Package.GetRelTypes();
                    this.objectNav.ContentControls.Add(rtt);
                    break;
                case "at":
                    AttrTypesControl att = new AttrTypesControl();
                    att.AttrTypes = Package.GetAttrTypes();
                    att.Width = Unit.Percentage(100);
                    att.BaseUrl = this.Page.Request.Url.GetLeftPart(UriPartial.Path);
                    this.objectNav.ContentControls.Add(att);
                    break;
                case "dp":
                    PackagesControl pkgs = new PackagesControl();
                    pkgs.Width = Unit.Percentage(100);
                    pkgs.Packages = Package.GetDependentPackages();
                    // RawUrl keeps the current query, so package links keep tab and the other
                    // parameters and get pid set on top.
                    pkgs.BaseUrl = this.Page.Request.RawUrl;
                    this.objectNav.ContentControls.Add(pkgs);
                    break;
                case "pd":
                    PackagesControl pks = new PackagesControl();
                    pks.Width = Unit.Percentage(100);
                    pks.Packages = Package.GetDependencies();
                    pks.BaseUrl = this.Page.Request.RawUrl;
                    this.objectNav.ContentControls.Add(pks);
                    break;
                case "acl":
                    var acl = new RaltaDor.IceNet.Web.UI.Controls.AclControl(AuthorizedItemType.Package, Package.Id);
                    acl.ReadOnly = true;
                    acl.CheckPartiesAcl = true;
                    acl.Width = Unit.Percentage(100);
                    this.objectNav.ContentControls.Add(acl);
                    break;
            }
        }


        private void objt_SubmitButtonClicked(object sender, EventArgs e)
        {
            // Validation
            if (!Page.IsValid) return;
            // Editing needs its own permission, checked after validation and before the save
            // transaction starts.
            this.CheckAuth(ModelAdminActions.PackageEdit, _package.Id);

            // Save
            Repository.ExecuteTransaction(new Transactional(DoSaveOperation));

            // Redirecting to the same URL turns the post into a fresh GET, so a browser refresh
            // does not resubmit the form, and the page is rebuilt from saved data.
            Page.Response.Redirect(Page.Request.RawUrl);
            return;
        }

        /// <summary>
        /// The base child rendering is not called, which fixes the layout: breadcrumb, then a
        /// one-row table with the form on the left and the actions on the right, then the tab
        /// strip.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            this.breadCrumb.RenderControl(writer);

            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            // Content
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.objt.RenderControl(writer);
            writer.RenderEndTag();

            // Actions Render
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "right");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            this.actions.RenderControl(writer);
            writer.RenderEndTag();

            writer.RenderEndTag();
            writer.RenderEndTag();

            this.objectNav.RenderControl(writer);
        }

        /// <summary>
        /// Passed to Repository.ExecuteTransaction as the transactional body, so objt.Save runs
        /// inside that transaction.
        /// </summary>
        private void DoSaveOperation()
        {
            this.objt.Save();
        }

    }
}
