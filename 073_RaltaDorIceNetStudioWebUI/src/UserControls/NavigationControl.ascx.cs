/*
 * Side navigation bar: a drop-down switches between the folder tree ("fol") and the clipboard
 * ("cbd"), shown with the folder tree and clipboard controls. The current view comes from the
 * "nav" request parameter and defaults to "fol". BaseUrl and Folder can only be set, and must be
 * set before Load, since Load and the change handler read them.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model; 
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	#region Class NavigationControl

	public class NavigationControl : BaseUserControl
	{
		protected string m_navType;
        protected string m_baseUrl;
		protected IFolder m_pFolder;

        protected System.Web.UI.WebControls.DropDownList htmlNavSelect;
		protected FolderTreeControl htmlFolderTree;
		protected ClipboardControl htmlClipbdCtrl;

		#region Web Form Designer generated code

		override protected void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}

        #endregion

		public string BaseUrl
		{
			set { m_baseUrl = value; }
		}

		public IFolder Folder
		{
			set { m_pFolder = value; }
		}

		public string NavType
		{
			get { return Request.Params["nav"] != null ? Request.Params["nav"] : "fol"; }
		}

		protected void Page_Init(object sender, System.EventArgs e)
		{
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Same rule as NavType: a missing "nav" parameter means "fol".
			m_navType = Request.Params["nav"] != null ? Request.Params["nav"] : "fol";

			htmlFolderTree.TheFolder = m_pFolder;

            // Items are added only on the first request; on postback the list relies on view state
            // to keep them.
            if (!IsPostBack)
            {
				htmlNavSelect.Items.Add(new ListItem(RaltaDor.IceNet.Sdk.IceNetTexts.Folders, "fol"));
                // An unknown nav value selects neither item, so the list shows its first item.
                if (m_navType == "fol")
                    htmlNavSelect.SelectedIndex = 0;
				htmlNavSelect.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.Clipboard, "cbd"));
                if (m_navType == "cbd")
                    htmlNavSelect.SelectedIndex = 1;
			}
		}

		public void NavBar_Change(object sender, EventArgs e)
		{
            // Appends with "&", so BaseUrl must already hold a query string, e.g.
            // "page.aspx?fid=7" becomes "page.aspx?fid=7&nav=cbd".
            Response.Redirect(m_baseUrl + "&nav=" + HttpUtility.UrlEncode(htmlNavSelect.SelectedItem.Value));
		}
    }

	#endregion
}
