/*
 * Gives API controllers a shared base that gets IHttpContextAccessor and the database repository
 * from the dependency injection container and sends every authorization and qualification question
 * to one AuthorizationCache. The repository is resolved on first read, and the cache is built from
 * it and the accessor on the first Has or Check call. Both are then reused for the rest of the
 * instance's life. Derived controllers pass their IServiceProvider to the constructor and call the
 * Has methods for a true or false answer or the Check methods, which return nothing.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.AspNetCore.Rest
{
    public abstract class IceNetController : Controller
    {
 #region Class Members

        private const string ClassIdentifier = "ice ";
        /// <summary>
        /// Static, so one logger named "ic.wb" serves every instance, and the static constructor
        /// below writes to it once when the type is first used.
        /// </summary>
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger Logger = RaltaDor.IceNet.Sdk.Utils.LoggingUtils.GetLogger("ic.wb");

        static IceNetController()
        {
            Logger.Debug("Initializing IceNetApiController...");
        }

#endregion

#region Instance Members

        private IDatabaseRepository fDatabaseRepository;
        private readonly IServiceProvider fServiceProvider;
        private readonly IHttpContextAccessor fHttpContextAccessor;
        private AuthorizationCache fAuthCache;

        #endregion

        #region Constructors

        /// <summary>
        /// The provider is stored before the accessor is resolved because ServiceCollection reads
        /// that field. GetRequiredService throws if no IHttpContextAccessor is registered, so
        /// construction fails at once.
        /// </summary>
        public IceNetController(IServiceProvider serviceCollection)
        {
            fServiceProvider = serviceCollection;
            fHttpContextAccessor = ServiceCollection.GetRequiredService<IHttpContextAccessor>();
        }

        #endregion

        #region Class Properties

        public IDatabaseRepository Repository
        {
            get
            {
                if (fDatabaseRepository == null)
                {
                    // GetService returns null when no IDatabaseRepository is registered. A null
                    // result is not kept, so each later read tries the lookup again.
                    fDatabaseRepository = ServiceCollection.GetService<IDatabaseRepository>();
                }
                return fDatabaseRepository;
            }
        }
        /// <summary>
        /// Opens a repository under an explicit user name instead of the request's user. It looks
        /// up IceNetApplicationContext from the provider on every call.
        /// </summary>
        protected IDatabaseRepository CreateRepository(string userName)
        {
            return ServiceCollection.GetService<IceNetApplicationContext>().CreateRepository(userName);
        }

        public string IceNetUserName
        {
            get
            {
                // Reads the controller's own HttpContext, not ContextAccessor, and returns
                // whatever name authentication put on the identity.
                return this.HttpContext.User.Identity.Name;
            }
        }

        public IServiceProvider ServiceCollection { get { return fServiceProvider; } }

        public IHttpContextAccessor ContextAccessor
        {
            get { return fHttpContextAccessor; }
        }

        /// <summary>
        /// Built on first use from Repository and ContextAccessor, so the first Has or Check call
        /// also triggers the repository lookup. The same cache then answers every later check on
        /// this instance.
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
        /// Each Has overload passes its arguments unchanged and returns the cache's answer.
        /// Together they cover folders, objects, packages, parties, profile names and items
        /// addressed by type plus id.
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
            return fAuthorization.HasQualification(pObject, qualificationName); ;
        }


        /// <summary>
        /// The Check overloads mirror the Has ones but return nothing, leaving any rejection to
        /// AuthorizationCache.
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


        #endregion
    }
}
