/*
 * Master page base that mirrors IceNetWebControl's helpers for master pages. Repository, user
 * name, authorization and qualification calls go to the current IceNetHttpApplication. Script
 * registration goes to the content page, which must be an IceNetWebPage. During Init it adds
 * stylesheets through StylesheetHelper, passing the concrete master page type and the page. Unlike
 * in IceNetWebControl, its members are not virtual and jQuery registration does not check the
 * RegisterJQuery configuration setting.
 */
using System;

using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database;

using RaltaDor.IceNet.Core.Database.UserManagement;

using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Resources;



namespace RaltaDor.IceNet.Web.UI
{
    public class IceNetWebMasterPage: MasterPage
    {

        public IceNetWebMasterPage()
        {
        }
        

        #region Init, Load

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached before base.OnInit raises Init, so SetTheme runs as part of
            // this same Init event.
            Init += new EventHandler(SetTheme);
            base.OnInit(e);
        }


        private void SetTheme(Object sender, EventArgs e)
        {
            StylesheetHelper helper = new StylesheetHelper();
            // this.GetType() yields the derived master page class rather than IceNetWebMasterPage,
            // so the helper receives the concrete type.
            helper.AddStylesheets(this.GetType(), Page);
        }

        #endregion


        #region DatabaseRepository

        public IDatabaseRepository Repository
        {
            // Reading this requires a current request in an IceNetHttpApplication; otherwise the
            // getter below throws.
            get { return IceNetApplication.Repository; }
        }

        #endregion


        #region IceNetApplication

        /// <summary>
        /// Casted den aktuellen HttpApplication auf eine IceNetHttpApplication, und gibt diese zurück
        /// </summary>
        private IceNetHttpApplication IceNetApplication
        {
            get
            {
                // Looked up on each access from HttpContext.Current, which must be set, so this
                // works only during request processing.
                IceNetHttpApplication retval = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                if (retval == null)
                {
                    throw new ApplicationException("IceNetWebMasterPage cannot be used outside an IceNetHttpApplication");
                }
                return retval;
            }
        }

        #endregion


        #region IceNetPage

        /// <summary>
        /// Casted das referenzierte Page-Objekt auf eine IceNetWebPage, und gibt diese zurück
        /// </summary>
        private IceNetWebPage IceNetPage
        {
            get
            {
                // Page is the content page this master page belongs to. If it is a plain Page,
                // every script member throws.
                IceNetWebPage retval = this.Page as IceNetWebPage;
                if (retval == null)
                {
                    throw new ApplicationException("IceNetWebMasterPage cannot be used outside an IceNetWebPage");
                }
                return retval;
            }
        }

        #endregion


        #region UserInfo

        public string IceNetUserName
        {
            get
            {
                return IceNetApplication.IceNetUserName;
            }
        }

        #endregion


        #region JavaScriptEmbedding

        public ScriptReference JQueryScriptReference
        {
            get { return IceNetPage.JQueryScriptReference; }
        }

        public ScriptReference JQueryUiScriptReference
        {
            get { return IceNetPage.JQueryUiScriptReference; }
        }

        public void RegisterJQueryScript()
        {
            // Always forwards to the page; the web configuration's RegisterJQuery setting is not
            // consulted here.
            IceNetPage.RegisterJQueryScript();
        }

        public void RegisterJQueryUiScript()
        {
            IceNetPage.RegisterJQueryUiScript();
        }

        public void RegisterScript(ScriptReference pReference)
        {
            IceNetPage.RegisterScript(pReference);
        }

        #endregion


        #region Authentification

        // authorization

        public bool HasAuthorization(Core.Model.IFolder pFolder, int requiredAuthLevel)
        {
            // These authorization and qualification members only forward to the application and
            // return or raise whatever it does.
            return IceNetApplication.HasAuthorization(pFolder, requiredAuthLevel);
        }

        public bool HasAuthorization(Core.Model.IObject pObject, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pObject, requiredAuthLevel);
        }

        public bool HasAuthorization(Core.Model.IPackage pPackage, int requiredAuthLevel)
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

        // qualification
        public bool HasQualification(Core.Model.IFolder pFolder, string qualificationName)
        {
            return IceNetApplication.HasQualification(pFolder, qualificationName);
        }

        public bool HasQualification(Core.Model.IObject pObject, string qualificationName)
        {
            return IceNetApplication.HasQualification(pObject, qualificationName);
        }

        // throws an exception if unauthorized
        public void CheckAuthorization(Core.Model.IFolder pFolder, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        public void CheckAuthorization(Core.Model.IObject pObject, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pObject, requiredAuthLevel);
        }

        public void CheckAuthorization(Core.Model.IPackage pPackage, int requiredAuthLevel)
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

        // throws an exception if unauthorized
        public void CheckQualification(Core.Model.IFolder pFolder, string qualificationName)
        {
            IceNetApplication.CheckQualification(pFolder, qualificationName);
        }

        public void CheckQualification(Core.Model.IObject pObject, string qualificationName)
        {
            IceNetApplication.CheckQualification(pObject, qualificationName);
        }

        #endregion


        #region Utility-Methoden

        protected string Html(string text)
        {
            // HTML-encodes text so characters such as < and & appear as text in markup.
            return HttpUtility.HtmlEncode(text);
        }

        public static string Url(string text)
        {
            return HttpUtility.UrlEncode(text);
        }

        public static string Nvl(string value, string defaultValue)
        {
            // An empty string is kept; only null is replaced by defaultValue.
            return (value != null) ? value : defaultValue;
        }

        #endregion

    }
}
