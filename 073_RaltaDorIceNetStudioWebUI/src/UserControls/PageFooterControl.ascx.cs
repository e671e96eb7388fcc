/*
 * Builds the one-line footer text from the application version with build date, the license text
 * and the current user name, passing each piece through Html.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    public class PageFooterControl : BaseUserControl
    {
        protected System.Web.UI.WebControls.Label htmlLabelLicenseText;      
         
        protected override void OnInit(EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            htmlLabelLicenseText.Text = Html(IceNetTexts.Version + ": " + ReflectionUtils.AssemblyFileVersion<IceNetHttpApplication>.VersionWithBuildDate);

            // Reading the license creates a repository for the Administrator account; if that
            // fails, the footer still renders, showing a localized notice and the exception
            // message in place of the license text.
            try
            {
                htmlLabelLicenseText.Text += Html(" -- " + IceNetHttpApplication.Current.CreateRepository("Administrator").LicenseInfo.LicenseText);
            }
            catch (Exception ex)
            {
                htmlLabelLicenseText.Text += Html(" -- " + L10n("T_UnableToRetrieveLicenseInfo") + " " + ex.Message);
            }

            // Any failure while reading the user name is ignored and leaves the footer without the
            // user part; an empty name shows as -/-.
            try
            {
                htmlLabelLicenseText.Text += Html(" -- " + IceNetTexts.User + ": " +
                    (!string.IsNullOrEmpty(Page.User.Identity.Name) ? Page.User.Identity.Name : "-/-"));
            }
            catch { }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
