/*
 * Fills a page container with a table of the lifecycle objects in one configuration folder and an
 * action box for creating a new lifecycle. The constructor hooks the page's Init event, so the
 * table is rebuilt on every request, including postbacks. Each link reuses the current URL with
 * mode=l, adding either lid for a chosen lifecycle or action=c for creation.
 */
using System;
using System.Web;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.AuditTrail;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web;
using System.Web.UI;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI {
    /// <summary>
    /// Lists the lifecycles of a configuration folder and offers to create new ones.
    /// </summary>
    /// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class LifecycleConfigPageController {

        #region Attributes

        private IceNetWebPage _page;
        private Control _guiContainer;
        private string _configFolder;
        #endregion

        #region Properties

        private Core.Database.IDatabaseRepository Repository { 
            get { return _page.Repository; }
        }

        #endregion

        #region Methods
        private string Url(string url) {
            return IceNetWebPage.Url(url);
        }
        private string Html(string str) {
            return HttpUtility.HtmlEncode(str);
        }
        #endregion

        #region events
        /// <summary>
        /// configFolderKey is only stored here; it is resolved through the repository when Init
        /// fires.
        /// </summary>
        public LifecycleConfigPageController(IceNetWebPage pPage, Control pGuiContainer, string configFolderKey) {
            this._page = pPage;
            this._guiContainer = pGuiContainer;
            this._configFolder = configFolderKey;

            this._page.Init += new EventHandler(CntrlDocConfig_Init);

        }

        private void CntrlDocConfig_Init(object sender, EventArgs e) {
            ShowLifecyclecList();
            
        }

        #endregion
        #region methods


        private void ShowLifecyclecList() {
            IObject[] lifecyclecs = this.Repository.GetFolderByKey(_configFolder).GetObjects(Repository.GetObjTypeByName("IceNet.Lifecycle.Lifecycle"), true, 0);
            // Lifecycles are sorted by name with string.CompareTo, which is culture-sensitive.
            System.Array.Sort(lifecyclecs, delegate(IObject lsc1, IObject lsc2) { return lsc1.Name.CompareTo(lsc2.Name); });

            Table table = new Table();
            this._guiContainer.Controls.Add(table);

            TableBuilder tableBuilder = new TableBuilder(table, _page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            tableBuilder.NewHeaderCell(SR.Lifecycle_Lifecycle);
            tableBuilder.NewHeaderCell(IceNetTexts.Description);

            // Shared base URL: row links add lid to it and the create action adds action=c.
            string editUrl = UrlUtils.GetUrlWithParam(_page.Request.RawUrl, "mode", "l");

            foreach (IObject lsc in lifecyclecs) {
                tableBuilder.NewRow();
                // The name cell links to the edit URL carrying this lifecycle's id; the
                // description cell is plain text.
                tableBuilder.NewCell(lsc.Name, UrlUtils.GetUrlWithParam(editUrl, "lid", lsc.Id));
                tableBuilder.NewCell(lsc.Description);
            }

            //lifecycle actions
            ActionBox actions = new ActionBox();
            this._guiContainer.Controls.Add(actions);
            actions.Title = WebTexts.Actions;
            
            // The create entry uses the same mode=l URL, marked with action=c.
            actions.Items.Add(new ActionBoxItem(SR.Lifecycle_CreateLifecycle + "...", UrlUtils.GetUrlWithParam(editUrl, "action", "c")));
            
      
        }

        #endregion


    }
}
