/*
 * Serves as a base for Razor pages that require a signed-in user, giving them the user's name,
 * localized text, a repository and authorization checks. The repository comes from the
 * IceNetApplicationContext passed to the constructor. The AuthorizationCache is built from that
 * repository and the HTTP context accessor on the first Has or Check call and reused afterwards.
 * Localized strings are looked up in the "Web" resource set with a bracketed key as fallback, and
 * a fallback result is logged as a missing translation.
 */
using RaltaDor.IceNet.Core.Database;
using Microsoft.AspNetCore.Mvc.RazorPages;
using System;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database.UserManagement;
using Microsoft.Extensions.DependencyInjection;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using RaltaDor.IceNet.Core.Model;
using Microsoft.AspNetCore.Authorization;

namespace RaltaDor.IceNet.AspNetCore.UI
{
    /// <summary>
    /// Derived pages inherit this requirement for an authenticated user unless they opt out
    /// themselves.
    /// </summary>
    [Authorize]
    public abstract class IceNetPageModel : PageModel
    {
        private readonly IServiceProvider fServiceProvider;
        private IceNetApplicationContext fIceNetApplicationContext;
        private readonly IHttpContextAccessor fHttpContextAccessor;
        private AuthorizationCache fAuthCache;

        public IServiceProvider ServiceCollection { get { return fServiceProvider; } }

        /// <summary>
        /// Created lazily, so the cache takes Repository as it stands at the first authorization
        /// call and keeps it for this page model's lifetime.
        /// </summary>
        private AuthorizationCache fAuthorization
        {
            get 
            {
                if (fAuthCache == null)
                    fAuthCache = new AuthorizationCache(this.Repository, this.ContextAccessor);

                return fAuthCache;
            }
        }
        /// <summary>
        /// Stores the provider first because ServiceCollection reads it. GetRequiredService throws
        /// when IHttpContextAccessor is not registered.
        /// </summary>
        public IceNetPageModel(IServiceProvider serviceCollection, IceNetApplicationContext iceNetApp)
        {
            fServiceProvider = serviceCollection;
            fIceNetApplicationContext = iceNetApp;
            fHttpContextAccessor = ServiceCollection.GetRequiredService<IHttpContextAccessor>();
        }

        public IHttpContextAccessor ContextAccessor
        {
            get { return fHttpContextAccessor; }
        }

        public string IceNetUserName 
        { 
            get 
            { 
                // Goes through the accessor rather than PageModel.HttpContext, so it reads
                // whatever context the accessor holds for the current request.
                return ContextAccessor.HttpContext.User.Identity.Name; 
            }
        }

        /// <summary>
        /// Falls back to the key in brackets, so a missing key "Save" yields "[Save]". That text is
        /// both returned to the page and logged under "studio.core".
        /// </summary>
        public string L10n(string key)
        {
            string lvalue = TextUtils.GetResourceText("Web", key, "[" + key + "]");

            // Any text starting with "[" counts as missing, including a real translation that
            // begins with a bracket.
            if (lvalue.StartsWith("["))
                LoggingUtils.GetLogger("studio.core").Error(string.Format("Missing translation for key {0}.", key));

            return lvalue;
        }
        /// <summary>
        /// Formats the resource text with values before the bracket test, so placeholders like {0}
        /// are filled in. A missing key still comes back as "[key]" after formatting.
        /// </summary>
        public string L10n(string key, params string[] values)
        {
            string lvalue = string.Format(TextUtils.GetResourceText("Web", key, "[" + key + "]"), values);

            if (lvalue.StartsWith("["))
                LoggingUtils.GetLogger("studio.core").Error(string.Format("Missing translation for key {0}.", key));

            return lvalue;
        }
        public IDatabaseRepository Repository
        {
            get
            {
                // Not cached here; each read asks the application context again.
                return fIceNetApplicationContext.Repository;
            }
        }
        /// <summary>
        /// Returns a repository for an explicit user name. It resolves IceNetApplicationContext
        /// from the provider on each call instead of using the injected instance.
        /// </summary>
        protected IDatabaseRepository CreateRepository(string userName)
        {
            return ServiceCollection.GetService<IceNetApplicationContext>().CreateRepository(userName);
        }

        /// <summary>
        /// Each Has overload passes its arguments straight to the cache and returns its true or
        /// false answer.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(pFolder, requiredAuthLevel);
        }
        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(pObject, requiredAuthLevel);
        }
        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(pPackage, requiredAuthLevel);
        }
        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(pParty, requiredAuthLevel);
        }
        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(profileName, requiredAuthLevel);
        }
        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            return fAuthorization.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }
        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            return fAuthorization.HasQualification(pFolder, qualificationName);
        }
        public bool HasQualification(IObject pObject, string qualificationName)
        {
            return fAuthorization.HasQualification(pObject,qualificationName); ;
        }


        /// <summary>
        /// The Check counterparts return nothing and leave any rejection to AuthorizationCache.
        /// </summary>
        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(pFolder, requiredAuthLevel);
        }
        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(pObject, requiredAuthLevel);
        }
        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(pPackage, requiredAuthLevel);
        }
        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(pParty, requiredAuthLevel);
        }
        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(profileName, requiredAuthLevel);
        }
        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            fAuthorization.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }
        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            fAuthorization.CheckQualification(pFolder, qualificationName);
        }
        public void CheckQualification(IObject pObject, string qualificationName)
        {
            fAuthorization.CheckQualification(pObject, qualificationName); ;
        }

    }
}
