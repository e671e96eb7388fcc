/*
 * Shows one checkbox per portlet for a given page and writes the ticked choices back as
 * page-to-portlet assignments. PortletsPageInfo must be set before the child controls are built,
 * since both the table and SaveContent read its Id. Checkbox IDs are portlet Ids, which is how
 * SaveContent maps each checkbox back to a portlet after postback. Clicking Save either raises
 * SubmitButtonClicked for an outside handler or, when none is attached, calls SaveContent
 * directly, which redirects to BackUrl when one is set.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;


using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;


namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PortalConfigContentControl : IceNetWebControl, INamingContainer
    {
        /// <summary>
        /// Benutzerdefinierter Event-Handler für Klick auf Save-Button (übergeordnetist für Administrationsbereich gedacht)
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;

        /// <summary>
        /// Liste der Portlets auf einer Seite
        /// </summary>
        private List<CheckBox> checkboxes;

        /// <summary>
        /// Datenbankanbindung Portal
        /// </summary>
        private PortalDatabase _db = null;

        /// <summary>
        /// Save-Button für Verteilwebpart
        /// </summary>
        private Button SubmitBtn;


        /// <summary>Infos zur Seite im Branding (übergeordnetist für Administrationsbereich gedacht)</summary>
        public PageInfo PortletsPageInfo { get { return portlsPgInfo; } set { portlsPgInfo = value; } }

        /// <summary>Infos zur Seite im Branding</summary>
        private PageInfo portlsPgInfo;

        /// <summary>
        /// Url für die Zurück-Navigation (übergeordnetist für Administrationsbereich gedacht)
        /// </summary>
        public string BackUrl { get { return _backUrl; } set { _backUrl = value; } }

        /// <summary>
        /// Url für die Zurück-Navigation
        /// </summary>
        private string _backUrl;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PortalConfigContentControl()
        {
            // The checkbox list and button are created once per instance, so SubmitBtn exists
            // before the Load handler builds the rest.
            _db = new PortalDatabase(base.Repository);
            checkboxes = new List<CheckBox>();
            SubmitBtn = new Button();
            this.Load += new EventHandler(PortalConfigContent_Load);
        }

        private void PortalConfigContent_Load(object sender, EventArgs e)
        {
            // Building the table on Load puts the checkboxes and Save button in place before the
            // Click event is raised.
            EnsureChildControls();
        }

        /// <summary>
        /// Aufbau des Controls
        /// </summary>
        protected override void CreateChildControls()
        {
            // The button is added after the table, so it renders below the list.
            CreateControlTable();
            SubmitBtn.Text = WebTexts.Save;
            SubmitBtn.CssClass = "ice_input";
            SubmitBtn.Click += new System.EventHandler(this.SubmitButtonClick);
            this.Controls.Add(SubmitBtn);
        }

        private void CreateControlTable()
        {
            Table tab1 = new Table();
            tab1.CssClass = "ice_listtable";

            List<PortletInfo> allPortlInfos = _db.GetAllPortlets();
            // Ids of portlets already on the page go into a dictionary used as a set, so each
            // membership test is a lookup rather than a list scan.
            List<PortletInfo> pagePortlInfos = _db.GetPortletsByPage(portlsPgInfo.Id);
            Dictionary<string, bool> pagePortlIds = new Dictionary<string, bool>();
            foreach (PortletInfo pi in pagePortlInfos)
            {
                pagePortlIds[pi.Id] = true;
            }

            // The icon URL is resolved from an embedded resource once and reused for every row.
            string imgurl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigContentControl), "RaltaDor.IceNet.Web.Portal.UI.Images.portlet.gif");
            foreach (PortletInfo portlInfo in allPortlInfos)
            {
                ConfigUiPortlet cuiPort;
                // Stored portlets with no configuration entry of the same name get no row and no
                // checkbox, so SaveContent leaves their page assignment alone.
                if (!RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.TryGetValue(portlInfo.Name, out cuiPort))
                {
                    continue;
                }

                bool bIsCurrentPagePortl = pagePortlIds.ContainsKey(portlInfo.Id);
                TableRow row1 = new TableRow();
                row1.CssClass = "ice_listtable";

                CheckBox cb1 = new CheckBox();
                cb1.CssClass = "ice_input";
                // The database Id is used rather than the name, because SaveContent and
                // GetPortletsByPage work with Ids.
                cb1.ID = portlInfo.Id;
                if (bIsCurrentPagePortl)
                {
                    cb1.Checked = true;
                }
                checkboxes.Add(cb1);

                TableCell tc1 = new TableCell();
                tc1.CssClass = "ice_listtable";
                tc1.Controls.Add(cb1);
                row1.Cells.Add(tc1);

                tc1 = new TableCell();
                tc1.CssClass = "ice_listtable_icon";
                tc1.Controls.Add(new IceNetImage(imgurl));
                row1.Cells.Add(tc1);

                tc1 = new TableCell();
                tc1.CssClass = "ice_listtable";
                tc1.Style["white-space"] = "nowrap";
                // DisplayName is HTML-encoded before it is written as literal markup.
                tc1.Controls.Add(new LiteralControl(System.Web.HttpUtility.HtmlEncode(portlInfo.DisplayName)));
                row1.Cells.Add(tc1);

                tab1.Rows.Add(row1);
            }
            this.Controls.Add(tab1);
        }

        /// <summary>
        /// Speicherung vorgenommener Änderungen an der Seite
        /// </summary>
        public void SaveContent()
        {
            // The page's current portlets are read again, so the comparison is made against stored
            // state and not the state at render time.
            List<PortletInfo> allPortlInfos = _db.GetAllPortlets();
            List<PortletInfo> pagePortlInfos = _db.GetPortletsByPage(portlsPgInfo.Id);
            Dictionary<string, bool> pagePortlIds = new Dictionary<string, bool>();
            foreach (PortletInfo pi in pagePortlInfos)
            {
                pagePortlIds[pi.Id] = true;
            }

            Dictionary<string, bool> checkBoxStates = new Dictionary<string, bool>();
            foreach (CheckBox cb in checkboxes)
            {
                checkBoxStates.Add(cb.ID, cb.Checked);
            }

            // Only differences are written. Example: the page holds A and B, and the user leaves A
            // checked, unchecks B and checks C; the result is RemovePortletFromPage for B,
            // AddPortletToPage for C, and nothing for A.
            foreach (PortletInfo pi in allPortlInfos)
            {
                bool isPortletChecked;
                // Portlets without a checkbox, such as those missing from the configuration, are
                // skipped.
                if (!checkBoxStates.TryGetValue(pi.Id, out isPortletChecked))
                {
                    continue;
                }

                if (!pagePortlIds.ContainsKey(pi.Id) && isPortletChecked)
                {
                    _db.AddPortletToPage(portlsPgInfo.Id, pi.Id);
                }
                if (pagePortlIds.ContainsKey(pi.Id) && !isPortletChecked)
                {
                    _db.RemovePortletFromPage(portlsPgInfo.Id, pi.Id);
                }
            }

            // Without a BackUrl the save completes and the current page renders again.
            if (_backUrl != null)
            {
                Page.Response.Redirect(_backUrl);
            }
        }

        /// <summary>
        /// Eventhandler für Klick auf Save-Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubmitButtonClick(object sender, System.EventArgs e)
        {
            // A subscriber takes over saving completely and must call SaveContent itself if the
            // changes are to be stored.
            if (SubmitButtonClicked != null)
            {
                SubmitButtonClicked(this, new ItemEventArgs());
            }
            else
            {
                SaveContent();
            }
        }

    }
}
