/*
 * Renders the user's clipboard as a table: a checked checkbox, an icon and a link for each folder
 * or object. Page_Load loads the clipboard, and when the request carries clipbd_clear_cmd it first
 * clears and saves it. It then writes the markup piece by piece as literal controls into
 * htmlCurrentItems through Add.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class ClipboardControl : BaseUserControl
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl htmlCurrentItems;
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		protected void Page_Init(object sender, EventArgs e)
		{
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
		   CClipboard pClipboard = new CClipboard((Page)Context.Handler);
			pClipboard.Load();
			
			// The clear happens before the items are read, so a clear request renders an empty
			// table.
			if (Request["clipbd_clear_cmd"] != null)
			{
				pClipboard.Clear();
				pClipboard.Save();
			}
			
			
			Add("<table border='0' cellpadding='0' cellspacing='0' style='margin:0px;padding:0px;'>");

			ClipboardItem[] colItems = pClipboard.GetItems();
			
			foreach (ClipboardItem pItem in colItems)
			{
				// Folders link to folder_details.aspx with fid, and everything else to
				// object_details.aspx with oid. The id is URL-encoded, and the ampersand before
				// nav=cbd is written as &amp; because the string goes inside an HTML attribute.
				string url = pItem.ItemType == ClipboardItemType.Folder ? 
					"folder_details.aspx?fid=" + HttpUtility.UrlEncode(pItem.Id) + "&amp;nav=cbd" :
					"object_details.aspx?oid=" + HttpUtility.UrlEncode(pItem.Id) + "&amp;nav=cbd";
				
				string icon = pItem.ItemType == ClipboardItemType.Folder ? "images/folder.gif" : "images/object.gif";
				
				Add("<tr>");
				// The same field name from CClipboard.GetHtmlFieldName serves as both id and name,
				// so the posted form value is keyed by it.
				Add("  <td><input type='checkbox' id='" + CClipboard.GetHtmlFieldName(pItem, true) + "' name='" + CClipboard.GetHtmlFieldName(pItem, true) + "' checked='true'/></td>");
				Add("  <td><img src='" + icon + "' alt=''/> </td>");
				// Only the display name is HTML-encoded here; the link and icon are built from
				// fixed strings and a URL-encoded id.
				Add("  <td>&nbsp;<a href='" + url + "' >" + Html(pItem.DisplayName) + "</a></td>");
				Add("</tr>");
			}

			Add("</table>");
		}
		
		private void Add(string htmlCode) 
		{
			htmlCurrentItems.Controls.Add(new LiteralControl(htmlCode));
		}
	}
}
