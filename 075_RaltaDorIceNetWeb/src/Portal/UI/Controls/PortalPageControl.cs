/*
 * Renders a user's portal page: a menu bar with links to each of the user's pages, an edit-page
 * link and a new-page button, followed by the portlets of the chosen page. The page comes from
 * PageId, or from the user's first page when PageId is null, and an ApplicationException is thrown
 * when the ID is not among the user's pages. Changing PageId, EditPortletUrl or PortalConfigUrl,
 * or the FakeControls collection, clears ChildControlsCreated so the tree is rebuilt with the new
 * values. At design time no database is used, and placeholder portlets from FakeControls are drawn
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls {
    [ParseChildren(true),
     PersistChildren(false),
     DefaultProperty("EditPortletUrl")]
    public class PortalPageControl : IceNetWebControl, INamingContainer {

        #region Members

        private string _strPageId;
        private string _strEditPortletUrl;
        private string _strPortalConfigUrl;
        private string _strBackUrl;

        PortalDatabase _aPortalDatabase;

        /// <summary>
        /// Created lazily by the FakeControls getter; it stays null if that getter is never used.
        /// </summary>
        private GenericCollectionBase<FakePortletsFrameControl> _aFakeControls;

        /// <summary>
        /// Content area that receives either the portlets control or the design-time view.
        /// </summary>
        private PlaceHolder _aPlaceHolder;
        /// <summary>
        /// Menu cells that are filled only when a real page is shown: the page links, the edit icon
        /// and the edit text link.
        /// </summary>
        private PlaceHolder _aLinksPlaceHolder;
        private PlaceHolder _aEditIconPlaceHolder;
        private PlaceHolder _aEditPlaceHolder;
        private LinkButton _aNewPageLink;

        #endregion

        /// <summary>
        /// Sets or Gets the Page Id.
        /// </summary>
        public string PageId {
            get {
                return _strPageId;
            }
            set {
                // Compares old and new values after both pass through Nvl with an empty-string
                // default. A real change clears ChildControlsCreated, so the next
                // EnsureChildControls rebuilds the tree for the new page; setting the same value
                // keeps the built controls.
                if (!IceNetWebControl.Nvl(_strPageId, "").Equals(IceNetWebControl.Nvl(value, ""))) {
                    this.ChildControlsCreated = false;
                }
                _strPageId = value;
            }
        }

        /// <summary>
        /// Sets or Gets the PortletEdit pages url.
        /// </summary>
        [Category("Navigation"),
        Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
        public string EditPortletUrl {
            get {
                return _strEditPortletUrl;
            }
            set {
                // Same rebuild-on-change rule as PageId, so the portlets control built later
                // receives the new URL.
                if (!IceNetWebControl.Nvl(_strEditPortletUrl, "").Equals(IceNetWebControl.Nvl(value, ""))) {
                    this.ChildControlsCreated = false;
                }
                _strEditPortletUrl = value;
            }
        }

        /// <summary>
        /// Sets or Gets the Config pages url.
        /// </summary>
        [Category("Navigation"),
        Editor("System.Web.UI.Design.UrlEditor", "System.Drawing.Design.UITypeEditor")]
        public string PortalConfigUrl {
            get {
                return _strPortalConfigUrl;
            }
            set {
                // Same rebuild-on-change rule, so the back URL derived from this value is
                // recomputed.
                if (!IceNetWebControl.Nvl(_strPortalConfigUrl, "").Equals(IceNetWebControl.Nvl(value, ""))) {
                    this.ChildControlsCreated = false;
                }
                _strPortalConfigUrl = value;
            }
        }

        /// <summary>
        /// Gets the placeholder portlets of the PortalPageControl shown at design time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        public List<FakePortletsFrameControl> FakeControls {
            // Created on first access and hooked to CollectionChanged, so adding or removing
            // placeholder portlets forces a rebuild. The GenericCollectionBase is returned as the
            // declared List type, so it must derive from it.
            get {
                if (_aFakeControls == null) {
                    _aFakeControls = new GenericCollectionBase<FakePortletsFrameControl>();
                    _aFakeControls.CollectionChanged += new EventHandler(m_aFakeControls_CollectionChanged);
                }
                return _aFakeControls;
            }
        }

        protected void m_aFakeControls_CollectionChanged(object sender, EventArgs e) {
            this.ChildControlsCreated = false;
        }

        public PortalPageControl() {
        }

        protected override void CreateChildControls() {
            _aPlaceHolder = new PlaceHolder();
            _aLinksPlaceHolder = new PlaceHolder();
            _aEditIconPlaceHolder = new PlaceHolder();
            _aEditPlaceHolder = new PlaceHolder();
            _aNewPageLink = new LinkButton();

            // Empty page that stays in use at design time and when the user has no pages.
            PageInfo page = new PageInfo();

            if (!this.DesignMode) {
                _aPortalDatabase = new PortalDatabase(Repository);

                List<PageInfo> userPages = _aPortalDatabase.GetPagesByUser(IceNetUserName);

                // With no PageId, the user's first page is chosen and its ID is stored, so the
                // later code treats it as the selected page. If the user has no pages, _strPageId
                // stays null and no content is built.
                if (_strPageId == null) {
                    if (userPages.Count > 0) {
                        PageInfo userPage1 = userPages[0];
                        page = userPage1;
                        _strPageId = userPage1.Id;
                    }
                } else {
                    page = _aPortalDatabase.GetPage(_strPageId);
                }

                // Some security
                if (_strPageId != null) {
                    // Throws before any content is built when the page ID, given or defaulted, is
                    // not among the current user's pages.
                    if (userPages.Exists(delegate(PageInfo obj) { return obj.Id == this._strPageId; }) == false) {
                        throw new ApplicationException("Invalid Page ID. Page does not belong to User.");
                    }
                }
            }

            // Base back URL: PortalConfigUrl with backurl set to the current raw URL (empty when
            // there is no HttpContext, as in the designer) and tab set to content. The edit link
            // and AddBtn_Click both build on it.
            _strBackUrl = UrlUtils.GetUrlWithParam(this.ResolveUrl(PortalConfigUrl), "backurl", HttpContext.Current != null ? this.Page.Request.RawUrl : "");
            _strBackUrl = UrlUtils.GetUrlWithParam(_strBackUrl, "tab", "content");

            // The menu table is added to Controls before _aPlaceHolder, so it renders above the
            // portlets; its placeholders are filled further down.
            AddMenuControls();


            this.Controls.Add(_aPlaceHolder);

            // Create Portal Content Version Pages
            if (!this.DesignMode && _strPageId != null) {
                PortalPageLinksControl pageLinksControl = new PortalPageLinksControl();
                _aLinksPlaceHolder.Controls.Add(pageLinksControl);

                HyperLink configPageLink = new HyperLink();
                configPageLink.CssClass = "ice_link";
                configPageLink.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalPageControl), "RaltaDor.IceNet.Web.Portal.UI.Images.page_edit.gif");
                _aEditIconPlaceHolder.Controls.Add(configPageLink);

                HyperLink configPageLink2 = new HyperLink();
                configPageLink2.Text = SR.Portlet_EditPage;
                configPageLink2.CssClass = "ice_link";
                configPageLink2.Style.Add("white-space", "nowrap");
                _aEditPlaceHolder.Controls.Add(configPageLink2);

                // Adds pg with the shown page's ID; the result is the edit link's href and also
                // the URL that AddBtn_Click extends.
                _strBackUrl = UrlUtils.GetUrlWithParam(_strBackUrl, "pg", page.Id);
                configPageLink2.Attributes.Add("href", _strBackUrl);

                // Marks the shown page so the links control renders it in bold.
                pageLinksControl.SelectedPageId = page.Id;

                // PortalPage Control
                PortalPagePortletsControl p = new PortalPagePortletsControl();
                // The portlets control receives the loaded page and EditPortletUrl.
                p.PortletsPageInfo = page;
                p.EditPortletUrl = this.EditPortletUrl;
                _aPlaceHolder.Controls.Add(p);
            }
            // Design Time
            else if (this.DesignMode) {
                // Design time only: the placeholder portlets are drawn through FakePortletsView
                // without touching the database.
                FakePortletsView view = new FakePortletsView();
                view.FakeControls = _aFakeControls;
                _aPlaceHolder.Controls.Add(view.CreatePortletsPanel());
            }
        }

        /// <summary>
        /// Builds a one-row menu table. The page links sit on the left, and a 100%-wide empty cell
        /// pushes the rest to the right: edit icon, edit text, then the new-page icon and text,
        /// separated by non-breaking spaces. Both new-page controls share AddBtn_Click.
        /// </summary>
        private void AddMenuControls() {
            Table t = new Table();
            t.Style.Add("margin-bottom", "8px");
            t.CellPadding = 0;
            t.CellSpacing = 0;
            this.Controls.Add(t);

            TableRow row = new TableRow();
            t.Controls.Add(row);
            TableCell cell;

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.HorizontalAlign = HorizontalAlign.Left;
            cell.Controls.Add(_aLinksPlaceHolder);

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Style.Add("width", "100%");

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(_aEditIconPlaceHolder);

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(new LiteralControl("&nbsp;"));

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(_aEditPlaceHolder);

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;"));

            cell = new TableCell();
            row.Controls.Add(cell);
            ImageButton newPageBtn = new ImageButton();
            newPageBtn.CssClass = "ice_icon";
            newPageBtn.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalPageControl), "RaltaDor.IceNet.Web.Portal.UI.Images.page_add.gif");
            newPageBtn.Click += new ImageClickEventHandler(AddBtn_Click);
            cell.Controls.Add(newPageBtn);

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(new LiteralControl("&nbsp;"));

            _aNewPageLink.Text = SR.Portlet_NewPage;
            _aNewPageLink.CssClass = "ice_link";
            _aNewPageLink.Style.Add("white-space", "nowrap");
            _aNewPageLink.Click += new EventHandler(AddBtn_Click);
            cell.Controls.Add(_aNewPageLink);
        }

        /// <summary>
        /// Create a New Page and open its configuration.
        /// </summary>		
        public void AddBtn_Click(Object sender, EventArgs e) {

            // Creates a page with PageInfoControl's default name and description for the current
            // user, then redirects to the back URL with pg set to the new ID and edit set to 1. It
            // relies on _aPortalDatabase and _strBackUrl from CreateChildControls, which has run
            // before a postback click is raised.
            string newPageId = _aPortalDatabase.CreatePage(PageInfoControl.DefaultName, PageInfoControl.DefaultDescription, this.IceNetUserName);

            string configPageUrl = UrlUtils.GetUrlWithParam(_strBackUrl, "pg", newPageId);
            configPageUrl = UrlUtils.GetUrlWithParam(configPageUrl, "edit", "1");

            this.Page.Response.Redirect(configPageUrl);
        }

    }
}
