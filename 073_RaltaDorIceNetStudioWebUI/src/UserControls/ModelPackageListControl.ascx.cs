/*
 * Handles the package form's four postback buttons: create, delete, XML export and XSD generation.
 * A package counts as selected when a request parameter named "del_pck_" plus its id exists at
 * all, whatever its value; all three list actions use that name. Create and delete check
 * authorization and change the repository inside Repository.ExecuteTransaction. Export and schema
 * generation write a file straight to the response and end it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.Development.XmlSchema;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	#region Class ModelPackageListControl

	public class ModelPackageListControl : RaltaDor.IceNet.Studio.Web.UI.BaseUserControl
	{
		protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlBtnDeletePackage;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlBtnExportPackages;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlBtnGenerateXsdSchema;
		protected System.Web.UI.HtmlControls.HtmlInputText PackageName;
		protected System.Web.UI.HtmlControls.HtmlInputText PackageDispName;
		protected System.Web.UI.HtmlControls.HtmlTextArea PackageDescr;
		protected System.Web.UI.HtmlControls.HtmlInputText PackageVersion;
		protected System.Web.UI.HtmlControls.HtmlInputSubmit htmlBtnCreatePackage;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		protected void Page_Init(object sender, System.EventArgs e)
		{
		}
		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
            
		}

        #region CreatePackage

        /// <summary>
        /// The System.Development write check runs before the transaction opens.
        /// </summary>
        public void CreatePackageBtn_Click(object sender, EventArgs e) 
		{	
			CheckAuthorization("System.Development", AuthorizationLevel.Write);

			// Creating the package and granting the current user Administration on it happen in
			// one transaction, so the two commit together.
			this.Repository.ExecuteTransaction(new Transactional(delegate()
            {
			    IPackage pkg = Repository.CreatePackage(PackageName.Value, PackageDispName.Value, PackageDescr.Value, PackageVersion.Value);
				Repository.AddAuthorization(pkg, this.IceNetUserName, AuthorizationLevel.Administration);
			})
			);
            
			// The redirect ends this request, so this postback renders no page.
			Response.Redirect("model.aspx");
        }
        #endregion
        #region DelPackage

        public void DelPackageBtn_Click(object sender, EventArgs e) 
	    {	
		    IPackage[] aPackages = this.Repository.GetPackages();
		    List<string> ltPackageIds = new List<string>();
		    // Every check for the selected packages runs before the transaction starts, so a check
		    // that throws stops the delete before any package is destroyed.
		    foreach (IPackage pPackage in aPackages)
		    {
			    string strID = "del_pck_" + pPackage.Id;
			    string strPackField = Request.Params[strID];
			    if (strPackField == null) 
					continue;  // skip unselected packages

				// Both checks run only for selected packages, so with no selection nothing is
				// checked and the transaction below has no work.
				CheckAuthorization("System.Development", AuthorizationLevel.Write);
				CheckAuthorization(pPackage, AuthorizationLevel.Write);
			    ltPackageIds.Add(pPackage.Id);
		    }

			this.Repository.ExecuteTransaction(new Transactional(delegate()
			{
				// Packages are destroyed in the order GetPackages returned them, all in one
				// transaction.
				foreach (IPackage pPackage in aPackages)
				{
					if (ltPackageIds.Contains(pPackage.Id))
						pPackage.Destroy();
				}
			})
			);
        }

        #endregion
        #region ExportPackages

        /// <summary>
        /// Writes the selected packages, sorted by dependency, into a document rooted at "D5" and
        /// sends it as the model.xml download.
        /// </summary>
        public void ExportPackagesBtn_Click(object sender, EventArgs e)
        {
	        List<IPackage> ltSelectedPackages = new List<IPackage>();
	        foreach (IPackage pPackage in this.Repository.GetPackages())
	        {
		        string strID = "del_pck_" + pPackage.Id;
		        string strPackField = Request.Params[strID];
		        if (strPackField == null) 
					continue;  // skip unselected packages

		        ltSelectedPackages.Add(pPackage);
	        }
			
		    // The analyzer is given every package, not just the selected ones, so a cycle anywhere
		    // in the repository blocks any export.
		    PackageDependencyAnalyzer pDependencies = new PackageDependencyAnalyzer(this.Repository.GetPackages());
		    if (!(pDependencies.IsAcyclic())) 
				throw new ApplicationException("Package graph is cyclic.");
			
		    IPackage[] aPackages = ltSelectedPackages.ToArray();
		    aPackages = ModelUtils.SortPackagesByDependencies(aPackages).ToArray();

		    XmlDocument pDocument = new XmlDocument();

		    pDocument.AppendChild(pDocument.CreateXmlDeclaration("1.0", null, null));
		    XmlElement node = pDocument.CreateElement("D5");
		    pDocument.AppendChild(node);

			IXmlModelExporter pExporter = RaltaDor.IceNet.Sdk.Xml.XmlFactory.CreateModelExporter(this.Repository);
		    // The exporter gets the dependency-sorted aPackages array.
		    pExporter.ExportModel(aPackages, node);
        
		    // Clear drops any page output buffered so far so the file holds only the XML, and End
		    // stops the rest of the page from running.
		    Response.Clear();
		    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", "model.xml"));
		    Response.ContentType = "text/xml";
		    XmlUtils.SaveFormatted(Response.OutputStream, pDocument);
		    Response.End();
        }

        #endregion
        #region GenerateXsdSchema

        /// <summary>
        /// Unlike the export, this does no cycle check and no sort; the generator gets the selected
        /// packages in GetPackages order and writes the schema straight to Response.Output as
        /// schema.xsd.
        /// </summary>
        public void GenerateXsdSchemaBtn_Click(object sender, EventArgs e)
        {
	        List<IPackage> ltSelectedPackages = new List<IPackage>();
	        foreach (IPackage pPackage in this.Repository.GetPackages())
	        {
		        string strID = "del_pck_" + pPackage.Id;
		        string strPackField = Request.Params[strID];
		        if (strPackField == null) 
					continue;  // skip unselected packages

		        ltSelectedPackages.Add(pPackage);
	        }

			XmlSchemaGenerator pXsdGenerator = new XmlSchemaGenerator(ltSelectedPackages.ToArray());
						
		    Response.Clear();
		    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", "schema.xsd"));
		    Response.ContentType = "text/xml";
		    pXsdGenerator.Generate(Response.Output);
		    Response.End();
        }
        #endregion

	}
	#endregion
}
