/*
 * Hands out IceNet service objects that are wired to ASP.NET Core for the current user and for
 * authorization. Reading Instance creates a service through ServiceFactory and subscribes two
 * handlers of this adapter to it. When the service raises RequestInfrastructureProvider, it
 * receives a new InfrastructureProvider built from the current HttpContextAccessor and the host
 * repository. When it raises RequestAuthorizationProvider, it receives a new AuthorizationProvider
 * that wraps the authorization cache. The repository and the cache come from the constructor, so
 * every service obtained through one adapter shares them, while the user name is resolved per
 * request from the http context.
 */
using System.Security.Claims;

using Microsoft.AspNetCore.Http;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.AspNetCore;

/// <summary>
/// Adapter for the IceNet Sdk to be used in ASP.NET Core.
/// </summary>
/// <typeparam name="TService">Actual implementation of the IceNet service</typeparam>
public class IceNetAspNetCoreServiceAdapter<TService> where TService : IceNetService, new()
{
    /// <summary>
    /// This field is not readonly because the HttpContextAccessor setter may replace it. Providers
    /// built after a swap get the new accessor, and providers built earlier keep the old one.
    /// </summary>
    private IHttpContextAccessor _httpContextAccessor;
    /// <summary>
    /// This one repository is passed to every InfrastructureProvider this adapter creates, whoever
    /// the current user is.
    /// </summary>
    private readonly IDatabaseRepository _hostRepository;
    /// <summary>
    /// Every AuthorizationProvider created by this adapter wraps this same cache, so rights loaded
    /// into it are visible to all of them.
    /// </summary>
    private readonly AuthorizationCache _authorizationCache;

    /// <summary>
    /// Gets or sets the <see cref="IHttpContextAccessor"/> instance required for the http context.
    /// </summary>
    public IHttpContextAccessor HttpContextAccessor
    {
        get => _httpContextAccessor;
        set => _httpContextAccessor = value;
    }

    /// <summary>
    /// Constructs a new instance of <see cref="IceNetAspNetCoreServiceAdapter{TService}"/>.
    /// </summary>
    /// <param name="httpContextAccessor">The <see cref="IHttpContextAccessor"/>, required for providing the http context.</param>
    /// <param name="databaseRepository">The database repository required for the infrastructure provider.</param>
    /// <param name="authorizationCache">The parent authorization object cache - required for the authorization provider. </param>
    public IceNetAspNetCoreServiceAdapter(
        IHttpContextAccessor httpContextAccessor,
        IDatabaseRepository databaseRepository,
        AuthorizationCache authorizationCache)
    {
        HttpContextAccessor = httpContextAccessor;
        _hostRepository = databaseRepository;
        _authorizationCache = authorizationCache;
    }

    /// <summary>
    /// A fresh provider object is made on each request, but it only forwards calls to the shared
    /// cache, so all of them see the same state.
    /// </summary>
    internal void IceNetService_RequestAuthorizationProvider(object sender, RequestAuthorizationProviderEventArgs e)
    {
        e.AuthorizationProvider = new AuthorizationProvider(_authorizationCache);
    }

    /// <summary>
    /// The accessor is read through the property when the event fires, not when Instance was read,
    /// so a later change to HttpContextAccessor takes effect here.
    /// </summary>
    internal void IceNetService_RequestInfrastructureProvider(object sender, RequestInfrastructureProviderEventArgs e)
    {
        e.InfrastructureProvider = new InfrastructureProvider(HttpContextAccessor, _hostRepository);
    }

    /// <summary>
    /// Gets an instance of <see cref="TService"/>.
    /// </summary>
    public TService Instance
    {
        get
        {
            // Each read of Instance calls the factory again and attaches handlers to the returned
            // service before handing it out, so the service can ask for its providers as soon as
            // it is used.
            var service = ServiceFactory.CreateService<TService>();
            // The event now holds a delegate that references this adapter, so the adapter stays
            // reachable for as long as the service object is.
            service.RequestInfrastructureProvider += IceNetService_RequestInfrastructureProvider;
            service.RequestAuthorizationProvider += IceNetService_RequestAuthorizationProvider;
            return service;
        }
    }

    internal class InfrastructureProvider : IInfrastructureProvider
    {
        /// <summary>
        /// These wrappers read the readonly fields, so the context and repository are fixed for the
        /// lifetime of this provider.
        /// </summary>
        IHttpContextAccessor UseContext => _httpContextAccessor;
        IDatabaseRepository UseRepository => _iceNetDatabaseRepository;

        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IDatabaseRepository _iceNetDatabaseRepository;

