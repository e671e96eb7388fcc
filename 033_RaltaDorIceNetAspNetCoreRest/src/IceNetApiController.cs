/*
 * Authenticates REST requests from an "ice " ticket in the Authorization header and passes the
 * caller to the IceNet service layer. Callers run AuthenticateUserAndUpdateTicket before anything
 * that needs the user. It parses the ticket from the request and has TicketBasedWebService decrypt
 * and check it. It then sets the user as HttpContext.User and writes a renewed ticket to the
 * response header. RegisterProviders wires an IceNetService to this controller, so authorization
 * checks go through an AuthorizationCache and infrastructure lookups read the repository and the
 * current user name on demand. The repository is resolved lazily from the injected service
 * provider and kept for the controller instance's lifetime.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Primitives;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.Rest
{
	[ApiController]
	public class IceNetApiController : ControllerBase
	{
		/// <summary>
		/// Shared by all instances; the static constructor below writes its message once, when the
		/// type is initialized.
		/// </summary>
		private static readonly ILogger _logger = LoggingUtils.GetLogger("ic.wb");
		/// <summary>
		/// Scheme prefix, trailing space included. It marks this service's ticket among
		/// Authorization header entries and is put back in front of any renewed ticket.
		/// </summary>
		private const String AuthParam = "ice ";
		/// <summary>
		/// Filled on the first read of Repository and reused afterwards.
		/// </summary>
		private IDatabaseRepository _repository;
		private readonly IServiceProvider _serviceProvider;
		static IceNetApiController()
		{
			_logger.Debug("Initializing IceNetApiController...");
		}
		public IceNetApiController(IServiceProvider serviceCollection)
		{
			this._serviceProvider = serviceCollection;
		}

		/// <summary>
		/// Resolves IDatabaseRepository from the injected provider on first access. If it is not
		/// registered, GetService returns null, nothing is cached and the next access tries again.
		/// </summary>
		public IDatabaseRepository Repository
		{
			get
			{
				if (_repository == null)
				{
					_repository = ServiceCollection.GetService<IDatabaseRepository>();
				}
				return _repository;
			}
		}

		/// <summary>
		/// Unlike Repository, this builds a new repository bound to the given user through
		/// IceNetApplicationContext and does not cache it.
		/// </summary>
		protected IDatabaseRepository CreateRepository(String userName)
		{
			return ServiceCollection.GetService<IceNetApplicationContext>().CreateRepository(userName);
		}

		/// <summary>
		/// Reads whatever principal is on the current HttpContext, so it only yields the ticket
		/// user after AuthenticateUser has called SetIceNetUser.
		/// </summary>
		public String IceNetUserName
		{
			get
			{
				return HttpContext.User.Identity.Name;
			}
		}

		public IServiceProvider ServiceCollection
		{
			get
			{
				return this._serviceProvider;
			}
		}

		/// <summary>
		/// Renewal rule: a ticket with more than 30 minutes left is echoed unchanged, otherwise a
		/// new one expiring 30 minutes from now is issued. Example at 12:00: a ticket expiring
		/// 13:00 is sent back as is, and one expiring 12:20 is replaced by one expiring 12:30. If
		/// the result is an empty string, no header is added.
		/// </summary>
		protected void AuthenticateUserAndUpdateTicket()
		{
			String authTicket = ParseAuthenticationHeader();
			TicketBasedWebService.AuthenticationInfo authInfo = AuthenticateUser(authTicket);
			DateTime nowPlus30Minutes = DateTime.UtcNow.AddMinutes(30);
			String authTicketUpdate = (authInfo.Expiration > nowPlus30Minutes ? authTicket : TicketBasedWebService.CreateTicket(authInfo.Name, nowPlus30Minutes, ""));
			if (!String.IsNullOrEmpty(authTicketUpdate))
			{
				// The client reads the ticket back with the same "ice " prefix it sent.
				Response.Headers.Append("Authorization", String.Format("{0}{1}", AuthParam, authTicketUpdate));
			}
		}

		/// <summary>
		/// Checks each Authorization header value and returns the text after the first "ice "
		/// prefix. A value containing commas is first split into trimmed, non-empty entries, so
		/// "Basic x, ice abc" gives "abc". If no entry matches, the whole value is still tested.
		/// Returns an empty string when nothing matches, and that empty string is then handed to
		/// DecryptTicket as the ticket.
		/// </summary>
		private String ParseAuthenticationHeader()
		{
            foreach (String headerEntry in Request.Headers["Authorization"])
            {
				String authHeader = headerEntry;

                if (authHeader.Contains(','))
				{
                    foreach (String AuthHeader in authHeader.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
					{
                        if (AuthHeader.StartsWith(AuthParam))
						{
                            return AuthHeader.Substring(AuthParam.Length);
                        }
                    }
                }
				if (authHeader.StartsWith(AuthParam))
				{
					return authHeader.Substring(AuthParam.Length);
				}
            }
			return "";
		}
        

        /// <summary>
        /// Decrypts the ticket for the configured mode, rejects it if its expiry lies before now,
        /// and then installs the user as HttpContext.User. Any exception from DecryptTicket is
        /// logged at debug level and passed to ExceptionHelper.ThrowAuthenticationError4400. An
        /// expired ticket goes to ThrowAuthenticationError4401 with the user name and expiry.
        /// </summary>
        protected TicketBasedWebService.AuthenticationInfo AuthenticateUser(String authTicket)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug("Authenticating user with ticket...");
			}
			TicketBasedWebService.AuthenticationInfo authInfo = null;
			try
			{
				authInfo = TicketBasedWebService.DecryptTicket(authTicket, HttpContext);
			}
			catch (Exception ex)
			{
				_logger.Debug("... authentication failed due to technical reasons.", ex);
				ExceptionHelper.ThrowAuthenticationError4400(ex);
			}
			DateTime nowUtc = DateTime.UtcNow;
			if (authInfo.Expiration < nowUtc)
			{
				_logger.DebugFormat("... authentication failed: Authentication ticket has expired. User: [{0}], ticket expiration: [{1}], now: [{2}].", authInfo.Name, authInfo.Expiration, nowUtc);
				ExceptionHelper.ThrowAuthenticationError4401(null, authInfo.Name, authInfo.Expiration);
			}
			if (_logger.IsDebugEnabled)
			{
				_logger.DebugFormat("...authenticated by ticket. User: [{0}], ticket expiration: [UTC={1}].", authInfo.Name, DateTimeUtils.SerializeUtc(authInfo.Expiration));
			}

			// Comes after both checks so HttpContext.User only changes for an accepted ticket.
			SetIceNetUser(authInfo.Name);
			return authInfo;
		}
		

		/// <summary>
		/// Replaces the request principal with a single identity of authentication type "IceClaim"
		/// holding one name claim. The identity is built with the standard name and role claim
		/// types, so Identity.Name returns userName. The context is reached through
		/// IHttpContextAccessor.
		/// </summary>
		protected void SetIceNetUser(string userName)
		{
			var httpContextAccessor = ServiceCollection.GetService<IHttpContextAccessor>();
			System.Security.Claims.ClaimsIdentity claimsPrincipal = new System.Security.Claims.ClaimsIdentity("IceClaim", "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", "http://schemas.microsoft.com/ws/2008/06/identity/claims/role");
			claimsPrincipal.AddClaim(new System.Security.Claims.Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userName));
			httpContextAccessor.HttpContext.User = new System.Security.Claims.ClaimsPrincipal(claimsPrincipal);
		}

		/// <summary>
		/// Subscribes handlers that answer the service's provider requests. Each authorization
		/// request gets a new AuthorizationProvider and therefore a fresh cache. The infrastructure
		/// provider receives method delegates rather than values, so the repository and user name
		/// are read when used, after authentication has set the user.
		/// </summary>
		protected void RegisterProviders(IceNetService service)
		{
			service.RequestAuthorizationProvider += new EventHandler<RequestAuthorizationProviderEventArgs>(
				delegate(object sender, RequestAuthorizationProviderEventArgs e)
				{
					e.AuthorizationProvider = new AuthorizationProvider(this.Repository, ServiceCollection.GetService<IHttpContextAccessor>());
				}
			);
			service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(
				delegate(object sender, RequestInfrastructureProviderEventArgs e)
				{
					e.InfrastructureProvider = new InfrastructureProvider(this.GetRepository, this.GetIceNetUserName);
				}
			);
		}

		private IDatabaseRepository GetRepository()
		{
			return Repository;
		}
		private String GetIceNetUserName()
		{
			return IceNetUserName;
		}
	}

	/// <summary>
	/// Forwards every authorization and qualification query unchanged to an AuthorizationCache
	/// built from the controller's repository and HTTP context accessor. Has* methods return the
	/// cache's bool, and Check* methods leave the outcome to the cache.
	/// </summary>
	internal class AuthorizationProvider : IAuthorizationProvider
	{
		private AuthorizationCache cache;
		/// <summary>
		/// Settable, so another cache can replace the one the constructor creates.
		/// </summary>
		public AuthorizationCache Cache
		{
			get { return cache; }
			set { cache = value; }
		}

		public AuthorizationProvider(IDatabaseRepository rep, IHttpContextAccessor context)
		{
			Cache = new AuthorizationCache(rep, context);
		}

		public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IFolder folder, int auth)
		{
			return Cache.HasAuthorization(folder, auth);
		}
		public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IObject obj, int auth)
		{
			return Cache.HasAuthorization(obj, auth);
		}
		public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IPackage package, int auth)
		{
			return Cache.HasAuthorization(package, auth);
		}
		public bool HasAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty party, int auth)
		{
			return Cache.HasAuthorization(party, auth);
		}
		public bool HasAuthorization(string path, int auth)
		{
			return Cache.HasAuthorization(path, auth);
		}
		public bool HasAuthorization(AuthorizedItemType itemType, string path, int auth)
		{
			return Cache.HasAuthorization(itemType, path, auth);
		}
		public bool HasQualification(RaltaDor.IceNet.Core.Model.IObject obj, string qualificationName)
		{
			return Cache.HasQualification(obj, qualificationName);
		}
		public bool HasQualification(RaltaDor.IceNet.Core.Model.IFolder folder, string qualificationName)
		{
			return Cache.HasQualification(folder, qualificationName);
		}
		public bool HasPolicyQualification(RaltaDor.IceNet.Core.Model.IObject obj, params string[] qualificationNames)
		{
			return Cache.HasPolicyQualification(obj, qualificationNames);
		}

		public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IFolder folder, int auth)
		{
			Cache.CheckAuthorization(folder, auth);
		}
		public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IObject obj, int auth)
		{
			Cache.CheckAuthorization(obj, auth);
		}
		public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IPackage package, int auth)
		{
			Cache.CheckAuthorization(package, auth);
		}
		public void CheckAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty party, int auth)
		{
			Cache.CheckAuthorization(party, auth);
		}
		public void CheckAuthorization(string path, int auth)
		{
			Cache.CheckAuthorization(path, auth);
		}
		public void CheckAuthorization(AuthorizedItemType itemType, string path, int auth)
		{
			Cache.CheckAuthorization(itemType, path, auth);
		}
		public void CheckQualification(RaltaDor.IceNet.Core.Model.IObject obj, string qualificationName)
		{
			Cache.CheckQualification(obj, qualificationName);
		}
		public void CheckQualification(RaltaDor.IceNet.Core.Model.IFolder folder, string qualificationName)
		{
			Cache.CheckQualification(folder, qualificationName);
		}
		public void CheckPolicyQualification(RaltaDor.IceNet.Core.Model.IObject obj, params string[] qualificationNames)
		{
			Cache.CheckPolicyQualification(obj, qualificationNames);
		}
	}

	/// <summary>
	/// Calls its two delegates on every property read, so values follow the controller's state at
	/// the time of access rather than at construction.
	/// </summary>
	class InfrastructureProvider : IInfrastructureProvider
	{
		private Func<IDatabaseRepository> _getRepository;
		private Func<String> _getIceNetUserName;

		public InfrastructureProvider(
			Func<IDatabaseRepository> getRepository,
			Func<String> getIceNetUserName
		)
		{
			this._getRepository = getRepository;
			this._getIceNetUserName = getIceNetUserName;
		}

		public string IceNetUserName { get { return _getIceNetUserName(); } }
		public IDatabaseRepository Repository { get { return _getRepository(); } }
	}
}
