/*
 * Renders one portlet of a portal page inside a framed table. The title bar holds the caption, an
 * optional edit link and a remove button, and the body holds the portlet control itself.
 * CreateChildControls finds the portlet's configuration by name in the repository's portal
 * settings, then builds the body first, because the header needs the loaded control to decide
 * whether to show the edit link. The portlet control is created from its configuration, either as
 * a user control or by reflection, and receives the page, portlet and data set on this frame. A
 * portlet that fails to load is logged and replaced by an error box.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Reflection;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls {
    public class PortalPageFrameControl : IceNetWebControl, INamingContainer {

        #region Members

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.wb");

        /// <summary>
        /// Configuration entry whose Name matches PortletInfo.Name; null when none matches.
        /// </summary>
        private ConfigUiPortlet _aConfigUiPortlet;
        private PortletInfo _aPortletInfo;

        public string EditPortletUrl;

        private PlaceHolder _aPlaceHolder;

        private PortalDatabase _aPortalDatabase;

        /// <summary>
        /// Handed unchanged to a portlet control that implements IPortletControl.
        /// </summary>
        private List<PortletDataInfo> _aPortletData;

        private PageInfo _aPage;

        /// <summary>
        /// Raw URL of the current request, captured when the controls are built; it is the edit
        /// link's backurl and the redirect target after a removal.
        /// </summary>
        private string _strPageUri;

        #endregion

        #region Propertis

        /// <summary>
        /// Sets or Gets the Portlet Info
        /// </summary>
        public PortletInfo PortletInfo {
            get { return _aPortletInfo; }
            set { _aPortletInfo = value; }
        }

        /// <summary>
        /// Sets or Gets the Page
        /// </summary>
        public PageInfo PortletsPageInfo {
            get { return _aPage; }
            set { _aPage = value; }
        }

        /// <summary>
        /// Sets or Gets the Portlet Data
        /// </summary>
        public List<PortletDataInfo> PortletData {
            get { return _aPortletData; }
            set { _aPortletData = value; }
        }

        #endregion

        public PortalPageFrameControl() {
           _aPortalDatabase = new PortalDatabase(Repository);
        }

        protected override void CreateChildControls() {

            // Without a portlet ID, a plain message is rendered in place of the frame.
            if (_aPortletInfo.Id == null) {
                this.Controls.Add(new LiteralControl("PortletInfo property not set"));
                return;
            }

           // Array.Find returns null when no configured portlet has this name. LoadPortletControl
           // then throws inside the try in CreatePortalPageFramePortlet, and the error box is
           // shown.
           _aConfigUiPortlet = Array.Find<ConfigUiPortlet>(RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.Portlets, delegate(ConfigUiPortlet obj) { return obj.Name == this._aPortletInfo.Name; });

            _strPageUri = this.Page.Request.RawUrl;

            LoadPortletConfigurationTable(); 
        }

        #region Default Behaviour

        private void LoadPortletConfigurationTable() {
            Table portletsTable = new Table();
            portletsTable.Width = Unit.Percentage(100);
            portletsTable.CssClass = "ice_portlet";
            portletsTable.CellSpacing = 0;

            TableRow row = new TableRow();
            portletsTable.Controls.Add(row);
            TableCell cell;

            // Header Row
            cell = new TableCell();
            cell.CssClass = "ice_portlet_titlebar";
            Control temp;
            // The portlet is loaded before the header is built. The loaded control, or null when
            // the load failed, is passed to CreateHeader for the edit-link decision.
            _aPlaceHolder = CreatePortalPageFramePortlet(out temp);
            cell.Controls.Add(CreateHeader(temp));
            row.Controls.Add(cell);

            // Body Row
            row = new TableRow();
            portletsTable.Controls.Add(row);
            cell = new TableCell();
            cell.CssClass = "ice_portlet_container"; 
            cell.Controls.Add(_aPlaceHolder);
            row.Controls.Add(cell);

            this.Controls.Add(portletsTable);
        }

        private Table CreateHeader(Control ctrl) {
            Table table = new Table();
            table.Width = Unit.Percentage(100);

            TableRow row = new TableRow();
            table.Controls.Add(row);
            TableCell cell = new TableCell();
            row.Controls.Add(cell);
            cell.CssClass = "ice_portlet_caption";

            Label title = new Label();
            // Caption text comes from TextUtils.GetResourceText with the "Web" set, the portlet
            // name and its DisplayName.
            title.Text = TextUtils.GetResourceText("Web", this._aPortletInfo.Name, this._aPortletInfo.DisplayName);
            cell.Controls.Add(title);

            // Add Edit link only if portlet has config property or if aktual custom portlet 
            // has property ForceDisableHeaderEditLink on false

            // This is custom portlet management
            // Use property ForceDisableHeaderEditLink for portlet implemented IPortletEditControl 
            // if you want add link to edit portlet Property in custom way. 
            if ((_aConfigUiPortlet != null && _aConfigUiPortlet.HasEditControl) || (ctrl != null && ctrl.GetType().GetInterface("IPortletEditControl") != null && !((IPortletEditControl)ctrl).ForceDisableHeaderEditLink )) {
                cell = new TableCell();
                cell.CssClass = "ice_portlet_menu";
                HyperLink editIconLink = new HyperLink();
                editIconLink.CssClass = "ice_icon";
                editIconLink.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalPageFrameControl), "RaltaDor.IceNet.Web.Portal.UI.Images.portlet_settings.png");
                editIconLink.Style.Add("border", "0px");

                // The edit URL carries the page ID (pg), portlet ID (ptlid), portlet name
                // (ptlname) and this page's URL (backurl).
                string url = UrlUtils.GetUrlWithParam(this.EditPortletUrl, "pg", _aPage.Id);
                url = UrlUtils.GetUrlWithParam(url, "ptlid", _aPortletInfo.Id);
                url = UrlUtils.GetUrlWithParam(url, "ptlname", _aPortletInfo.Name);
                url = UrlUtils.GetUrlWithParam(url, "backurl", _strPageUri);
                editIconLink.NavigateUrl = url;

                cell.Controls.Add(editIconLink);
                row.Controls.Add(cell);

                cell = new TableCell();
                cell.CssClass = "ice_portlet_menu";
                cell.Controls.Add(new LiteralControl("|"));
                row.Controls.Add(cell);
            }

            cell = new TableCell();
            ImageButton removeIconLink = new ImageButton();
            removeIconLink.CssClass = "ice_portlet_menu";
            // Fixed ID; because the frame is a naming container, several frames on one page still
            // get distinct client IDs, and each postback reaches its own frame's RemoveClick.
            removeIconLink.ID = "A1";
            removeIconLink.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalPageFrameControl), "RaltaDor.IceNet.Web.Portal.UI.Images.small_x.png");
            removeIconLink.Style.Add("border", "0px");
            removeIconLink.Click += new ImageClickEventHandler(this.RemoveClick);
            cell.Controls.Add(removeIconLink);

            row.Controls.Add(cell);

            return table;
        }

        /// <summary>
        /// Removes this portlet from the page in the database, then redirects to the captured URL
        /// so the page is rebuilt without it.
        /// </summary>
        private void RemoveClick(Object sender, EventArgs e) {
           _aPortalDatabase.RemovePortletFromPage(_aPage.Id, _aPortletInfo.Id);
            this.Page.Response.Redirect(_strPageUri);
        }

        /// <summary>
        /// Create Portlet control from its configuration
        /// </summary>
        /// <param name="thePage">Page loading the control</param>
        /// <param name="configPortlet">Configured portlet</param>
        /// <returns>Control</returns>
        internal static Control LoadPortletControl(Page thePage, ConfigUiPortlet configPortlet) {
            Control aPortletControl = null;

            // Default implementation
            if (configPortlet.ControlType == ConfigUiControlType.UserControl) {
                aPortletControl = (UserControl)thePage.LoadControl(configPortlet.ControlSource);
            }
            // Custom implementation
            else {
                Assembly aPortletAssembly = null;
                if (!string.IsNullOrEmpty(configPortlet.AssemblyName)) {
                    aPortletAssembly = ReflectionUtils.LoadAssembly(configPortlet.AssemblyName);
                } else {
                    throw new System.Exception("Assembly not found:" + configPortlet.AssemblyName);
                }
                aPortletControl = (Control)System.Activator.CreateInstance(aPortletAssembly.GetType(configPortlet.ClassName));
            }

            return aPortletControl;
        }

        /// <summary>
        /// Returns a placeholder that wraps the portlet in a div, and passes the created control
        /// out through ctrl so the header can inspect it. Any exception while loading or
        /// initialising the portlet is caught here.
        /// </summary>
        private PlaceHolder CreatePortalPageFramePortlet(out Control ctrl) {
            PlaceHolder p = new PlaceHolder();
            ctrl = null;
            // Create Porlet
            try {
                ctrl = LoadPortletControl(this.Page, this._aConfigUiPortlet);

                // Handle Porlets Data
                if (ctrl.GetType().GetInterface("IPortletControl") != null ) {
                    IPortletControl aiPortlet = (IPortletControl)ctrl;

                    aiPortlet.PortletData = this.PortletData;
                    aiPortlet.PortletId = this._aPortletInfo.Id;
                    aiPortlet.Portlet = this._aPortletInfo;
                    aiPortlet.PortletsPageId = this._aPage.Id;
                    aiPortlet.PortletsPageId = this._aPage.Id;
                }

                p.Controls.Add(new LiteralControl("<div>"));
                p.Controls.Add(ctrl);
                p.Controls.Add(new LiteralControl("</div>"));
            } catch (Exception ex) {
                p.Controls.Add(new LiteralControl("<div style='border:red solid 1px;padding:5px;'>"));
                p.Controls.Add(new LiteralControl("<b>Error in portlet [" + this._aPortletInfo.Id + "]:</b><br/><br/>"));
                s_pLog.Error("Error in portlet [" + this._aPortletInfo.Id + "]", ex);
                p.Controls.Add(new LiteralControl("The portlet could not be loaded."));
                p.Controls.Add(new LiteralControl("</div>"));
            }

            return p;
        }

        #endregion
    }
}
