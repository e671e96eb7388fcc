/*
 * Lets a user reorder their own portal pages: it lists the user's pages in a ListBox with up and
 * down image buttons and a Save button, and wires each button's onclick to the client functions
 * moveUp, moveDown and doSubmit, passing them the list's ClientID. On postback, the Load handler
 * reads the hidden pageids field as a comma-separated list of page IDs, keeps only those the user
 * owns and passes them to PortalDatabase.OrderPages. The Save click then raises
 * SubmitButtonClicked and redirects. UserId and SelectedPageId must be set before the child
 * controls are built, because CreateChildControls reads them.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using System.IO;
using RaltaDor.IceNet.Web.Resources;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls {
    public class PortalConfigPagesOrder : IceNetWebControl, INamingContainer {

        #region Members

        private PortalDatabase _aPortalDatabase;
        private ListBox _aPagesList;
        private ImageButton _upBtn;
        private ImageButton _downBtn;
        private Button _submitBtn;

        /// <summary>
        /// Optional extra button that gets the same doSubmit onclick as the Save button; it must be
        /// assigned before Load for the handler to be attached.
        /// </summary>
        public Button ExtraSubmitPagesOrderButton;

        private string _strUserId;
        private string _strBackUrl;
        private string _strSelectedPageId;

        /// <summary>
        /// Backing delegate for SubmitButtonClicked, combined and removed by hand in the event
        /// accessors and invoked only from btnSubmit_Click.
        /// </summary>
        private ButtonClickedEventHandler _aSubmitButtonClicked;

        /// <summary>
        /// Filled in Init_Load with the doSubmit call, so it is null until Load has run; it is
        /// public so other buttons can reuse the same script.
        /// </summary>
        public string OnClickJavaScript;

        #endregion

        #region Properties

        public string UserId {
            get { return _strUserId; }
            set { _strUserId = value; }
        }

        public string BackUrl {
            get { return _strBackUrl; }
            set { _strBackUrl = value; }
        }

        public string SelectedPageId {
            get { return _strSelectedPageId; }
            set { _strSelectedPageId = value; }
        }

        #endregion

        #region Events

        public event ButtonClickedEventHandler SubmitButtonClicked {
            add {
                _aSubmitButtonClicked = (ButtonClickedEventHandler)Delegate.Combine(_aSubmitButtonClicked, value);
            }
            remove {
                _aSubmitButtonClicked = (ButtonClickedEventHandler)Delegate.Remove(_aSubmitButtonClicked, value);
            }
        }

        #endregion

        #region Control Management

        public PortalConfigPagesOrder() {
            _aPortalDatabase = new PortalDatabase(Repository);
            this.Load += new EventHandler(Init_Load);
        }

        /// <summary>
        /// Runs on the control's Load, which the page lifecycle raises before postback click
        /// handlers, so the new order is saved before btnSubmit_Click redirects.
        /// </summary>
        private void Init_Load(object sender, EventArgs e) {
            // Forces CreateChildControls to run now, since the buttons and the list used below are
            // null until it has.
            this.EnsureChildControls();

            _downBtn.Attributes.Add("onclick", "javascript:return moveDown(" + _aPagesList.ClientID + ")");
            _upBtn.Attributes.Add("onclick", "javascript:return moveUp(" + _aPagesList.ClientID + ")");

            OnClickJavaScript = "javascript:doSubmit(pageids," + this.Page.Form.ClientID + "," + _aPagesList.ClientID + ")";
            _submitBtn.Attributes.Add("onclick", "javascript:doSubmit(pageids," + this.Page.Form.ClientID + "," + _aPagesList.ClientID + ")");

            if (ExtraSubmitPagesOrderButton != null) {
                ExtraSubmitPagesOrderButton.Attributes.Add("onclick", OnClickJavaScript);
            }

            // Post data
            if (this.Page.IsPostBack) {
                // Reads the hidden pageids input added in CreateChildControls; nothing is saved
                // when the value is missing or empty.
                string sPageIds = this.Page.Request["pageids"];
                if (!string.IsNullOrEmpty(sPageIds)) {
                    string[] aPageIds = new string[0];
                    aPageIds = sPageIds.Split(new char[] { ',' });
                    List<PageInfo> userPages = _aPortalDatabase.GetPagesByUser(_strUserId);
                    List<string> userPageIds = new List<string>();
                    // Keeps, in submitted order, only IDs found among the user's pages; duplicates
                    // are kept. For example, "p3,p1,x9" with user pages p1 and p3 gives
                    // ["p3","p1"] to OrderPages.
                    foreach (string pageId in aPageIds) {
                        if (userPages.Exists(delegate(PageInfo obj) { return obj.Id == pageId; })) {
                            userPageIds.Add(pageId);
                        }
                    }
                    _aPortalDatabase.OrderPages(userPageIds.ToArray());
                }
            }
        }

        protected override void CreateChildControls() {
            // Defaults to the current user's name when UserId was not set before the controls were
            // built.
            if (_strUserId == null) {
                _strUserId = this.IceNetUserName;
            }

            string helpLinkScript = "RaltaDor.IceNet.Web.Portal.UI.Controls.PortalConfigPagesOrder_script.txt";
            // With a ScriptManager on the page, the embedded script is registered as a
            // ScriptReference. Otherwise the resource is read from the assembly and emitted as a
            // client script block, keyed by the resource name with dots replaced by underscores.
            if (ScriptManager.GetCurrent(this.Page) != null) {
                RegisterScript(new ScriptReference(helpLinkScript, typeof(PortalConfigPagesOrder).Assembly.FullName));
            } else {
                using (StreamReader reader = new StreamReader(typeof(PortalConfigPagesOrder).Assembly.GetManifestResourceStream(helpLinkScript))) {
                    this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), helpLinkScript.Replace(".", "_") + "_client_script", reader.ReadToEnd(), true);
                }
            }

            // Hidden field with the fixed id and name pageids; Init_Load reads it from the
            // request, and doSubmit receives it by that id.
            this.Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"pageids\" name=\"pageids\" value=\"\">"));

            _aPagesList = new ListBox();
            _aPagesList.CssClass = "ice_input";
            // One item per user page, with the page name as text and the page ID as value; the
            // item whose ID equals SelectedPageId starts selected.
            foreach (PageInfo page in _aPortalDatabase.GetPagesByUser(_strUserId)) {
                ListItem item = new ListItem(page.Name, page.Id);
                if (!string.IsNullOrEmpty(_strSelectedPageId) && _strSelectedPageId.Equals(page.Id)) {
                    item.Selected = true;
                }
                _aPagesList.Items.Add(item);
            }

            Table t = new Table();
            TableRow row;
            TableCell cell;

            row = new TableRow();
            t.Controls.Add(row);

            cell = new TableCell();
            row.Controls.Add(cell);
            cell.Controls.Add(_aPagesList);

            cell = new TableCell();
            cell.VerticalAlign = VerticalAlign.Middle;
            cell.Width = Unit.Percentage(30);
            row.Controls.Add(cell);

            _upBtn = new ImageButton();
            _upBtn.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigPagesOrder), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_up.png");
            cell.Controls.Add(_upBtn);

            cell.Controls.Add(new LiteralControl("<br/>"));

            _downBtn = new ImageButton();
            _downBtn.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigPagesOrder), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_down.png");
            cell.Controls.Add(_downBtn);

            this.Controls.Add(t);

            _submitBtn = new Button();
            _submitBtn.Text = WebTexts.Save;
            _submitBtn.CssClass = "ice_input";
            _submitBtn.Click += new EventHandler(btnSubmit_Click);
            this.Controls.Add(_submitBtn);
        }

        /// <summary>
        /// Raises SubmitButtonClicked with empty ItemEventArgs, then redirects to BackUrl or, when
        /// BackUrl is null, to the current raw URL, so the page reloads with the saved order.
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e) {

            if (_aSubmitButtonClicked != null) {
                _aSubmitButtonClicked(this, new ItemEventArgs());
            }

            if (_strBackUrl != null) {
                this.Page.Response.Redirect(_strBackUrl);
            } else {
                this.Page.Response.Redirect(this.Page.Request.RawUrl);
            }
        }

        #endregion
    }

}
