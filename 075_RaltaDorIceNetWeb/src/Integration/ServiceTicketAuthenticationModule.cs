using System;
using System.Diagnostics;
using System.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service.TicketBased;
using AuthenticationSection = System.Web.Configuration.AuthenticationSection;

namespace RaltaDor.IceNet.Web.Integration
{
	/// <summary>
	/// Authenticates the request using Service Ticket.
	/// </summary>
	public class ServiceTicketAuthenticationModule : IHttpModule
	{
		private static readonly ILogger log = LoggingUtils.GetLogger("ic.wb");

		/// <summary>
		/// Scheme name expected at the start of the Authorization header.
		/// </summary>
		private const string SchemeName = "ice ";

		#region IHttpModule Members
		
		public void Dispose()
		{
		}

		public void Init(HttpApplication context)
		{
			// Only hooks in when ASP.NET's own authentication mode is None, so it never runs
			// alongside Forms or Windows authentication configured in web.config.
			AuthenticationSection authenticationSection = (AuthenticationSection) System.Web.Configuration.WebConfigurationManager.GetSection("system.web/authentication");

			if (authenticationSection.Mode == System.Web.Configuration.AuthenticationMode.None)
			{
				context.AuthenticateRequest += new EventHandler( Application_AuthenticateRequest );
			}
		}

		#endregion


		/// <summary>
		/// A missing, undecryptable or expired ticket ends the request with an exception instead of
		/// leaving the user name unset.
		/// </summary>
		private void Application_AuthenticateRequest( object sender, EventArgs e )
		{
			// Get the Authorization header and strip the scheme name.
			string strAuthHeader = "";
			string strAuthorization = HttpContext.Current.Request.Headers["Authorization"];

			if (!string.IsNullOrEmpty(strAuthorization))
			{
				// The scheme match is case-sensitive and includes the trailing space. Any other
				// header leaves the ticket empty, and the empty ticket is still passed on to
				// decryption.
				if (strAuthorization.StartsWith(SchemeName))
				{
					strAuthHeader = strAuthorization.Substring(SchemeName.Length);
				}
			}

			// Extract the ticket info from the ticket
			TicketBasedWebService.AuthenticationInfo authenticationInfo = GetAuthenticationInfoFromTicket( strAuthHeader );

			// Attach security principal to the thread.
			AttachSecurityPrincipal(authenticationInfo.Name );
		}
	
		/// <summary>
		/// Sets the given user as the current user of the application.
		/// </summary>
		/// <param name="pUserId">ID of the user to attach.</param>
		private void AttachSecurityPrincipal( string pUserId )
		{
			// The user is carried through the application's user name, not through
			// HttpContext.User.
			IceNetHttpApplication.Current.IceNetUserName = pUserId;
		}

		private TicketBasedWebService.AuthenticationInfo GetAuthenticationInfoFromTicket( string pTicket )
		{
			if( log.IsDebugEnabled)
				log.Debug("Authenticating user with ticket...");

			TicketBasedWebService.AuthenticationInfo info = null;
			// Any exception from decryption is rethrown as AuthenticationException code 4400, with
			// the original as its inner exception.
			try
			{
				// Decrypt and validate the pTicket and username
				info = TicketBasedWebService.DecryptTicket(pTicket);
			}
			catch (Exception ex)
			{
				log.Debug("... authentication failed due to technical reasons.", ex);
				throw new AuthenticationException("E_AuthenticationUserNotAuthenticated", ex, 4400);
			}

			// Check expiration
			DateTime now = DateTime.UtcNow;
			// Expiration is compared with UTC now, so DecryptTicket has to return it in UTC. An
			// expired ticket throws code 4401 with the user name and the serialized expiration as
			// message arguments.
			if(info.Expiration < now)
			{
				string msg = "Authentication ticket has expired";

				log.DebugFormat("... authentication failed: {0}. User: [{1}], ticket expiration: [{2}], now: [{3}].",
					msg,
					info.Name,
					info.Expiration,
					now);

				throw new AuthenticationException("E_AuthenticationUserAuthenticationExpiredOn_2",
					null,
					4401,
					info.Name,
					DateTimeUtils.SerializeUtc(info.Expiration));
			}
			if(log.IsDebugEnabled)
				log.DebugFormat("...authenticated by ticket. User: [{0}], ticket expiration: [UTC={1}].",
					info.Name,
					DateTimeUtils.SerializeUtc(info.Expiration));

			return info;
		}
	}
}
