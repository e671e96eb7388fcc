/*
 * Shows the package dependency report: in Init it runs PackageDependencyReport against the
 * Repository and puts the returned HTML unencoded into aspPlaceHolderReport; Load does nothing.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.Development.Reporting;
using RaltaDor.IceNet.Domain.Development.XmlSchema;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    #region Class ModelPackageDependenciesControl

    public class ModelPackageDependenciesControl : BaseUserControl
    {
        protected System.Web.UI.WebControls.PlaceHolder aspPlaceHolderReport;

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        /// <summary>
        /// Built in Init, so it runs on every request, including postbacks, before Load.
        /// </summary>
        protected void Page_Init(object sender, System.EventArgs e)
        {
            PackageDependencyReport pReport = new PackageDependencyReport(this.Repository);
            string result = pReport.ExecuteHtml();

            aspPlaceHolderReport.Controls.Add(new System.Web.UI.LiteralControl(result));
        }

        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
           
        }
    }
    #endregion
}
