/*
 * Abstract base for web controls that forwards calls to the running IceNetHttpApplication and the
 * hosting IceNetWebPage. Repository, user name, authorization and qualification members go to the
 * application, which is looked up from HttpContext.Current on every access. The jQuery and script
 * members go to the page. Both lookups throw ApplicationException when the application or page is
 * not of the expected type, so these members work only inside such a host. The class also offers
 * CSS class merging and small HTML and URL encoding helpers.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Resources;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System.ComponentModel;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// "coole",
    /// generische (d.h. nicht .NET-spezifische) Basisklasse für .NET Web-Controls in ice.NET.
    /// 
    /// IceNetWebControl besitzt e.g. einen Link zum IceNetWebApplication-Objekt.
    /// </summary>
    [ToolboxBitmap(typeof(WebConfig), "UI.Images.ice.NET.bmp")]
    public abstract class IceNetWebControl : WebControl, INamingContainer
    {
        #region created

        /// <summary>
        /// View state is switched on in both constructors.
        /// </summary>
        public IceNetWebControl()
        {
            this.EnableViewState = true;
        }

        /// <summary>
        /// tag selects the outer HTML element rendered for the control.
        /// </summary>
        public IceNetWebControl( HtmlTextWriterTag tag ) : base( tag )
        {
            this.EnableViewState = true;
        }

        #endregion

        #region DatabaseRepository

        /// <summary>
        /// Browsable(false) hides this from the designer property grid. Reading it requires a
        /// current request inside an IceNetHttpApplication.
        /// </summary>
        [Browsable(false)]
        public virtual IDatabaseRepository Repository
        {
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
                // Resolved anew on each access rather than cached, so it reflects the application
                // instance handling the current request. HttpContext.Current must not be null,
                // which means this works only during request processing.
                IceNetHttpApplication sRetval = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                if ( sRetval == null ) {
                    throw new ApplicationException("IceNetWebControl cannot be used outside an IceNetHttpApplication");
                }
                return sRetval;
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
                // Page is null until the control is added to a page, so this also throws for a
                // control not yet placed on one.
                IceNetWebPage pageRetval = this.Page as IceNetWebPage;
                if ( pageRetval == null ) {
                    throw new ApplicationException("IceNetWebControl cannot be used outside an IceNetWebPage");
                }
                return pageRetval;
            }
        }

        #endregion

        #region Ressource

        /// <summary>
        /// Gibt die URL zur WebRessource mit eindeutiger ID resourceName zurück.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        [Obsolete]
        protected string GetWebResourceUrl( string resourceName ) {
            // Resolves the resource against the assembly of this base class, not the derived
            // control's assembly.
            return Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), resourceName);
        }

        #endregion

        #region UserInfo

        [Browsable(false)]
        public virtual string IceNetUserName
        {
            get
            {
                return IceNetApplication.IceNetUserName;
            }
        }

        #endregion

        #region CssClass

        /// <summary>
        /// Appends a class only if it is not already one of the space-separated names. For example,
        /// "a b" plus "b" stays "a b", "a b" plus "c" becomes "a b c", and an empty CssClass plus
        /// "c" becomes "c".
        /// </summary>
        public void AddCssClass(string CssClassToAdd)
        {
            if (!CssClass.Split(' ').Contains(CssClassToAdd))
            {
                if (string.IsNullOrEmpty(CssClass))
                {
                    CssClass = CssClassToAdd;
                }
                else
                {
                    CssClass = CssClass + " " + CssClassToAdd;
                }
            }
        }

        #endregion

        #region JavaScriptEmbedding (JQuery)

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
            // Registration is skipped entirely when RegisterJQuery is off in the web
            // configuration. RegisterScript below has no such check.
            if (XmlConfigBase<WebConfig>.Settings.UserInterface.Controls.RegisterJQuery)
            {
                IceNetPage.RegisterJQueryScript();
            }
        }

        public void RegisterJQueryUiScript()
        {
            // Controlled by the same RegisterJQuery setting as RegisterJQueryScript.
            if (XmlConfigBase<WebConfig>.Settings.UserInterface.Controls.RegisterJQuery)
            {
                IceNetPage.RegisterJQueryUiScript();
            }
        }

        public void RegisterScript(ScriptReference pReference)
        {
            IceNetPage.RegisterScript(pReference);
        }

        #endregion

        #region Authentification

        // authorization

        public virtual bool HasAuthorization(Core.Model.IFolder pFolder, int requiredAuthLevel)
        {
            // Each authorization and qualification member is virtual and only forwards to the
            // application. A derived control can therefore override a single overload to change
            // one check.
            return IceNetApplication.HasAuthorization(pFolder, requiredAuthLevel);
        }

        public virtual bool HasAuthorization(Core.Model.IObject pObject, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pObject, requiredAuthLevel);
        }

        public virtual bool HasAuthorization(Core.Model.IPackage pPackage, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pPackage, requiredAuthLevel);
        }

        public virtual bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return IceNetApplication.HasAuthorization(pParty, requiredAuthLevel);
        }

        public virtual bool HasAuthorization( string profileName, int requiredAuthLevel )
        {
            return IceNetApplication.HasAuthorization(profileName, requiredAuthLevel);
        }

        public virtual bool HasAuthorization( AuthorizedItemType itemType, string itemId, int requiredAuthLevel )
        {
            return IceNetApplication.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }

        // qualification
        public virtual bool HasQualification(Core.Model.IFolder pFolder, string qualificationName)
        {
            return IceNetApplication.HasQualification(pFolder, qualificationName);
        }

        public virtual bool HasQualification(Core.Model.IObject pObject, string qualificationName)
        {
            return IceNetApplication.HasQualification(pObject, qualificationName);
        }

        // throws an exception if unauthorized
        public virtual void CheckAuthorization(Core.Model.IFolder pFolder, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        public virtual void CheckAuthorization(Core.Model.IObject pObject, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pObject, requiredAuthLevel);
        }

        public virtual void CheckAuthorization(Core.Model.IPackage pPackage, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        public virtual void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(pParty, requiredAuthLevel);
        }


        public virtual void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(profileName, requiredAuthLevel);
        }

        public virtual void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            IceNetApplication.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        // throws an exception if unauthorized
        public virtual void CheckQualification(Core.Model.IFolder pFolder, string qualificationName)
        {
            IceNetApplication.CheckQualification(pFolder, qualificationName);
        }

        public virtual void CheckQualification(Core.Model.IObject pObject, string qualificationName)
        {
            IceNetApplication.CheckQualification(pObject, qualificationName);
        }

        #endregion

        #region Utility-Methoden

        protected string Html(string text)
        {
            // HTML-encodes text for output into markup, e.g. "<b>" becomes "&lt;b&gt;".
            return HttpUtility.HtmlEncode(text);
        }

        public static string Url(string text)
        {
            // URL-encodes text for use in query strings; spaces become "+".
            return HttpUtility.UrlEncode(text);
        }

        public static string Nvl(string value, string defaultValue)
        {
            // Substitutes the default only for null. An empty string is returned as is.
            return (value != null) ? value : defaultValue;
        }

        #endregion

    }
}
