/*
 * Renders the current user's portal pages as one horizontal row of links. Each page gets an icon
 * link and a name link, both pointing to the current request URL with pg set to the page's ID. The
 * page whose ID equals SelectedPageId is shown in bold; PortalPageControl sets it to the page
 * being displayed.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls {
    public class PortalPageLinksControl : IceNetWebControl, INamingContainer {

        #region Members

        private PortalDatabase _aPortalDatabase;
        private string _strSelectedPageId;
        #endregion

        public string SelectedPageId {
            get { return _strSelectedPageId; }
            set { _strSelectedPageId = value; }
        }

        public PortalPageLinksControl() {
        }

        protected override void CreateChildControls() {
            // The database is created when the children are built, using the control's Repository,
            // and LoadPages reads the user's pages from it.
            _aPortalDatabase = new PortalDatabase(Repository);
            LoadPages();
        }

        private void LoadPages() {
            List<PageInfo> pages = _aPortalDatabase.GetPagesByUser(IceNetUserName);

            // Existing children are cleared so that a repeated build does not duplicate the links.
            this.Controls.Clear();

            // When no page list is returned, nothing is rendered.
            if (pages != null) {

                Table layout = new Table();
                this.Controls.Add(layout);

                layout.CellSpacing = 0;
                layout.CellPadding = 0;

                TableRow row = new TableRow();
                layout.Controls.Add(row);

                string pageImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalPageLinksControl), "RaltaDor.IceNet.Web.Portal.UI.Images.page.gif");

                // Four cells per page: the icon link, a space, the name link and a wider gap. Both
                // links share the same URL.
                foreach (PageInfo page in pages) {
                    string linkUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "pg", page.Id);
                    TableCell iconCell = new TableCell();
                    row.Controls.Add(iconCell);

                    HyperLink pageLink = new HyperLink();
                    iconCell.Controls.Add(pageLink);
                    pageLink.Controls.Add(new LiteralControl("<img src=\"" + pageImageUrl + "\" class=\"ice_icon\" />"));
                    pageLink.NavigateUrl = linkUrl;
                    pageLink.CssClass = "ice_link";

                    iconCell = new TableCell();
                    iconCell.Controls.Add(new LiteralControl("&nbsp;"));
                    row.Controls.Add(iconCell);

                    iconCell = new TableCell();
                    pageLink = new HyperLink();
                    pageLink.Text = Html(page.Name);
                    pageLink.NavigateUrl = linkUrl;
                    pageLink.CssClass = "ice_link";
                    pageLink.Style.Add("white-space", "nowrap");

                    // Ordinal, case-sensitive ID match; a null SelectedPageId bolds no page.
                    if (_strSelectedPageId != null && _strSelectedPageId.Equals(page.Id)) {
                        pageLink.Style.Add("font-weight", "bold");
                    }

                    iconCell.Controls.Add(pageLink);
                    row.Controls.Add(iconCell);

                    iconCell = new TableCell();
                    iconCell.Controls.Add(new LiteralControl("&nbsp;&nbsp;&nbsp;"));
                    row.Controls.Add(iconCell);

                }
            }
        }
    }
}
