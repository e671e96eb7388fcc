/*
 * Base class for the REST controllers: it exposes the application-wide repository and user name,
 * authenticates callers from a ticket in the Authorization header, and hooks provider factories
 * into an IceNetService. In the authentication path, AuthenticateUserAndUpdateTicket extracts the
 * ticket, and AuthenticateUser decrypts it, checks its expiry and stores the user name through
 * SetIceNetUser on IceNetHttpApplication.Current. The response then carries either the same ticket
 * or a fresh one. IceNetUserName reads that same application object, so it returns the
 * authenticated name only after this path has run.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;
using RaltaDor.IceNet.Web.Service.TicketBased;
using System;
using System.Web.Http;

namespace RaltaDor.IceNet.Web.Rest
{
    /// <summary>
    /// Basis controller for all REST-service controllers.
    /// </summary>
    public class IceNetApiController : ApiController
    {
        /// <summary>
        /// Prefix, including its trailing space, used for the incoming Authorization header and for
        /// the one written back; for a header of "ice abc123" the ticket is "abc123".
        /// </summary>
        private const string SITE_TICKET_COOKIE = "ice ";

        private static readonly ILogger s_logger;

        #region Initialization

        /// <summary />
        static IceNetApiController()
        {
            s_logger = LoggingUtils.GetLogger("ic.wb");
            s_logger.Debug("Initializing IceNetApiController...");
        }

        /// <summary />
        public IceNetApiController() : base()
        {
        }

        #endregion Initialization

        #region Properties

        /// <summary />
        public IceNetApiController Current
        {
            get
            {
                // A controller that is not an IceNetApiController causes an ApplicationException
                // rather than a null result.
                IceNetApiController controller = ControllerContext.Controller as IceNetApiController;
                if (controller == null)
                {
                    throw new ApplicationException("IceNetApiController.Current cannot be used outside an IceNetApiController");
                }
                else
                {
                    return controller;
                }
            }
        }

        /// <summary />
        public IDatabaseRepository Repository
        {
            get
            {
                // Not stored per controller: each read goes to IceNetHttpApplication.Current.
                return IceNetHttpApplication.Current.Repository;
            }
        }

        /// <summary />
        public IDatabaseRepository CreateRepository(string userName)
        {
            return IceNetHttpApplication.Current.CreateRepository(userName);
        }

        /// <summary />
        public string IceNetUserName
        {
            get
            {
                return IceNetHttpApplication.Current.IceNetUserName;
            }
        }


        #endregion Properties

        #region Authentication

        /// <summary />
        protected void AuthenticateUserAndUpdateTicket()
        {
            // Authorization header ist like "ice xxxxx".
            // extract ticket number "xxxxx"
            string tkt = string.Empty;
            // A missing header, or one without the exact case-sensitive "ice " prefix, leaves the
            // ticket as an empty string, which is still passed to AuthenticateUser.
            var authHeader = Request.Headers.Authorization;
            if (authHeader != null)
            {
                var authHeaderVal = authHeader.ToString();

                if (authHeaderVal.StartsWith(SITE_TICKET_COOKIE))
                    tkt = authHeaderVal.Substring(SITE_TICKET_COOKIE.Length);
            }
            // Once AuthenticateUser has returned, the ticket's expiry is compared with now plus
            // the configured AuthenticationTimeout in minutes. With a 20 minute timeout, a ticket
            // expiring in 30 minutes is sent back unchanged, while one expiring in 5 minutes is
            // replaced by a new ticket for the same user that expires in 20, and the result is
            // written with the same prefix to the response's Authorization header.
            var authInfo = AuthenticateUser(tkt);

            // Timeout in die Zukunft rechnen
            var expirationDate = DateTime.UtcNow.AddMinutes(XmlConfigBase<WebConfig>.Settings.Service.AuthenticationTimeout);

            // Wenn existing Ticket eine längere Laufzeit hat, dieses verwenden
            var ticket = authInfo.Expiration > expirationDate
                ? tkt
                : TicketBasedWebService.CreateTicket(authInfo.Name, expirationDate, "");

            // Refresh Ticket in Response
            if (!string.IsNullOrEmpty(ticket))
                System.Web.HttpContext.Current.Response.Headers["Authorization"] = string.Format("{0}{1}", SITE_TICKET_COOKIE, ticket);
        }

        /// <summary />
        protected TicketBasedWebService.AuthenticationInfo AuthenticateUser(string authTicket)
        {
            if (s_logger.IsDebugEnabled)
                s_logger.Debug("Authenticating user with ticket...");
            TicketBasedWebService.AuthenticationInfo authInfo = null;
            // Any exception from DecryptTicket, not only authentication errors, is logged at debug
            // level and passed to ResultBuilder as an authentication failure.
            try
            {
                // Decrypt and verify Ticket
                authInfo = TicketBasedWebService.DecryptTicket(authTicket);     //Throws ICAuthenticationException

            }
            catch (System.Exception ex)
            {
                s_logger.Debug("... authentication failed due to technical reasons.", ex);
                ResultBuilder.CreateAuthenticationFailedExceptionAndLog(ex);
            }
            // Ticket verfallen?
            DateTime now = DateTime.UtcNow;
            // Compared with UTC now, matching the UTC expiry used when tickets are created; a
            // ticket expiring exactly now still passes, because the test is strictly less than.
            if (authInfo.Expiration < now)
            {
                s_logger.DebugFormat("... authentication failed: Authentication ticket has expired. " +
                                      "User: [{0}], ticket expiration: [{1}], now: [{2}].",
                                      authInfo.Name, authInfo.Expiration, now);
                ResultBuilder.CreateTicketExpiredExceptionAndLog(null, authInfo.Name, authInfo.Expiration);   //Throws ICAuthenticationException
            }
            if (s_logger.IsDebugEnabled)
                s_logger.DebugFormat("...authenticated by ticket. User: [{0}], ticket expiration: [UTC={1}].",
                                     authInfo.Name, DateTimeUtils.SerializeUtc(authInfo.Expiration));


            // Assign user
            SetIceNetUser(authInfo.Name);

            // The caller uses the returned Expiration to decide whether to reissue the ticket.
            return authInfo;
        }

        /// <summary />
        protected void SetIceNetUser(string userName)
        {
            // Written to the application object, so from then on it is what IceNetUserName, and
            // through it each ControllerInfrastructureProvider, returns.
            IceNetHttpApplication.Current.IceNetUserName = userName;
        }

        #endregion Authentication

        #region Service Handling

        /// <summary />
        protected void RegisterProviders(IceNetService service)
        {
            // Each time the service raises the event, a new CachedAuthorizationProvider is handed
            // out; since that class keeps no state, every instance behaves alike.
            service.RequestAuthorizationProvider += delegate(object sender, RequestAuthorizationProviderEventArgs args)
            {
                args.AuthorizationProvider = new CachedAuthorizationProvider();
            };
            service.RequestInfrastructureProvider += delegate(object sender, RequestInfrastructureProviderEventArgs args)
            {
                // The handler captures this controller, so the provider reads user name and
                // repository through it whenever the service asks.
                args.InfrastructureProvider = new ControllerInfrastructureProvider(this);
            };
        }

        #endregion Service Handling
    }
}
