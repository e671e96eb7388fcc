/*
 * Holds the object and folder a breadcrumb trail is drawn for, and builds the folder links.
 * GetFolderUrl starts from the standard folder detail URL from UrlManager. It then lets any
 * ProvideUrl subscriber replace that URL, so a hosting page can point breadcrumb links elsewhere.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.Web.UI.Components;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class BreadCrumbControl : BaseUserControl
	{
		#region Member Variables
		protected IObject m_pObject = null;
		protected IFolder m_pFolder = null;
		#endregion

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
		}

		#region Public Properties

		public IObject TheObject
		{
			get { return m_pObject; }
			set { m_pObject = value;}
		}

		public IFolder TheFolder
		{
			get { return m_pFolder; }
			set { m_pFolder = value; }
		}

		#endregion

		#region ProvideUrl event
		public event UrlProviderEventHandler ProvideUrl;

		protected string GetFolderUrl(string folderId)
		{
			string url = UrlManager.GetFolderDetailUrl(folderId, true);

			// Without a subscriber the default URL is returned. Otherwise, whatever Url the
			// handlers leave on the event args is used; with several subscribers they share one
			// args object, so each sees the Url the previous one left.
			if (ProvideUrl != null)
			{
				UrlProviderEventArgs e = new UrlProviderEventArgs(UrlItem.Folder, folderId, url);
				ProvideUrl(this, e);
				url = e.Url;
			}

			return url;
		}
		#endregion
	}
}
