/*
 * Gives ASP.NET pages a shared base that finds the running IceNetHttpApplication through the
 * current HTTP context. Repository access, the user name and the authorization and qualification
 * checks are all forwarded to that application. Script support goes through the page's
 * ScriptManager: the jQuery properties build references to embedded scripts, and the register
 * methods add them to that manager, so a ScriptManager must be on the page before any of them is
 * called. During init the page also hands its concrete type to a stylesheet helper. Small static
 * helpers cover HTML and URL encoding and null defaults.
 */
using System;
using System.IO;
using System.Reflection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database.UserManagement;
using System.Web;
using System.Web.UI;
using DataSourceSelectArguments = System.Web.UI.DataSourceSelectArguments;

namespace RaltaDor.IceNet.Web.UI
{
    public abstract class IceNetWebPage : System.Web.UI.Page
    {
        #region Constructor

        #endregion

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached before base.OnInit raises the Init event, so it runs within
            // this same call; attaching it after that call would miss the event for this request.
            // GetType() passes the derived page type, not IceNetWebPage.
            Init += (_1, _2) => new StylesheetHelper().AddStylesheets(GetType(), this);
            base.OnInit(e);
        }
        public IDatabaseRepository Repository
        {
            get
            {
                return IceNetHttpApplicationInstance.Repository;
            }
        }
        [Obsolete("Use IceNetHttpApplicationInstance instead.")]
        public IceNetHttpApplication IceNetApplication
        {
            get
            {
                return IceNetHttpApplicationInstance;
            }
        }
        public IceNetHttpApplication IceNetHttpApplicationInstance
        {
            get
            {
                // HttpContext.Current is only set while a request is being handled. The as cast
                // yields null when the application instance is not an IceNetHttpApplication, and
                // that case is turned into an ApplicationException.
                IceNetHttpApplication app = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                if (app == null)
                {
                    throw new ApplicationException("IceNetWebPage cannot be used outside an IceNetHttpApplication");
                }
                return app;
            }
        }

        [Obsolete("Use ScripManager-based functionality instead.")]
        protected void RegisterScript(string resourceName)
        {
            // The resource is looked up in the assembly of the concrete page type, so a derived
            // page in another assembly must embed the script itself. If no resource has that name
            // the lookup gives null and the StreamReader constructor throws.
            using (StreamReader inStream = new StreamReader(this.GetType().Assembly.GetManifestResourceStream(resourceName)))
            {
                // The key turns dots into underscores, e.g. "A.B.x.js" becomes
                // "A_B_x_js_client_script". ClientScript emits a given type and key only once per
                // page, and this overload adds no script tags, so the resource text must carry its
                // own.
                ClientScript.RegisterClientScriptBlock(this.GetType(), resourceName.Replace(".", "_") + "_client_script", inStream.ReadToEnd());
            }
        }

        [Obsolete("Use ScripManager-based functionality instead.")]
        protected void RegisterScript(Assembly pResourceAssembly, string resourceName)
        {
            // Works like the overload above, but the caller picks the assembly. The key is still
            // scoped to the page type, so equal resource names from two assemblies share one key
            // and only the first is emitted.
            using (StreamReader inStream = new StreamReader(pResourceAssembly.GetManifestResourceStream(resourceName)))
            {
                ClientScript.RegisterClientScriptBlock(this.GetType(), resourceName.Replace(".", "_") + "_client_script", inStream.ReadToEnd());
            }
        }

