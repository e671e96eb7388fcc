/*
 * Signs a user in against the "Administrator" repository, which Page_Init creates. LoginBtn_Click
 * checks the user name and password, and turns away non-administrators when the application is set
 * to admin-only. It then stores the user name on the application instance, issues a
 * forms-authentication cookie and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
	public class login : IceNetWebPage
    {
        IDatabaseRepository m_pAdminRepository;

        protected TextBox UserName;
        protected TextBox Password;
        protected HtmlInputSubmit Submit1;
        protected CheckBox PersistCookie;
        protected Label aspLabelErrorMessage;

        protected override void OnInit(EventArgs e)
        {
           // Page_Init is attached before base.OnInit raises Init, so the repository exists before
           // the login click uses it.
           Init             += new EventHandler(this.Page_Init);
            
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            m_pAdminRepository = IceNetHttpApplication.Current.CreateRepository("Administrator");
        }

        protected void LoginBtn_Click(object sender, EventArgs e)
        {
            string loginStr = UserName.Text;
            string password = Password.Text;
            string errorMessage;

            // On failure the message is shown on the page and no cookie is issued.
            if (!UserManagementUtils.ValidateAuthentication(m_pAdminRepository, loginStr, password, out errorMessage))
            {
                aspLabelErrorMessage.Text = Html(errorMessage);
                return;
            }
            
            // When the application is configured for admins only, a valid user without Administration
            // permission on "System.All" gets an exception instead of a cookie.
            if (IceNetConfig.Settings.Authentication.IsAdminOnly && !m_pAdminRepository.HasAuthorization("System.All", loginStr, AuthorizationLevel.Administration))
            {
                throw new ApplicationException("Application access for adminstrators only.");
            }

            IceNetHttpApplicationInstance.IceNetUserName = loginStr;
            IceNetHttpApplicationInstance.DiscardCurrentRepository();

            bool persistLogin = PersistCookie.Checked;
            // The ticket is persistent when PersistCookie is checked; its timeout comes from
            // WebSecurityUtils.
            FormsAuthenticationTicket authTicket = new FormsAuthenticationTicket(
                loginStr, persistLogin, WebSecurityUtils.GetFormsAuthTimeout());
            string encryptedTicket = FormsAuthentication.Encrypt(authTicket);

            HttpCookie authCookie = new HttpCookie(
                FormsAuthentication.FormsCookieName, encryptedTicket);
            // HttpOnly keeps page scripts from reading the cookie. Without PersistCookie the
            // cookie has no expiry and lasts only for the browser session.
            authCookie.HttpOnly = true;

            if (persistLogin)
                authCookie.Expires = DateTime.UtcNow.AddMonths(3);
            Response.Cookies.Add(authCookie);

            // GetRedirectUrl returns the request's ReturnUrl when one is present, otherwise the
            // configured default page.
            Response.Redirect(
                FormsAuthentication.GetRedirectUrl(loginStr, persistLogin));
        }
	}
}
