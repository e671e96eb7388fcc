using System;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls {
	/// <summary>
	/// A custom web control that displays a ListBox with items that on selection redirect
	/// the client to a specified URL.
	/// </summary>
	public class RedirectListBox : System.Web.UI.Control, System.Web.UI.INamingContainer {

        private RedirectListBoxItemCollection items ;

        // the DropDown list box control that is used for rendering 
        private DropDownList renderedControl ;

        /// <summary>
        /// Gets the collection of redirect list box items.
        /// </summary>
        public RedirectListBoxItemCollection Items
        {
            get { return this.items; }
        }


        /// <summary>
        /// Creates a new RedirectListBox control.
        /// </summary>
		public RedirectListBox() {
            this.items = new RedirectListBoxItemCollection ();
		}


        /// <summary>
        /// Raises the Init event and causes child controls to be created if needed.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnInit(EventArgs e){
            // This handler is attached while Init is being raised, and base.OnInit then raises
            // Init, so pageInit runs during this same phase.
            this.Init += new EventHandler(this.pageInit);
            base.OnInit(e);        
        }


        /// <summary>
        /// Fills the list box control with items before rending.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void pageInit(object sender, EventArgs e) {
            
            // The drop-down must exist before it is filled. On postbacks it is refilled from view
            // state, not from Items.
            EnsureChildControls();
            if (!this.Page.IsPostBack) {

                foreach (RedirectListBoxItem item in this.Items) {
                    // Text is HTML-encoded and the id is URL-encoded. Lookups on selection
                    // therefore compare against the encoded id, which only matches ids that
                    // encoding leaves unchanged.
                    this.renderedControl.Items.Add(new ListItem(
                        StringUtils.Html(item.Text)
                        , StringUtils.Url(item.Id)));
                }
            }
        }


        /// <summary>
        /// Creates a new dropdown list control and adds it.
        /// </summary>
        protected override void CreateChildControls() {

            // Clearing first keeps repeated calls from adding a second drop-down.
            this.Controls.Clear();

            this.renderedControl = new DropDownList();
            this.renderedControl.CssClass = "ice_input";
            // Auto postback is what sends the selection to the server, where SelectedIndexChanged
            // fires.
            this.renderedControl.AutoPostBack = true;
            this.renderedControl.ID = "redirectlistbox";
            // View state must stay enabled, because items are added only on the first request.
            this.renderedControl.EnableViewState = true;
            this.renderedControl.SelectedIndexChanged += new EventHandler(this.redirectlistboxSelectedIndexChanged);
            this.Controls.Add(this.renderedControl); 
        }


        /// <summary>
        /// Handles a change of the value of the dropdown list control and 
        /// redirects the client to an appropriate URL.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void redirectlistboxSelectedIndexChanged(object sender, EventArgs e) {

            string value = this.renderedControl.SelectedValue;
            foreach (RedirectListBoxItem item in this.Items) {
                if (item.Id == value) {
                    // Items with a null or empty URL do nothing. Response.Redirect ends the
                    // response, so at most one redirect happens.
                    if (item.NavigateUrl != null && item.NavigateUrl.Length > 0 ) {
                        System.Web.HttpContext.Current.Response.Redirect(UrlUtils.ResolveClientUrl(item.NavigateUrl)) ;
                    }
                }
            }
        }


        /// <summary>
        /// Hook for receiving notification of change in the control's value.
        /// </summary>
        /// <param name="eventArgument">The event argument of the post back event handler for the plug-in.</param>
        public void RaisePostBackEvent(String eventArgument){
        }


	}
}
