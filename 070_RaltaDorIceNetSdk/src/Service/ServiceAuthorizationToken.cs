/*
 * Creates, serializes and checks short-lived authorization tokens that bind a user name, a subject
 * and a subject parameter to a UTC expiry. Serialize packs the four fields in a fixed order and
 * signs them with SecurityUtils.HmacEncryptAndSign under the repository's PlatformConfig
 * CommonKey. TryDeserialize reverses this with the same key and positions. CheckAuthorization
 * applies its checks in order: signature and format, user name, expiry, then a caller-supplied
 * subject check.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Platform;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Service
{
    public class ServiceAuthorizationToken
    {
        string mUserName;
        string mSubject;
        string mSubjectParameter;
        DateTime mExpiration;

        private static readonly ILogger mLogger = LoggingUtils.GetLogger("ic.sv.at");

        /// <summary>
        /// Default lifetime is ten minutes from construction.
        /// </summary>
        public ServiceAuthorizationToken(string userName, string subject, string subjectParameter)
            : this(userName, subject, subjectParameter, TimeSpan.FromMinutes(10))
        {
            // empty
        }

        /// <summary>
        /// Turns the relative lifetime into an absolute UTC instant: with TimeSpan.FromMinutes(5)
        /// the token expires five minutes after creation.
        /// </summary>
        public ServiceAuthorizationToken(string userName, string subject, string subjectParameter, TimeSpan expiration)
            : this(userName, subject, subjectParameter, DateTime.UtcNow.Add(expiration))
        {
            // empty
        }

        /// <summary>
        /// expiration is compared against DateTime.UtcNow, and DateTime comparison ignores Kind, so
        /// passing a local time shifts the effective lifetime by the UTC offset.
        /// </summary>
        public ServiceAuthorizationToken(string userName, string subject, string subjectParameter, DateTime expiration)
        {
            UserName = userName;
            Subject = subject;
            SubjectParameter = subjectParameter;
            Expiration = expiration;
        }

        public string UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }

        public string Subject
        {
            get { return mSubject; }
            set { mSubject = value; }
        }

        public string SubjectParameter
        {
            get { return mSubjectParameter; }
            set { mSubjectParameter = value; }
        }

        public DateTime Expiration
        {
            get { return mExpiration; }
            set { mExpiration = value; }
        }

        public string Serialize(IDatabaseRepository pRepository)
        {
            return Serialize(pRepository, this);
        }

        /// <summary>
        /// Subject and parameter must equal the expected values exactly (ordinal ==, and null
        /// matches only null).
        /// </summary>
        public static void CheckAuthorization(IDatabaseRepository pRepository, string tokenText, string userName, string expectedSubject, string expectedSubjectParameter)
        {
            CheckAuthorization(pRepository, tokenText, userName, (subject, subjectParameter) =>
                {
                    if (subject != expectedSubject)
                    {
                        throw new ApplicationException("Authorization failed: invalid token subject.");
                    }
                    if (subjectParameter != expectedSubjectParameter)
                    {
                        throw new ApplicationException("Authorization failed: invalid token subject parameter.");
                    }
                });
        }

        /// <summary>
        /// Throws ApplicationException at the first failed check and returns normally when all
        /// pass; dCheckSubjectAndParameter rejects a token by throwing. An expiry equal to the
        /// current instant still passes because the test is strictly less-than.
        /// </summary>
        public static void CheckAuthorization(IDatabaseRepository pRepository, string tokenText, string userName, Action<string, string> dCheckSubjectAndParameter)
        {
            ServiceAuthorizationToken token;
            if (!TryDeserialize(pRepository, tokenText, out token))
            {
                throw new ApplicationException("Authorization failed: invalid token format or signature.");
            }

            if (token.UserName != userName)
            {
                throw new ApplicationException("Authorization failed: invalid token user name.");
            }

            if (token.Expiration < DateTime.UtcNow)
            {
                throw new ApplicationException("Authorization failed: token expired.");
            }

            dCheckSubjectAndParameter(token.Subject, token.SubjectParameter);
        }

        public static string Serialize(IDatabaseRepository pRepository, ServiceAuthorizationToken token)
        {
            // TryDeserialize reads user, subject, parameter and expiry back from indexes 0 to 3,
            // so this order must not change.
            string[] tokenParts =
            {
                token.UserName,
                token.Subject,
                token.SubjectParameter,
                DateTimeUtils.SerializeUtc(token.Expiration)
            };

            return SecurityUtils.HmacEncryptAndSign(PlatformConfig.Settings[pRepository].CommonKey, SecurityUtils.Base64Variant.Url, tokenParts);
        }

        public static bool TryDeserialize(IDatabaseRepository pRepository, string tokenText, out ServiceAuthorizationToken token)
        {
            mLogger.Debug("Parsing authorization token.");

            token = null;

            string[] tokenParts;
            // Reading CommonKey raises a configuration error when the key is empty, so this method
            // can throw instead of returning false.
            if (!SecurityUtils.HmacTryVerifyAndDecrypt(PlatformConfig.Settings[pRepository].CommonKey, SecurityUtils.Base64Variant.Url, tokenText, out tokenParts))
            {
                mLogger.Debug(" -> HMAC verification of token failed.");
                return false;
            }

            // Exactly four parts are required, matching what Serialize writes.
            if (tokenParts.Length != 4)
            {
                mLogger.Debug(" -> Wrong number of token components.");
                return false;
            }

            DateTime expiration;
            if (!DateTimeUtils.TryParseUtc(tokenParts[3], out expiration))
            {
                mLogger.Debug(" -> Parsing expiration date failed.");
                return false;
            }

            token = new ServiceAuthorizationToken(tokenParts[0], tokenParts[1], tokenParts[2], expiration);
            return true;
        }
    }
}
