/*
 * Issues and checks login tickets according to WebConfig.Settings.Service.AuthenticationMode.
 * CreateTicket and DecryptTicket are static and branch on the same mode, so a ticket created by
 * one is read by the other with the same configured key. In Aes and Hmac the ticket encodes the
 * name, UTC expiry and extra data. None, X509 and Integrated issue an empty ticket and take the
 * user from a fixed account, the client certificate or the existing identity. Login verifies
 * credentials and returns a ticket, and the instance methods reuse the statics to authenticate an
 * incoming ticket and renew it when it nears expiry.
 */
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.Rest
{
	
	public class TicketBasedWebService
	{
		private static readonly ILogger _logger = LoggingUtils.GetLogger("ic.ws");

		private readonly IConfiguration Configuration;
		private readonly WebConfig WebConfig;
		/// <summary>
		/// Supplies the current request's HttpContext to DecryptTicket, which the X509 and
		/// Integrated modes read.
		/// </summary>
		private readonly IHttpContextAccessor HttpContextAccessor;

		#region CTOR

		public TicketBasedWebService(IConfiguration configuration, WebConfig webConfig, IHttpContextAccessor httpContextAccessor)
        {
            Configuration = configuration;
            WebConfig = webConfig;
            HttpContextAccessor = httpContextAccessor;
        }

		#endregion

		#region basic functions

		/// <summary>
		/// Renews when 60 minutes or less remain. At 12:00, a ticket expiring 12:45 is replaced by
		/// one for the same user expiring 13:00, while one expiring 14:00 is returned as is.
		/// </summary>
		protected void AuthenticateUserAndUpdateTicket(String authTicket, out String authTicketUpdate)
		{
			AuthenticationInfo authInfo = AuthenticateUser(authTicket);
			DateTime nowPlus60Minutes = DateTime.UtcNow.AddMinutes(60);
			authTicketUpdate = authInfo.Expiration > nowPlus60Minutes ? authTicket : CreateTicket(authInfo.Name, nowPlus60Minutes, "");
		}

		/// <summary>
		/// Same checks as the controller's AuthenticateUser but leaves HttpContext.User untouched;
		/// the caller only gets the name and expiry back.
		/// </summary>
		protected AuthenticationInfo AuthenticateUser(String authTicket)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.Debug("Authenticating user with ticket...");
			}
			AuthenticationInfo authInfo = null;
			try
			{
				authInfo = DecryptTicket(authTicket, HttpContextAccessor.HttpContext);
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

			return authInfo;
		}

		#endregion basic functions

		#region public static functions

		/// <summary>
		/// Reads the active mode on every call. In None, X509 and Integrated modes the ticket text
		/// is never read.
		/// </summary>
		public static AuthenticationInfo DecryptTicket(String authTicket, HttpContext context)
		{
			AuthenticationInfo authInfo = null;
			WebConfig.ServiceConfig serviceSettings = WebConfig.Settings.Service;

			// Accepts the request as a fixed account whose expiry is 30 minutes from now.
			if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.None)
			{
				// In 'None' mode the ticket is not used at all.
				authInfo = new AuthenticationInfo("Administrator", DateTime.UtcNow.AddMinutes(30));
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Aes)
			{
				// Reverses CreateAesTicket: URL-safe Base64 decode, then verify with the
				// configured key. A null result from AesVerify counts as a failed verification.
				byte[] authTicketBytes = CollectionUtils.ConvertFromBase64UrlString(authTicket);
				byte[] authTicketDecrBytes = SecurityUtils.AesVerify(serviceSettings.AuthenticationKey, authTicketBytes);
				if (authTicketDecrBytes == null)
				{
					throw new ApplicationException("AES ticket could not be verified.");
				}
				// The text is UTF-16, as written by CreateAesTicket, and splits on '|' into name,
				// UTC expiry and data; only the first two fields are used.
				String[] decrParts = Encoding.Unicode.GetString(authTicketDecrBytes).Split('|');
				authInfo = new AuthenticationInfo(decrParts[0], DateTimeUtils.ParseUtc(decrParts[1]));
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Hmac)
			{
				String[] decrParts;
				const SecurityUtils.Base64Variant Base64 = SecurityUtils.Base64Variant.Url;
				bool hmacVerified = SecurityUtils.HmacTryVerifyAndDecrypt(serviceSettings.AuthenticationKey, Base64, authTicket, out decrParts);
				// Exactly three parts are required, matching the name, expiry and data that
				// CreateHmacTicket passes to HmacEncryptAndSign.
				if (!hmacVerified || decrParts.Length != 3)
				{
					throw new ApplicationException("HMAC ticket could not be verified.");
				}
				authInfo = new AuthenticationInfo(decrParts[0], DateTimeUtils.ParseUtc(decrParts[1]));
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.X509)
			{
				_logger.Debug("Validating X.509 Client certificate...");
				if (context.Connection.ClientCertificate == null)
				{
					throw new ApplicationException("Client Certificate required for ServiceAuthenticationMode = 'X509'.");
				}
				String clientDN = context.Connection.ClientCertificate.Subject;
				_logger.DebugFormat("...actual DN: [{0}]", clientDN);
				// Wrapping the subject in DistinguishedName lets the configured mappings be
				// compared through IsMatch instead of as raw strings.
				var clientNeutralDn = new DistinguishedName(clientDN);
				_logger.DebugFormat("...neutral DN: [{0}]", clientNeutralDn);
				if (_logger.IsDebugEnabled)
				{
					foreach (var authDnMap in serviceSettings.AuthenticationDNs)
					{
						_logger.DebugFormat("...Authentication DN: [{0}] => [{1}]", authDnMap.First, authDnMap.Second);
					}
				}
				// The first matching entry wins, so the order of AuthenticationDNs decides the
				// user when several mappings match.
				int idx = serviceSettings.AuthenticationDNs.FindIndex(pair => clientNeutralDn.IsMatch(pair.First));
				if (idx < 0)
				{
					throw new ApplicationException("Client Certificate does not match any user mapping.");
				}
				String userName = serviceSettings.AuthenticationDNs[idx].Second;
				_logger.DebugFormat("...Client Certificate matched user [Name={0}]", userName);
				// The one-day expiry exceeds both renewal windows, so in this mode and in
				// Integrated mode the renewal methods return the incoming ticket unchanged.
				authInfo = new AuthenticationInfo(userName, DateTime.UtcNow.AddDays(1));
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Integrated)
			{
				// Relies on the host having authenticated the request already; a missing identity
				// or an empty name is rejected.
				if (context.User == null || context.User.Identity == null || String.IsNullOrEmpty(context.User.Identity.Name))
				{
					throw new ApplicationException("HttpContext.User.Identity.Name required for ServiceAuthenticationMode = 'Integrated'.");
				}
				authInfo = new AuthenticationInfo(context.User.Identity.Name, DateTime.UtcNow.AddDays(1));
			}
			else
			{
				LogicException.Raise("Wrong WebConfig.Settings.Service.AuthenticationMode value.");
			}

			return authInfo;
		}

		/// <summary>
		/// Issues a fresh ticket for the same user with the configured timeout, regardless of how
		/// long the old one had left; an expired old ticket is rejected.
		/// </summary>
		protected String UpdateAuthTicket(String authTicket)
		{
			return CreateTicket(AuthenticateUser(authTicket).Name, DateTime.UtcNow.AddMinutes(WebConfig.Service.AuthenticationTimeout), "");
		}

		#endregion public functions

		#region WebMethods

		
		/// <summary>
		/// Credentials are checked on a repository created for "Administrator". When IsAdminOnly is
		/// set, the user also needs Read on "System.All". Any exception yields a failed
		/// ServiceResult carrying the exception's own message, and authTicket stays empty. Only on
		/// success is a ticket with the configured timeout assigned.
		/// </summary>
		public virtual ServiceResult Login(
			[XmlElement("User")] String user,
			[XmlElement("Password")] String password,
			[XmlElement("AuthTicket")] out String authTicket
		)
		{
			authTicket = "";
			try
			{
				var rep = new IceNetApplicationContext(null).CreateRepository("Administrator");
				IUser u = DatabaseUtils.CheckLogin(rep, user, password);
				if (IceNetConfig.Settings.Authentication.IsAdminOnly)
				{
					rep.CheckAuthorization("System.All", u.Name, AuthorizationLevel.Read);
				}
				authTicket = CreateTicket(u.Name, DateTime.UtcNow.AddMinutes(WebConfig.Service.AuthenticationTimeout), "");
			}
			catch (Exception e)
			{
				_logger.Debug("Login failed: " + e.Message, e);
				return ServiceResultBuilder.CreateServiceResultFailed(e);
			}

			return ServiceResultBuilder.CreateServiceResultPassed();
		}


		#endregion WebMethods

		#region public static functions

		/// <summary>
		/// Mirrors DecryptTicket's mode switch: Aes and Hmac sign with the configured
		/// AuthenticationKey. The other three modes return an empty string because they establish
		/// the user without ticket content.
		/// </summary>
		public static String CreateTicket(
			String userName,
			DateTime expirationTime,
			String data)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.DebugFormat("Creating authentication ticket. User: [{0}], ticket expiration: [UTC={1}].", userName, DateTimeUtils.SerializeUtc(expirationTime));
			}
			String authTicket = null;
			WebConfig.ServiceConfig serviceSettings = WebConfig.Settings.Service;

			if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.None)
			{
				authTicket = "";
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Aes)
			{
				authTicket = CreateAesTicket(userName, expirationTime, data, serviceSettings.AuthenticationKey);
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Hmac)
			{
				authTicket = CreateHmacTicket(userName, expirationTime, data, serviceSettings.AuthenticationKey);
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.X509)
			{
				authTicket = ""; /* no data to sign */
			}
			else if (serviceSettings.AuthenticationMode == WebConfig.ServiceAuthenticationMode.Integrated)
			{
				authTicket = ""; /* no data to sign */
			}
			else
			{
				LogicException.Raise("Wrong WebConfig.Settings.Service.AuthenticationMode value.");
			}

			return authTicket;
		}

		public static String CreateAesTicket(
			String userName,
			DateTime expirationTime,
			String data,
			byte[] aesKey)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.DebugFormat("Creating AES authentication ticket. User: [{0}], ticket expiration: [UTC={1}].", userName, DateTimeUtils.SerializeUtc(expirationTime));
			}
			// Example: user "user1" with empty data becomes "user1|<UTC expiry>|", three fields
			// ending in an empty one. It is encoded as UTF-16 before signing and as URL-safe
			// Base64 afterwards.
			Byte[] strBytes = Encoding.Unicode.GetBytes(userName + "|" + DateTimeUtils.SerializeUtc(expirationTime) + "|" + data);
			return CollectionUtils.ConvertToBase64UrlString(SecurityUtils.AesSign(aesKey, strBytes));
		}

		public static String CreateHmacTicket(
			String userName,
			DateTime expirationTime,
			String data,
			byte[] hmacKey)
		{
			if (_logger.IsDebugEnabled)
			{
				_logger.DebugFormat("Creating HMAC authentication ticket. User: [{0}], ticket expiration: [UTC={1}].", userName, DateTimeUtils.SerializeUtc(expirationTime));
			}
			// The URL variant must match the one DecryptTicket passes to HmacTryVerifyAndDecrypt.
			const SecurityUtils.Base64Variant Base64 = SecurityUtils.Base64Variant.Url;
			return SecurityUtils.HmacEncryptAndSign(hmacKey, Base64, userName, DateTimeUtils.SerializeUtc(expirationTime), data);
		}

		#endregion public static functions

		#region nested classes

		/// <summary>
		/// Result of DecryptTicket: the resolved user name and the UTC expiry that AuthenticateUser
		/// compares with the current time.
		/// </summary>
		public class AuthenticationInfo
		{
			private String _Name;
			// ReSharper disable once InconsistentNaming
			public String Name
			{
				get
				{
					return this._Name;
				}

				set
				{
					this._Name = value;
				}
			}

			private DateTime _Expiration;
			// ReSharper disable once InconsistentNaming
			public DateTime Expiration
			{
				get
				{
					return this._Expiration;
				}

				set
				{
					this._Expiration = value;
				}
			}

			public AuthenticationInfo(String name, DateTime expiration)
			{
				this.Name = name;
				this.Expiration = expiration;
			}
		}

		#endregion nested classes
	}
}