        [Obsolete]
        public string GetWebResourceUrl(string resourceName)
        {
            // The URL is built against the IceNetWebControl type, so the resource must be embedded
            // in that type's assembly rather than in the page's.
            return ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), resourceName);
        }

        /// <summary>
        /// The username of CurrentPrincipal
        /// </summary>
        public string IceNetUserName
        {
            get { return IceNetHttpApplicationInstance.IceNetUserName; }
        }

        public virtual ScriptReference JQueryScriptReference
        {
            get
            {
                // Page is the page itself here; GetCurrent returns null when no ScriptManager has
                // been added to it.
                ScriptManager scriptMgr = ScriptManager.GetCurrent(Page);
                if (scriptMgr == null)
                {
                    throw new ApplicationException("To access the JQueryScriptReference property a ScriptManager instance must be avaiable on the page.");
                }
                // Only an explicit Debug mode picks the readable file; Auto, Inherit and Release
                // all fall to the .min.js file, both resolved by full name from the assembly
                // defining JQueryReference.
                if (scriptMgr.ScriptMode == ScriptMode.Debug)
                {
                    return new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.js",
                        typeof(JQueryReference).Assembly.FullName);
                }
                else
                {
                    return new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-3.4.0.min.js",
                        typeof(JQueryReference).Assembly.FullName);
                }
            }
        }

        public virtual ScriptReference JQueryUiScriptReference
        {
            get
            {
                ScriptManager scriptMgr = ScriptManager.GetCurrent(Page);
                if (scriptMgr == null)
                {
                    throw new ApplicationException("To access the JQueryUiScriptReference property a ScriptManager instance must be avaiable on the page.");
                }
                if (scriptMgr.ScriptMode == ScriptMode.Debug)
                {
                    return new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.js",
                        typeof(JQueryReference).Assembly.FullName);
                }
                else
                {
                    return new ScriptReference("RaltaDor.IceNet.Web.UI.Script.jquery-ui-1.12.1.custom.min.js",
                        typeof(JQueryReference).Assembly.FullName);
                }
            }
        }

        public void RegisterJQueryScript()
        {
            // Reads the virtual property, so a derived page that overrides JQueryScriptReference
            // also changes what is registered here. Both the property and RegisterScript throw
            // when the page has no ScriptManager.
            this.RegisterScript(this.JQueryScriptReference);
        }

        public void RegisterJQueryUiScript()
        {
            this.RegisterScript(this.JQueryUiScriptReference);
        }

        public void RegisterScript(ScriptReference pReference)
        {
            ScriptManager scriptMgr = ScriptManager.GetCurrent(Page);
            if (scriptMgr == null)
            {
                throw new ApplicationException("To use the RegisterScript method a ScriptManager instance must be avaiable on the page.");
            }
            scriptMgr.Scripts.Add(pReference);
        }


        /// <summary>
        /// The authorization and qualification methods below are straight pass-throughs, each
        /// resolving the application again from the current request. The Check variants return
        /// nothing, so what a failed check does is up to the application's method.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pFolder, requiredAuthLevel);
        }

        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pObject, requiredAuthLevel);
        }

        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pPackage, requiredAuthLevel);
        }

        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pParty, requiredAuthLevel);
        }

        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(profileName, requiredAuthLevel);
        }

        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }

        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            return IceNetHttpApplicationInstance.HasQualification(pFolder, qualificationName);
        }

        public bool HasQualification(IObject pObject, string qualificationName)
        {
            return IceNetHttpApplicationInstance.HasQualification(pObject, qualificationName);
        }

        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pObject, requiredAuthLevel);
        }

        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pParty, requiredAuthLevel);
        }

        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(profileName, requiredAuthLevel);
        }

        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            IceNetHttpApplicationInstance.CheckQualification(pFolder, qualificationName);
        }

        public void CheckQualification(IObject pObject, string qualificationName)
        {
            IceNetHttpApplicationInstance.CheckQualification(pObject, qualificationName);
        }

        /// <summary>
        /// Encodes markup characters, e.g. "&lt;b&gt;&amp;" becomes "&amp;lt;b&amp;gt;&amp;amp;".
        /// </summary>
        protected string Html(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Static, so it needs no page instance; spaces become "+" and reserved characters are
        /// percent-encoded, e.g. "a b&amp;c" gives "a+b%26c".
        /// </summary>
        public static string Url(string text)
        {
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>
        /// Only null is replaced: Nvl(null, "x") gives "x", while Nvl("", "x") returns the empty
        /// string unchanged.
        /// </summary>
        public static string Nvl(string value, string defaultValue)
        {
            return value == null ? defaultValue : value;
        }
    }
}
