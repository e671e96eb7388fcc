/*
 * Shows the model happiness report: in Init it runs ModelHappinessReport against the current
 * Repository and adds the returned HTML to aspPlaceHolderReport unencoded, as a literal; Load does
 * nothing.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Reporting;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    #region Class ModelHappinessReportControl

    public class ModelHappinessReportControl : BaseUserControl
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
        /// Because this runs in Init, the report is built on every request, postbacks included, and
        /// is already in the control tree before Load.
        /// </summary>
        protected void Page_Init(object sender, System.EventArgs e)
        {
            ModelHappinessReport pReport = new ModelHappinessReport(this.Repository);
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
