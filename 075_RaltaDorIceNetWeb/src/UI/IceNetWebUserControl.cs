/*
 * Gives user controls the same IceNet helpers as IceNetWebPage, drawn from two sources. Repository
 * access, the user name and all authorization and qualification checks go straight to the
 * IceNetHttpApplication taken from the current request, so they work under any host page.
 * Everything script-related is forwarded to the hosting page, which must derive from
 * IceNetWebPage. The jQuery registrations are further gated by a configuration flag. The HTML, URL
 * and null-default helpers repeat the page's.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI
{
    public abstract class IceNetWebUserControl : System.Web.UI.UserControl
    {
        #region Constructor

        #endregion


        public IDatabaseRepository Repository
        {
            get
            {
                return IceNetApplication.Repository;
            }
        }

        /// <summary>
        /// Private here, unlike on the page; the lookup and null check match
        /// IceNetWebPage.IceNetHttpApplicationInstance, and only the message differs.
        /// </summary>
        private IceNetHttpApplication IceNetApplication
        {
            get
            {
                IceNetHttpApplication app = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                if (app == null)
                {
                    throw new ApplicationException("IceNetWebUserControl cannot be used outside an IceNetHttpApplication");
                }
                return app;
            }
        }

        private IceNetWebPage IceNetWebPage
        {
            get
            {
                // Page is null until the control is added to a page, and the as cast gives null
                // for a plain Page, so both cases reach the exception. Every script member of this
                // class goes through here.
                IceNetWebPage page = this.Page as IceNetWebPage;
                if (page == null)
                {
                    throw new ApplicationException("IceNetWebUserControl cannot be used outside an IceNetWebPage");
                }
                return page;
            }
        }

        /// <summary>
        /// The username of CurrentPrincipal
        /// </summary>
        public string IceNetUserName
        {
            get { return IceNetApplication.IceNetUserName; }
        }

        public System.Web.UI.ScriptReference JQueryScriptReference
        {
            // Delegating keeps any override of the page's virtual property in effect, and the page
            // still requires a ScriptManager.
            get { return this.IceNetWebPage.JQueryScriptReference; }
        }

        public System.Web.UI.ScriptReference JQueryUiScriptReference
        {
            get { return this.IceNetWebPage.JQueryUiScriptReference; }
        }

        public void RegisterJQueryScript()
        {
            // When the RegisterJQuery setting is false the call does nothing and raises no error.
            // The page's own RegisterJQueryScript has no such check, so calling it directly
            // registers regardless of the setting.
            if (WebConfig.Settings.UserInterface.Controls.RegisterJQuery)
            {
                this.IceNetWebPage.RegisterJQueryScript();
            }
        }

        public void RegisterJQueryUiScript()
        {
            // The same RegisterJQuery flag also gates jQuery UI; there is no separate setting for
            // it.
            if (WebConfig.Settings.UserInterface.Controls.RegisterJQuery)
            {
                this.IceNetWebPage.RegisterJQueryUiScript();
            }
        }

        public void RegisterScript(System.Web.UI.ScriptReference pReference)
        {
            // Not gated by the configuration flag; the reference is always passed on to the page.
            this.IceNetWebPage.RegisterScript(pReference);
        }

        /// <summary>
        /// These checks use the application instance, not the hosting page, so they work even when
        /// the control sits on a page that is not an IceNetWebPage.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pFolder, requiredAuthLevel);
        }

        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pObject, requiredAuthLevel);
        }

        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pPackage, requiredAuthLevel);
        }

        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pParty, requiredAuthLevel);
        }

        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(profileName, requiredAuthLevel);
        }

        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }

        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            return IceNetApplication.HasQualification(pFolder, qualificationName);
        }

        public bool HasQualification(IObject pObject, string qualificationName)
        {
            return IceNetApplication.HasQualification(pObject, qualificationName);
        }

        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pObject, requiredAuthLevel);
        }

        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pParty, requiredAuthLevel);
        }

        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(profileName, requiredAuthLevel);
        }

        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            IceNetApplication.CheckQualification(pFolder, qualificationName);
        }

        public void CheckQualification(IObject pObject, string qualificationName)
        {
            IceNetApplication.CheckQualification(pObject, qualificationName);
        }

        protected string Html(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        public static string Url(string text)
        {
            return HttpUtility.UrlEncode(text);
        }

        public static string Nvl(string value, string defaultValue)
        {
            // Only null falls back to the default; an empty string is kept as it is.
            return value == null ? defaultValue : value;
        }
    }
}