        internal InfrastructureProvider(IHttpContextAccessor httpContextAccessor, IDatabaseRepository iceNetDatabaseRepository)
        {
            _httpContextAccessor = httpContextAccessor;
            _iceNetDatabaseRepository = iceNetDatabaseRepository;
        }

        public string IceNetUserName
        {
            get
            {
                var iceNetUserName = "";
                // The primary identity is checked first. If it is authenticated, its Name is used,
                // which may be null when it carries no name claim.
                if (UseContext != null && UseContext.HttpContext.User.Identity.IsAuthenticated)
                {
                    iceNetUserName = UseContext.HttpContext.User.Identity.Name;
                }
                else if (UseContext != null)
                {
                    // Otherwise all identities of the principal are scanned. For example, if the
                    // first identity is unauthenticated and the second is authenticated with name
                    // "svc-user", the name becomes "svc-user".
                    var identity = UseContext?.HttpContext.User.Identities.FirstOrDefault(i => i.IsAuthenticated);
                    if(identity != null)
                    {
                        iceNetUserName = identity.Name;
                    }
                }
                // The result is an empty string when there is no accessor or no authenticated
                // identity.
                return iceNetUserName;
            }
        }

        /// <summary>
        /// The host repository is returned unchanged. The user is only exposed through
        /// IceNetUserName and is not applied to this repository here.
        /// </summary>
        public IDatabaseRepository Repository => UseRepository;
    }

    /// <summary>
    /// Each Has and Check method forwards its arguments unchanged to the cache. Has methods return
    /// the cache's boolean, and Check methods return nothing, so their behaviour on missing rights
    /// is whatever the cache does.
    /// </summary>
    internal class AuthorizationProvider : IAuthorizationProvider
    {
        public AuthorizationCache AuthorizationCache => _authorizationCache;

        readonly AuthorizationCache _authorizationCache;

        public AuthorizationProvider(AuthorizationCache authorizationCache)
        {
            _authorizationCache = authorizationCache;
        }

        // IAuthorizationProvider implementation. The functions encapsulate functionality provided by the request to IceNetService.
        // This enables unit testcases to provide their own authorization functionality.

        public bool HasAuthorization(IFolder folder, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(folder, requiredAuthorization);
        }

        public bool HasAuthorization(IObject object_, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(object_, requiredAuthorization);
        }

        public bool HasAuthorization(IPackage package, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(package, requiredAuthorization);
        }

        public bool HasAuthorization(IParty party, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(party, requiredAuthorization);
        }

        public bool HasAuthorization(string name, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(name, requiredAuthorization);
        }

        public bool HasAuthorization(AuthorizedItemType itemType, string name, int requiredAuthorization)
        {
            return AuthorizationCache.HasAuthorization(itemType, name, requiredAuthorization);
        }

        public bool HasQualification(IObject object_, string name)
        {
            return AuthorizationCache.HasQualification(object_, name);
        }

        public bool HasQualification(IFolder folder, string name)
        {
            return AuthorizationCache.HasQualification(folder, name);
        }

        public bool HasPolicyQualification(IObject object_, params string[] reqQualifications)
        {
            // The params array is passed on as one array, so an empty list of qualifications
            // reaches the cache as an empty array.
            return AuthorizationCache.HasPolicyQualification(object_, reqQualifications);
        }

        public void CheckAuthorization(IFolder folder, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(folder, requiredAuthorization);
        }

        public void CheckAuthorization(IObject object_, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(object_, requiredAuthorization);
        }

        public void CheckAuthorization(IPackage package, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(package, requiredAuthorization);
        }

        public void CheckAuthorization(IParty party, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(party, requiredAuthorization);
        }

        public void CheckAuthorization(string name, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(name, requiredAuthorization);
        }

        public void CheckAuthorization(AuthorizedItemType itemType, string name, int requiredAuthorization)
        {
            AuthorizationCache.CheckAuthorization(itemType, name, requiredAuthorization);
        }

        public void CheckQualification(IObject object_, string name)
        {
            AuthorizationCache.CheckQualification(object_, name);
        }

        public void CheckQualification(IFolder folder, string name)
        {
            AuthorizationCache.CheckQualification(folder, name);
        }

        public void CheckPolicyQualification(IObject object_, params string[] reqQualifications)
        {
            AuthorizationCache.CheckPolicyQualification(object_, reqQualifications);
        }
    }
}
