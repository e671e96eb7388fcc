/*
 * Turns any IceNetService into one that runs inside the web application. Instance creates the
 * service through ServiceFactory and subscribes to the service's two provider-request events. The
 * infrastructure handler supplies the user name and repository from IceNetHttpApplication.Current.
 * The authorization handler supplies a provider that forwards every call to AuthorizationCache.
 * Both providers keep no state and resolve their target only when one of their members is called.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Web.Service
{
    /// <summary>
    /// Each TService gets its own closed static class; the new() constraint restricts TService to
    /// types with a public parameterless constructor.
    /// </summary>
    public static class WebApplicationServiceAdapter<TService>
        where TService : IceNetService, new()
    {
        public static TService Instance
        {
            get
            {
                // A new service is created on every read of Instance, with new handlers attached,
                // so callers should keep the reference they get.
                var service = ServiceFactory.CreateService<TService>();

                // Each time the service raises this event, the handler hands over a new provider
                // object.
                service.RequestInfrastructureProvider += delegate(object sender, RequestInfrastructureProviderEventArgs e)
                    {
                        e.InfrastructureProvider = new IceNetWebApplicationInfrastructureProvider();
                    };

                // Works the same way for authorization: each raise of the event gets a new
                // WebAuthorizationProvider.
                service.RequestAuthorizationProvider += delegate(object sender, RequestAuthorizationProviderEventArgs e)
                {
                    e.AuthorizationProvider = new WebAuthorizationProvider();
                };

                return service;
            }
        }


        /// <summary>
        /// Reads IceNetHttpApplication.Current on each property access, so it follows the request
        /// that is current at call time, not the one current when the service was created.
        /// </summary>
        internal class IceNetWebApplicationInfrastructureProvider : IInfrastructureProvider
        {
            public string IceNetUserName
            {
                get { return IceNetHttpApplication.Current.IceNetUserName; }
            }

            public IDatabaseRepository Repository
            {
                get { return IceNetHttpApplication.Current.Repository; }
            }
        }

        /// <summary>
        /// Every member passes straight to the static AuthorizationCache, so the cache alone
        /// decides results and exceptions.
        /// </summary>
        internal class WebAuthorizationProvider : IAuthorizationProvider
        {
            #region IceNet Authorization

            #region Methods

            public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pFolder, requiredAuthLevel);
            }

            public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pObject, requiredAuthLevel);
            }

            public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pPackage, requiredAuthLevel);
            }

            public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(pParty, requiredAuthLevel);
            }

            public bool HasAuthorization(string profileName, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(profileName, requiredAuthLevel);
            }

            public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
            {
                return AuthorizationCache.HasAuthorization(itemType, itemId, requiredAuthLevel);
            }

            public bool HasQualification(IObject pObject, string qualificationName)
            {
                return AuthorizationCache.HasQualification(pObject, qualificationName);
            }

            public bool HasQualification(IFolder pFolder, string qualificationName)
            {
                return AuthorizationCache.HasQualification(pFolder, qualificationName);
            }

            /// <summary>
            /// The params array is passed on as is; with no names given, an empty array is
            /// forwarded.
            /// </summary>
            public bool HasPolicyQualification(IObject pObject, params string[] qualificationNames)
            {
                return AuthorizationCache.HasPolicyQualification(pObject, qualificationNames);
            }


            public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pFolder, requiredAuthLevel);
            }

            public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pObject, requiredAuthLevel);
            }

            public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pPackage, requiredAuthLevel);
            }

            public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(pParty, requiredAuthLevel);
            }

            public void CheckAuthorization(string profileName, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(profileName, requiredAuthLevel);
            }

            public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
            {
                AuthorizationCache.CheckAuthorization(itemType, itemId, requiredAuthLevel);
            }

            public void CheckQualification(IObject pObject, string qualificationName)
            {
                AuthorizationCache.CheckQualification(pObject, qualificationName);
            }

            public void CheckQualification(IFolder pFolder, string qualificationName)
            {
                AuthorizationCache.CheckQualification(pFolder, qualificationName);
            }

            /// <summary>
            /// Mirrors HasPolicyQualification but uses the cache's Check form, which returns
            /// nothing.
            /// </summary>
            public void CheckPolicyQualification(IObject pObject, params string[] qualificationNames)
            {
                AuthorizationCache.CheckPolicyQualification(pObject, qualificationNames);
            }

            #endregion // Methods

            #endregion //IceNet Authorization
        }
    }
}
