/*
 * Issues and checks time-limited tickets that bind a service name to a UTC expiry. The ticket
 * format follows the configured service authentication mode. CreateTicket builds either an ASP.NET
 * Forms authentication ticket or, through CreateAesTicket, an AES-signed payload encoded as hex
 * text. DecryptTicket reverses whichever format the current mode selects and returns an
 * AuthorizationInfo. CheckAuthorization then requires the ticket's service name to equal the
 * called service and its expiry not to have passed. Creating and reading a ticket both use the
 * same configured mode and key, so a ticket only decodes while those settings match the ones it
 * was made with.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using System.Xml.Serialization;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.Service.ServerAuthenticated
{
    /// <summary>
    /// Base for services that guard their calls with CheckAuthorization. That method is protected,
    /// so only derived services can call it, while the static ticket helpers need no instance.
    /// </summary>
    [Obsolete]
    public class ServerAuthenticatedWebService : IceNetWebService
    {
        /// <summary>
        /// Returns normally only when the ticket decodes, names this service and has not expired;
        /// otherwise it throws ApplicationException. Any exception from decoding, such as a
        /// malformed or wrongly signed ticket, is wrapped so callers see one failure type, with the
        /// original kept as the inner exception.
        /// </summary>
        protected void CheckAuthorization(string serviceName, string authTicket)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Authorizing ticket...");
            }
            AuthorizationInfo authorization = null;
            try
            {
                authorization = DecryptTicket(authTicket);
            }
            catch (Exception e)
            {
                _log.Debug("... authorization failed due to technical reasons.",
                    e);
                throw new ApplicationException("Authentication for service [" +
                    serviceName + "] failed.",
                    e);
            }
            DateTime nowUtc = DateTime.UtcNow;
            // The comparison is ordinal and case-sensitive, so a ticket made for "Orders" is
            // rejected by a service called "orders".
            if (authorization.ServiceName != serviceName)
            {
                _log.DebugFormat("... authorization failed: " +
                    "Authentication ticket has wrong service name. " +
                    "Service: [{0}], " +
                    "ticket service: [{1}].",
                    serviceName,
                    authorization.ServiceName);
                throw new ApplicationException("Authentication for service [" +
                    serviceName + "] failed: " +
                    "invalid service name in authentication ticket.");
            }
            // Both ticket formats yield a UTC expiry, so it is compared with UTC now. Only a
            // strictly earlier expiry fails, so a ticket that expires exactly now still passes.
            if (authorization.Expiration < nowUtc)
            {
                _log.DebugFormat("... authorization failed: " +
                    "Authorization ticket has expired. " +
                    "Service: [{0}], " +
                    "ticket expiration: [{1}], " +
                    "now: [{2}].",
                    serviceName,
                    authorization.Expiration,
                    nowUtc);
                throw new ApplicationException("Authentication for service [" +
                    serviceName + "] has expired.");
            }
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("...authorized by ticket. " +
                    "Service: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    serviceName,
                    DateTimeUtils.SerializeUtc(authorization.Expiration));
            }
        }

        /// <summary>
        /// Decodes according to the current AuthenticationMode. A Forms ticket carries the service
        /// name in Name, and its expiration is converted to UTC. An AES ticket is hex text whose
        /// verified payload is the UTF-16 string "service|expiry|data"; only the first two fields
        /// are read, and the data field is dropped.
        /// </summary>
        public static AuthorizationInfo DecryptTicket(string authTicket)
        {
            AuthorizationInfo authInfo = null;
            if (WebConfig.Settings.Service.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Forms)
            {
                FormsAuthenticationTicket ticket =
                        FormsAuthentication.Decrypt(authTicket);
                authInfo = new AuthorizationInfo(
                    ticket.Name,
                    ticket.Expiration.ToUniversalTime());
            }
            else if (WebConfig.Settings.Service.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Aes)
            {
                byte[] authTicketBytes = CollectionUtils.ConvertFromHexString(authTicket);
                byte[] payloadBytes = SecurityUtils.AesVerify(
                    WebConfig.Settings.Service.AuthenticationKey,
                    authTicketBytes);
                // AesVerify returns null when the signed bytes do not verify under the configured
                // key, and such a ticket is refused.
                if (payloadBytes == null)
                {
                    throw new ApplicationException(
                        "AES ticket could not be verified.");
                }
                string payload = Encoding.Unicode.GetString(payloadBytes);
                // Fields are taken by position, so the service name must not contain '|'. For
                // example, a name "a|b" would yield "a" as the service and hand "b" to ParseUtc as
                // the expiry.
                String[] payloadSplit = payload.Split('|');
                authInfo = new AuthorizationInfo(
                    payloadSplit[0],
                    DateTimeUtils.ParseUtc(payloadSplit[1]));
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
        /// The expiry is stored as given, and the AES branch serializes it as UTC, so callers pass
        /// a UTC time. The Forms ticket is version 1, issued at UTC now, not persistent, carries
        /// data as its user data, and uses the forms cookie path.
        /// </summary>
        public static string CreateTicket(
            string serviceName,
            DateTime expirationTime,
            string data)
        {
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("Creating authorization ticket. " +
                    "Service: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    serviceName,
                    DateTimeUtils.SerializeUtc(expirationTime));
            }
            string ticket = null;
            if (WebConfig.Settings.Service.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Forms)
            {
                ticket = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(
                    1,
                    serviceName,
                    DateTime.UtcNow,
                    expirationTime,
                    false,
                    data,
                    FormsAuthentication.FormsCookiePath));
            }
            else if (WebConfig.Settings.Service.AuthenticationMode ==
                WebConfig.ServiceAuthenticationMode.Aes)
            {
                ticket = CreateAesTicket(
                    serviceName,
                    expirationTime,
                    data,
                    WebConfig.Settings.Service.AuthenticationKey);
            }
            else
            {
                ResultBuilder.CreateTechnicalExceptionAndLog(null,
                    "Wrong WebConfig.Settings.Service.AuthenticationMode value.");
            }
            return ticket;
        }

        /// <summary>
        /// Joins service name, UTC expiry and data with '|' and encodes the text as UTF-16. The
        /// bytes are signed with the given key through AesSign, and the result is hex-encoded so it
        /// can travel as plain text. DecryptTicket's AES branch undoes these steps in reverse
        /// order. The key is a parameter, so a ticket can be made for a key other than the
        /// configured one.
        /// </summary>
        public static string CreateAesTicket(
            string serviceName,
            DateTime expirationTime,
            string data,
            byte[] aesKey)
        {
            if (_log.IsDebugEnabled)
            {
                _log.DebugFormat("Creating AES authorization ticket. " +
                    "Service: [{0}], " +
                    "ticket expiration: [UTC={1}].",
                    serviceName,
                    DateTimeUtils.SerializeUtc(expirationTime));
            }
            byte[] payload = Encoding.Unicode.GetBytes(
			    serviceName + '|' +
			    DateTimeUtils.SerializeUtc(expirationTime) + '|' +
			    data);
            byte[] payloadSigned = SecurityUtils.AesSign(aesKey, payload);
            return CollectionUtils.ConvertToHexString(payloadSigned);
        }

        /// <summary>
        /// Holds the two ticket fields that CheckAuthorization tests; a ticket's data field is not
        /// kept.
        /// </summary>
        public class AuthorizationInfo
        {
            private string _serviceName;
            private DateTime _expiration;

            public string ServiceName
            {
                get { return _serviceName; }
                set { _serviceName = value; }
            }

            public DateTime Expiration
            {
                get { return _expiration; }
                set { _expiration = value; }
            }

            public AuthorizationInfo(
                string serviceName,
                DateTime expiration)
            {
                ServiceName = serviceName;
                Expiration = expiration;
            }
        }

        #region Fields

        /// <summary>
        /// Uses the same logger name, "ic.ws", as TicketBasedWebService.
        /// </summary>
        private static readonly ILogger _log = LoggingUtils.GetLogger("ic.ws");

        #endregion
    }
}
