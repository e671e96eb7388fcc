using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    /// <summary>
    /// Sortable List namespace - control using jQuery UI that lets you sort arbitrary data
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("3B5ECA81-C1B3-48dd-9127-17B4A9DA520B")]
	
    public class SortableListControl : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        /// <summary>
        /// Builds a new list from the child controls on every access. It is never null, and adding
        /// to it does not add a child control.
        /// </summary>
        public List<SortableItem> Items
        {
            get { return Controls.OfType<SortableItem>().ToList(); }
        }

        private string _itemsNotFoundMessage;

        public string ItemsNotFoundMessage
        {
            get { return _itemsNotFoundMessage; }
            set { _itemsNotFoundMessage = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // When the setting is on, the page must derive from IceNetWebPage. Otherwise the cast
            // throws InvalidCastException.
            if (WebConfig.Settings.UserInterface.Controls.RegisterJQuery)
            {
                ((IceNetWebPage)Page).RegisterJQueryScript();
                ((IceNetWebPage)Page).RegisterJQueryUiScript();
            }
            // The embedded script is registered on every render, whatever the jQuery setting.
            ScriptManager.RegisterClientScriptResource(this, this.GetType(), "RaltaDor.IceNet.Web.Ajax.UI.Controls.SortableListControl.js");
            base.OnPreRender(e);
        }

        /// <summary>
        /// create control UI
        /// </summary>
        protected override void CreateChildControls()
        {
            // Set here, so the class is applied once child controls are created.
            this.CssClass = "reorder_folders";
        }

        /// <summary>
        /// creates the container tag for our output
        /// </summary>
        /// <remarks>Do not define a select element here because there is a known IE bug with positioning selects via css in IE6.
        /// And dragging list tems into a select field might not be such a good idea anyway :-)</remarks>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // Rendering as <ul> makes each item's <li> a direct child. The check-all scripts
                // select "ul#ClientID > li".
                return HtmlTextWriterTag.Ul;
            }
        }

        protected override void RenderContents(HtmlTextWriter output)
        {

            string sNotFoundContents;
            // With no items, a single table with the message is written. "No Items Found" is used
            // when no message is set.
            if (Items == null || Items.Count < 1)
            {
                sNotFoundContents = "<table cellspacing=\"0\" cellpadding=\"0\" ><tr  class=\"ice_datatable\"><td  class=\"ice_datatable2\" width=\"25%\">   \n"
                                     + (String.IsNullOrEmpty(ItemsNotFoundMessage) ? "No Items Found" : ItemsNotFoundMessage)
                                     + "</td></tr></table>";
                output.Write(sNotFoundContents);
                return;
            }
            //repeat for all items
            foreach (SortableItem item in Items)
            {
                item.RenderControl(output);
            }
        }

        // full list of sorting methods

        /// <summary>
        /// Create a up-sort action for the list box
        /// </summary>
        /// <param name="tooltip"></param>
        /// <returns></returns>
        public ActionBoxImageItem CreateSortUpAction(string tooltip)
        {
            // The sort handler calls sortReorderList, with true for up and false for down.
            ActionBoxImageItem up = new ActionBoxImageItem("", null);
            up.ID = "btnUp";
            up.ImageClass = "sort_up";
            up.ToolTipText = tooltip;
            up.JavaScriptEvents.Add(JavaScriptEvent.onClick, "return sortReorderList(true)");
            return up;
        }
        /// <summary>
        /// Create a down-sort action for the list box
        /// </summary>
        /// <param name="tooltip"></param>
        /// <returns></returns>
        public ActionBoxImageItem CreateSortDownAction(string tooltip)
        {
            ActionBoxImageItem down = new ActionBoxImageItem("", null);
            down.ID = "btnDown";
            down.ImageClass = "sort_down";
            down.ToolTipText = tooltip;
            down.JavaScriptEvents.Add(JavaScriptEvent.onClick, "return sortReorderList(false)");

            return down;
        }
        /// <summary>
        /// Create a select all action for the list box
        /// </summary>
        /// <param name="tooltip"></param>
        /// <returns></returns>
        public ActionBoxImageItem CreateCheckAllAction(string tooltip)
        {
            ActionBoxImageItem checkAll = new ActionBoxImageItem("", null);
            checkAll.ID = "btnAllOn";
            checkAll.ImageClass = "select_allon";
            checkAll.ToolTipText = tooltip;

            //set all checkboxes checked
            checkAll.JavaScriptEvents.Add(JavaScriptEvent.onClick, "jQuery('ul#" + this.ClientID
                                                                    + " > li').each(" +
                                                                    "  function(i) {"
              + "    jQuery(this).find('input')[0].checked = true;"
              + "});   ");
            return checkAll;
        }
        /// <summary>
        /// Create a deselect all action for the list box
        /// </summary>
        /// <param name="tooltip"></param>
        /// <returns></returns>
        public ActionBoxImageItem CreateUncheckAllAction(string tooltip)
        {
            ActionBoxImageItem checkAll = new ActionBoxImageItem("", null);
            checkAll.ID = "btnAllOff";
            checkAll.ImageClass = "select_alloff";
            checkAll.ToolTipText = tooltip;

            //set all checkboxes unchecked
            checkAll.JavaScriptEvents.Add(JavaScriptEvent.onClick, "jQuery('ul#" + this.ClientID
                                                                    + " > li').each(" +
                                                                    "  function(i) {"
              + "    jQuery(this).find('input')[0].checked = false;"
              + "});   ");
            return checkAll;
        }
    }
}
