/*
 * Shows a chart image for a file object and links the image to the same URL. The host sets Object
 * or File. Page_Load points both controls at file_view.aspx in chartpng mode for the file's last
 * content version. When the file has no versions, both controls are left unset.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.Web.UI.Components;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class ChartControl : BaseUserControl, ICustomControl
	{
		protected IFile m_pFile;
		protected string m_userName;

		protected System.Web.UI.WebControls.HyperLink aspHyperLinkChart;
		protected System.Web.UI.WebControls.Image aspImageChart;
		
		#region Std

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
			ContentVersion[] cvArray = m_pFile.GetContentVersions();
			if (cvArray.Length > 0)
			{
				// The last element of GetContentVersions is used; for example, three versions give
				// cvArray[2]. The id and the version number are both URL-encoded before
				// formatting.
				aspImageChart.ImageUrl = string.Format("~/file_view.aspx?oid={0}&ver={1}&mode=chartpng", Url(m_pFile.Id), Url((cvArray[cvArray.Length - 1].Version).ToString()));
				aspHyperLinkChart.NavigateUrl = aspImageChart.ImageUrl;
			}
		}

		#endregion // std
		
		#region ICustomControl Implementations
		public IObject Object
		{
			get
			{
				return m_pFile;
			}
			set
			{
				// Object goes through QueryInterface and throws for non-files, while the File
				// setter below assigns without any check.
				IFile file = (IFile)value.QueryInterface(typeof(IFile));
				if (file == null) { throw new System.ApplicationException("Object of type IFile expected"); }
			   	
				m_pFile = file;
			}
		}
		#endregion

		public IFile File
		{
			get { return m_pFile; }
			set { m_pFile = value; }
		}

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}
	}
}
