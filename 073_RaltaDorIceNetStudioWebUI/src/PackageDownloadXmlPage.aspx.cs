/*
 * Sends one package, chosen by the "pid" parameter, to the browser as a downloadable XML file.
 * Page_Load exports the package with the model exporter under a root element "D5" and clears any
 * buffered output. It then sets an attachment header naming the file after the package with the
 * extension ".icemodel", writes the document to the response stream and ends the response.
 */
namespace RaltaDor.IceNet.Studio.Web.UI
{
	using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Xml;

	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk.Xml;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Web.UI;

	public class PackageDownloadXmlPage : BasePage
	{
		protected HtmlForm folder_dlxml;

		override protected void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(Page_Init);
			this.Load += new System.EventHandler(Page_Load);

			base.OnInit(e);
		}
		
		private void Page_Init(object sender, EventArgs e)
		{
		}

		private void Page_Load(object sender, EventArgs e)
		{
            string id = this.Request["pid"];; // Package-Id
            IPackage package = this.Repository.GetPackageById(id);

            XmlDocument doc = new XmlDocument();
			XmlElement	ele_docroot = doc.CreateElement("D5");
			doc.AppendChild(ele_docroot);

			XmlFactory.CreateModelExporter(this.Repository).ExportModel(new IPackage[] { package }, ele_docroot);

			this.Response.Clear();
			this.Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", package.Name + ".icemodel"));
			this.Response.ContentType = "text/xml";
			doc.Save(this.Response.OutputStream);
			// Ending the response here stops normal page rendering, so no page markup is appended
			// after the XML.
			this.Response.End();
		}
	}
}
