/*
 * Authenticates web-service callers by user name, using a ticket or a request credential chosen by
 * the configured service authentication mode. Login checks a user name and password against the
 * "Administrator" repository, can also require system-wide administration rights, and returns a
 * ticket from CreateTicket. Later calls pass that ticket to AuthenticateUser, which decodes it
 * with DecryptTicket, rejects an expired one and stores the user in IceNetUserName.
 * AuthenticateUserAndUpdateTicket and UpdateAuthTicket also produce a ticket to send back, which
 * lets a session be extended. Forms, AES and HMAC tickets carry the user and expiry themselves,
 * while X509 and Integrated modes ignore the ticket text, take the user from the current HTTP
 * request and issue an empty ticket.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Xml;
using System.Xml.Serialization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;

namespace RaltaDor.IceNet.Web.Service.TicketBased
{
    public class TicketBasedWebService : IceNetWebService
    {
        /// <summary>
        /// Authenticates first, then decides whether to renew the ticket. The current ticket is
        /// returned unchanged while it still outlasts a full timeout from now; otherwise a new
        /// ticket valid for a full timeout is issued. For example, with a 20-minute timeout at
        /// 12:00, a ticket expiring at 12:30 is kept, and one expiring at 12:15 is replaced by one
        /// expiring at 12:20.
        /// </summary>
        protected void AuthenticateUserAndUpdateTicket(
            string authTicket,
            out string authTicketUpdate)
        {
            AuthenticationInfo authInfo = AuthenticateUser(authTicket);
            DateTime nowPlusOffsetUtc = DateTime.UtcNow.AddMinutes(
                WebConfig.Settings.Service.AuthenticationTimeout);
            // The test is strict, so a ticket expiring exactly at now plus the timeout is
            // reissued. A reissued ticket carries an empty data field.
            if (authInfo.Expiration > nowPlusOffsetUtc)
            {
                authTicketUpdate = authTicket;
            }
            else
            {
                authTicketUpdate = CreateTicket(
                    authInfo.Name,
                    nowPlusOffsetUtc,
                    "");
            }
        }

        /// <summary>
        /// Decodes the ticket, checks its expiry and only then sets IceNetUserName, so code that
        /// reads IceNetUserName must run after this call. A decoding failure and an expired ticket
        /// are each passed to their own ResultBuilder helper.
        /// </summary>
        protected AuthenticationInfo AuthenticateUser(string authTicket)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Authenticating user with ticket...");
            }
            AuthenticationInfo authInfo = null;
            try
            {
                authInfo = DecryptTicket(authTicket);
            }
            catch (Exception e)
            {
                _log.Debug("... authentication failed due to technical reasons.",
                    e);
                ResultBuilder.CreateAuthenticationFailedExceptionAndLog(e);
            }
            DateTime nowUtc = DateTime.UtcNow;
            // Only a strictly earlier expiry counts as expired. In X509 and Integrated modes
            // DecryptTicket sets the expiry one day ahead, so this test cannot fail in those
            // modes.
            if (authInfo.Expiration < nowUtc)
            {
                _log.DebugFormat("... authentication failed: " +
                    "Authentication ticket has expired. " +
                    "User: [{0}], " +
                    "ticket expiration: [{1}], " +
                    "now: [{2}].",
                    authInfo.Name,
                    authInfo.Expiration,
                    nowUtc);
                ResultBuilder.CreateTicketExpiredExceptionAndLog(null,
                    authInfo.Name,
                    authInfo.Expiration);
            }
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("...authenticated by ticket. " +
                    "User: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    authInfo.Name,
                    DateTimeUtils.SerializeUtc(authInfo.Expiration));
            }

            // Records the authenticated user on the base service for the rest of the call.
            IceNetUserName = authInfo.Name;
            return authInfo;
        }

        /// <summary>
        /// Each branch yields a user name and a UTC expiry. Forms, AES and HMAC read both from the
        /// ticket text. X509 and Integrated ignore authTicket and take the user from
        /// HttpContext.Current, so those two branches work only inside an HTTP request.
        /// </summary>
        public static AuthenticationInfo DecryptTicket(
            string authTicket)
        {
            AuthenticationInfo authInfo = null;
            WebConfig.ServiceConfig serviceConfig = WebConfig.Settings.Service;

            if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Forms)
            {
                FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(
                    authTicket);
                authInfo = new AuthenticationInfo(
                    ticket.Name,
                    ticket.Expiration.ToUniversalTime());
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Aes)
            {
                // The AES format matches the one in ServerAuthenticatedWebService: hex text whose
                // verified UTF-16 payload is "user|expiry|data", read by position.
                byte[] authTicketBytes = CollectionUtils.ConvertFromHexString(authTicket);
                byte[] payloadBytes = SecurityUtils.AesVerify(
                    serviceConfig.AuthenticationKey,
                    authTicketBytes);
                if (payloadBytes == null)
                {
                    throw new ApplicationException(
                        "AES ticket could not be verified.");
                }
                string payload = Encoding.Unicode.GetString(payloadBytes);
                String[] payloadSplit = payload.Split('|');
                authInfo = new AuthenticationInfo(
                    payloadSplit[0],
                    DateTimeUtils.ParseUtc(payloadSplit[1]));
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Hmac)
            {
                string[] payloadSplit;
                // An HMAC ticket is URL-safe Base64 text that decodes to an array of fields.
                // Exactly three fields (user, expiry and data, as CreateHmacTicket writes them)
                // must come back, or the ticket is refused. The data field is not used.
                bool success = SecurityUtils.HmacTryVerifyAndDecrypt(
                    serviceConfig.AuthenticationKey,
                    SecurityUtils.Base64Variant.Url,
                    authTicket,
                    out payloadSplit);

                if (!success || payloadSplit.Length != 3)
                {
                    throw new ApplicationException(
                        "HMAC ticket could not be verified.");
                }
                authInfo = new AuthenticationInfo(
                    payloadSplit[0],
                    DateTimeUtils.ParseUtc(payloadSplit[1]));
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.X509)
            {
                HttpContext httpContext = HttpContext.Current;
                _log.Debug("Validating X.509 Client certificate...");
                // The client certificate comes from the TLS handshake of the current request;
                // without one this mode cannot name a user.
                if (!httpContext.Request.ClientCertificate.IsPresent)
                {
                    throw new ApplicationException(
                        "Client Certificate required for " +
                        "ServiceAuthenticationMode = 'X509'.");
                }
                string actual = httpContext.Request.ClientCertificate.Subject;
                _log.DebugFormat("...actual DN: [{0}]", actual);
                // The subject string is parsed into a DistinguishedName so that it is compared
                // with each configured entry through IsMatch rather than by raw text.
                DistinguishedName clientCertDN = new DistinguishedName(actual);
                _log.DebugFormat("...neutral DN: [{0}]", clientCertDN);
                if (_log.IsDebugEnabled)
                {
                    foreach (Pair<DistinguishedName, string> authentication in
                        serviceConfig.AuthenticationDNs)
                    {
                        _log.DebugFormat("...Authentication DN: [{0}] => [{1}]",
                            authentication.First,
                            authentication.Second);
                    }
                }
                // FindIndex returns the first matching mapping, so the order of AuthenticationDNs
                // decides between overlapping entries. The second element of the chosen pair is
                // the user name.
                int authenticationIndex = serviceConfig.AuthenticationDNs.FindIndex(
                    delegate(Pair<DistinguishedName, string> entry)
                    {
                        return clientCertDN.IsMatch(entry.First);
                    });
                if (authenticationIndex < 0)
                {
                    throw new ApplicationException(
                        "Client Certificate does not match any user mapping.");
                }
                string name = serviceConfig.AuthenticationDNs[
                    authenticationIndex].Second;
                _log.DebugFormat("...Client Certificate matched user " +
                    "[Name={0}]",
                    name);
                // There is no ticket to supply an expiry, so one day from now is used; it only has
                // to pass the expiry check in AuthenticateUser.
                authInfo = new AuthenticationInfo(name, DateTime.UtcNow.AddDays(1));
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Integrated)
            {
                HttpContext httpContext = HttpContext.Current;

                // The host must already have authenticated the request. Its identity name becomes
                // the user name, and a missing user, a missing identity or an empty name is
                // refused.
                if (httpContext.User == null ||
                    httpContext.User.Identity == null ||
                    String.IsNullOrEmpty(httpContext.User.Identity.Name))
                {
                    throw new ApplicationException(
                        "HttpContext.User.Identity.Name required for " +
                        "ServiceAuthenticationMode = 'Integrated'.");
                }
                authInfo = new AuthenticationInfo(
                    httpContext.User.Identity.Name,
                    DateTime.UtcNow.AddDays(1));
            }
            else
            {
                ResultBuilder.CreateTechnicalExceptionAndLog(null,
                    "Wrong WebConfig.Settings.Service.AuthenticationMode " +
                        "value.");
            }
            return authInfo;
        }

        /// <summary>
        /// Always reissues the ticket for the full timeout, whatever the old ticket's remaining
        /// lifetime; an expired old ticket is rejected.
        /// </summary>
        protected string UpdateAuthTicket(string authTicket)
        {
            // Besides reissuing, this sets IceNetUserName through AuthenticateUser. The new ticket
            // carries an empty data field.
            AuthenticationInfo authInfo = AuthenticateUser(authTicket);
            return CreateTicket(
                authInfo.Name,
                DateTime.UtcNow.AddMinutes(
                    WebConfig.Settings.Service.AuthenticationTimeout),
                "");
        }

        /// <summary>
        /// Reports failure as a ServiceResult instead of throwing. Bad credentials, missing rights
        /// and ticket errors are all caught, logged at debug level and turned into a failed result,
        /// with authTicket left as the empty string. The XmlElement attributes fix the SOAP element
        /// names User, Password and AuthTicket.
        /// </summary>
        public virtual ServiceResult Login(
            [XmlElement(ElementName = "User")] string user,
            [XmlElement(ElementName = "Password")] string password,
            [XmlElement(ElementName = "AuthTicket")] out string authTicket)
        {
            authTicket = "";
            try
            {
                IDatabaseRepository repository = IceNetHttpApplication.Current.
                    CreateRepository("Administrator");
                IUser logged = DatabaseUtils.CheckLogin(
                    repository,
                    user,
                    password);

                // When sign-in is limited to administrators, the user must hold Administration
                // level on "System.All". Otherwise CheckAuthorization throws, and the catch below
                // turns that into a failed result.
                if (IceNetConfig.Settings.Authentication.IsAdminOnly)
                {
                    repository.CheckAuthorization("System.All",
                        logged.Name,
                        AuthorizationLevel.Administration);
                }
                // The ticket names the user exactly as given in the request, not logged.Name, and
                // lasts one full timeout from now.
                authTicket = CreateTicket(
                    user,
                    DateTime.UtcNow.AddMinutes(
                        WebConfig.Settings.Service.AuthenticationTimeout),
                    "");
            }
            catch (Exception e)
            {
                _log.Debug("Login failed: " + e.Message,
                    e);
                return ServiceResultBuilder.CreateServiceResultFailed(e);
            }
            return ServiceResultBuilder.CreateServiceResultPassed();
        }

        /// <summary>
        /// Builds a ticket in the format of the current mode. X509 and Integrated return an empty
        /// string, because DecryptTicket never reads the ticket text in those modes. The expiry is
        /// stored as given, and the AES and HMAC formats serialize it as UTC, so callers pass a UTC
        /// time.
        /// </summary>
        public static string CreateTicket(
            string userName,
            DateTime expirationTime,
            string data)
        {
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("Creating authentication ticket. " +
                    "User: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    userName,
                    DateTimeUtils.SerializeUtc(expirationTime));
            }
            string authTicket = null;
            WebConfig.ServiceConfig serviceConfig = WebConfig.Settings.Service;

            if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Forms)
            {
                // Version 1, issued at UTC now, not persistent, with data as the user data and the
                // forms cookie path. On decoding, only Name and the expiration converted to UTC
                // are used.
                authTicket = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(
                    1,
                    userName,
                    DateTime.UtcNow,
                    expirationTime,
                    false,
                    data,
                    FormsAuthentication.FormsCookiePath));
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Aes)
            {
                authTicket = CreateAesTicket(
                    userName,
                    expirationTime,
                    data,
                    serviceConfig.AuthenticationKey);
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Hmac)
            {
                authTicket = CreateHmacTicket(
                    userName,
                    expirationTime,
                    data,
                    serviceConfig.AuthenticationKey);
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.X509)
            {
                authTicket = "";
            }
            else if (serviceConfig.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Integrated)
            {
                authTicket = "";
            }
            else
            {
                ResultBuilder.CreateTechnicalExceptionAndLog(null,
                    "Wrong WebConfig.Settings.Service.AuthenticationMode value.");
            }
            return authTicket;
        }

        /// <summary>
        /// Same steps as the AES ticket in ServerAuthenticatedWebService: UTF-16
        /// "user|expiry|data", signed with AesSign and hex-encoded. The user name must not contain
        /// '|', because DecryptTicket splits on it.
        /// </summary>
        public static string CreateAesTicket(
            string userName,
            DateTime expirationTime,
            string data,
            byte[] aesKey)
        {
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("Creating AES authentication ticket. " +
                    "User: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    userName,
                    DateTimeUtils.SerializeUtc(expirationTime));
            }
            byte[] payload = Encoding.Unicode.GetBytes(
                userName + '|' +
                DateTimeUtils.SerializeUtc(expirationTime) + '|' +
                data);
            byte[] payloadSigned = SecurityUtils.AesSign(aesKey, payload);
            return CollectionUtils.ConvertToHexString(payloadSigned);
        }

        /// <summary>
        /// Passes user, UTC expiry and data as three separate fields to HmacEncryptAndSign with
        /// URL-safe Base64, so the ticket can sit in a URL. DecryptTicket's HMAC branch requires
        /// exactly these three fields to come back.
        /// </summary>
        public static string CreateHmacTicket(
            string userName,
            DateTime expirationTime,
            string data,
            byte[] hmacKey)
        {
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("Creating HMAC authentication ticket. " +
                    "User: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    userName,
                    DateTimeUtils.SerializeUtc(expirationTime));
            }
            return SecurityUtils.HmacEncryptAndSign(hmacKey,
                SecurityUtils.Base64Variant.Url,
                new string[] {
                    userName,
                    DateTimeUtils.SerializeUtc(expirationTime),
                    data
                });
        }

        /// <summary>
        /// Carries the user name and UTC expiry that AuthenticateUser checks and that the renewal
        /// methods use to issue a new ticket.
        /// </summary>
        public class AuthenticationInfo
        {
            private string _name;
            private DateTime _expiration;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public DateTime Expiration
            {
                get { return _expiration; }
                set { _expiration = value; }
            }

            public AuthenticationInfo(
                string name,
                DateTime expiration)
            {
                Name = name;
                Expiration = expiration;
            }
        }

        #region Fields

        /// <summary>
        /// Uses the same logger name, "ic.ws", as ServerAuthenticatedWebService.
        /// </summary>
        private static readonly ILogger _log = LoggingUtils.GetLogger("ic.ws");

        #endregion
    }
}
