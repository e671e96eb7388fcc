using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;

using NLog;

using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

using XmlElement = System.Xml.XmlElement;


namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Security related functions
    /// </summary>
    public static class SecurityUtils
    {
        /// <summary>
        /// One logger shared by every method of this static class, created when the type is first
        /// initialised.
        /// </summary>
        internal readonly static RaltaDor.IceNet.Core.Runtime.ILogger Logger = LoggingUtils.GetLogger(
            "ic.sc.ut"
            );

        /// <summary>
        /// Binds this class to the "net.security" section. When the section is absent, Load leaves
        /// Protocol at its default of 0, which ConfigureNetSecurity treats as nothing to apply.
        /// </summary>
        [ConfigComponent(
            Section = "net.security",
            IsValidWithDefault = true
            )]
        private class HiddenConfig : XmlConfigBase<HiddenConfig>
        {
            /// <summary>
            /// Zero is both the unset value and SecurityProtocolType.SystemDefault, so the two
            /// cannot be told apart after loading.
            /// </summary>
            public SecurityProtocolType Protocol;


            protected override void  Load()
            {
                IceNetConfig.ComponentConfigXml cXml;
                // Protocol is only assigned when the section exists. Otherwise it keeps the field
                // default.
                if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(
                        HiddenConfig.SectionName,
                        out cXml))
                {
                    XmlElement xeConfig = cXml.ConfigXml;
                    // SecurityProtocolType is a flags enum. The parsed value replaces the process
                    // setting as a whole, and no flags are added to it.
                    Protocol = CollectionUtils.ParseEnum<SecurityProtocolType>(
                        XmlUtils.GetRequiredAttribute(xeConfig, "protocol"),
                        false
                        );
                }
            }
        }


        /// <summary>
        /// Writes a security log message
        /// </summary>
        /// <param name="message"></param>
        public static void Log(string message)
        {
            SecurityUtilsImpl.Log(message);
        }

        /// <summary>
        /// Writes a formatted security log message
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void Log(string format, params object[] args)
        {
            SecurityUtilsImpl.Log(format, args);
        }

        /// <summary>
        /// Writes a critical security log message
        /// </summary>
        /// <param name="message"></param>
        public static void LogCritical(string message)
        {
            SecurityUtilsImpl.LogCritical(message);
        }

        /// <summary>
        /// Writes a formatted critical security log message
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public static void LogCritical(string format, params object[] args)
        {
            SecurityUtilsImpl.LogCritical(format, args);
        }


        /// <summary>
        /// Configure Net Security Protocol according to the "net.security" configuration entry. If no configuration is there, default settings will be used
        /// </summary>
        public static void ConfigureNetSecurity()
        {
            Logger.Info("Configuring Net Security Protocol...");
            try
            {
                // The "F" format writes flags as a name list, for example "Tls, Tls11, Tls12", so
                // before and after values can be compared in the log.
                Logger.DebugFormat(
                    "--> Pre-configuration settings: [{0:F}]",
                    ServicePointManager.SecurityProtocol
                    );
                // Reading Settings may fail on a malformed section. The catch below logs that
                // failure and rethrows it.
                var cfg = HiddenConfig.Settings.Protocol;
                // An explicit SystemDefault in the config is also 0, so it leaves
                // ServicePointManager untouched just like a missing section.
                if (cfg == 0)
                {
                    Logger.Debug("--> No configuration available.");
                    return;
                }

                Logger.DebugFormat(
                    "--> Configuration data: [{0:F}]",
                    cfg
                    );
                // ServicePointManager.SecurityProtocol is process-wide and affects every later
                // outgoing connection in the AppDomain. The assignment overwrites the old flags,
                // so configuring only Tls12 turns off Tls11 if it was on before.
                ServicePointManager.SecurityProtocol = cfg;
                Logger.DebugFormat(
                    "--> Post-configuration settings: [{0:F}]",
                    ServicePointManager.SecurityProtocol
                    );
            }
            catch (Exception e)
            {
                Logger.ErrorFormat(
                    e,
                    "Configuring Net Security Protocol failed: {0}]",
                    e.Message
                    );
                // Rethrowing with a bare throw keeps the original stack trace. The caller learns
                // the setting was not applied instead of carrying on with the previous protocols.
                throw;
            }
        }

        /// <summary>
        /// Compute SHA1 hash for an array of bytes
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] ComputeSha1Hash(this byte[] value)
        {
            // This wrapper adds no argument checks, so a null array reaches SecurityUtilsImpl as
            // is.
            return SecurityUtilsImpl.ComputeSha1Hash(value);
        }

        /// <summary>
        /// Compute SHA1 hash for a stream
        /// </summary>
        /// <param name="inputStream"></param>
        /// <returns></returns>
        public static byte[] ComputeSha1Hash(this Stream inputStream)
        {
            // The stream is handed over as is. Its position is neither reset here nor afterwards.
            return SecurityUtilsImpl.ComputeSha1Hash(inputStream);
        }

        /// <summary>
        /// Compute SHA256 hash for an array of bytes
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] ComputeSha256Hash(byte[] value)
        {
            return SecurityUtilsImpl.ComputeSha256Hash(value);
        }


        // - Minima password-based authentication
        /// <summary>
        /// Minima password-based authentication
        /// Hash a password: returns a 'password representation', consisting
        /// of strings '*pwdHash 'and '*pwdSalt'.
        /// NOTE: This function should be used at the generation of the password,
        /// not during authentication.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="pwdHash"></param>
        /// <param name="pwdSalt"></param>
        public static void HashPassword(string password, out string pwdHash, out string pwdSalt)
        {
            // Both outputs must be stored together. ValidatePassword needs the hash and the salt
            // produced by the same call.
            SecurityUtilsImpl.HashPassword(password, out pwdHash, out pwdSalt);
        }


        ///<summary>
        /// Minima password-based authentication
        /// Validate a password: determines whether the 'password'
        /// matches with the password representation '*pwdHash, *pwdSalt'
        /// (returned by 'PasswordHash').
        /// NOTE: the plaintext password is not stored anywhere, this is the only
        /// way to 'verify' a user provided password value...
        /// </summary>
        /// <param name="password"></param>
        /// <param name="pwdHash"></param>
        /// <param name="pwdSalt"></param>
        public static bool ValidatePassword(string password, string pwdHash, string pwdSalt)
        {
            // Pass pwdHash and pwdSalt exactly as HashPassword returned them. A mismatched pair
            // cannot validate the original password.
            return SecurityUtilsImpl.ValidatePassword(password, pwdHash, pwdSalt);
        }


        //		Generate the RSA keypair
        //		Returns: a string ('xmlString')
        //		NOTE: the keypair is returned in XML format. It's the public/private keypair
        //		*within one single document*.
        ///<summary>
        /// Generate the RSA keypair
        /// Returns: a string ('xmlString')
        /// NOTE: the keypair is returned in XML format. It's the public/private keypair
        /// *within one single document*.
        /// 
        /// KeySize is 2048 bits
        /// </summary>
        public static string RsaCreatePrivateKey()
        {
            // Per the summary, the key size is 2048 bits. The returned XML holds the private part,
            // so it must be kept as secret as the key itself.
            return SecurityUtilsImpl.RsaCreatePrivateKey();
        }

        ///<summary>
        /// Generate the RSA keypair
        /// Returns: a string ('xmlString')
        /// NOTE: the keypair is returned in XML format. It's the public/private keypair
        /// *within one single document*.
        /// 
        /// KeySize is 2048 bits
        /// </summary>
        [Obsolete]
        public static string RsaCreatePrivateKey(bool useCspUserKeyStore)
        {
            // The useCspUserKeyStore flag is not passed on, so this behaves exactly like
            // RsaCreatePrivateKey().
            return SecurityUtilsImpl.RsaCreatePrivateKey();
        }

        /// <summary>
        /// Generate the RSA keypair
        /// Returns: a string ('xmlString')
        /// NOTE: the keypair is returned in XML format. It's the public/private keypair
        /// *within one single document*.
        /// </summary>
        public static string RsaCreatePrivateKey(int keySize)
        {
            // keySize goes to the implementation unchecked. Valid RSA sizes are decided there.
            return SecurityUtilsImpl.RsaCreatePrivateKey(keySize);
        }

        /// <summary>
        /// Generate the RSA keypair
        /// Returns: a string ('xmlString')
        /// NOTE: the keypair is returned in XML format. It's the public/private keypair
        /// *within one single document*.
        /// </summary>
        [Obsolete]
        public static string RsaCreatePrivateKey(int keySize, bool useCspUserKeyStore)
        {
            // The useCspUserKeyStore flag is not passed on, so this behaves exactly like
            // RsaCreatePrivateKey(keySize).
            return SecurityUtilsImpl.RsaCreatePrivateKey(keySize);
        }

        // Build a 'public' key from the 'private' key value ('keyPair')
        // -> 'PublicKey:NKe'
        /// Build a 'public' key from the 'private' key value ('keyPair')
        /// -> 'PublicKey:NKe'
        public static string RsaGetPublicKey(string xmlRsaKeyPair)
        {
            // Takes the XML key pair from RsaCreatePrivateKey. The result carries only the public
            // part and can be handed out for verification and encryption.
            return SecurityUtilsImpl.RsaGetPublicKey(xmlRsaKeyPair);
        }


        //		Create -> Signature
        //			Create a string signature (encoded for use in URIs)
        //			for a content array using the 'keyPair' key
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary>
        /// Create -> Signature
        /// 	Create a string signature (encoded for use in URIs)
        /// 	for a content array using the 'keyPair' key
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        /// </summary>
        /// <param name="keyPair"></param>
        /// <param name="content"></param>
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, byte[] aSubject)
        {
            // No hash or padding argument is given here, so the implementation's defaults apply.
            // Verification must use the matching overload of RsaVerifyDigitalSignature.
            return SecurityUtilsImpl.RsaCreateDigitalSignature(xmlRsaKeyPair, aSubject);
        }

        //		Create -> Signature
        //			Create a string signature (encoded for use in URIs)
        //			for a content array using the 'keyPair' key
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary>
        /// Create -> Signature
        /// 	Create a string signature (encoded for use in URIs)
        /// 	for a content array using the 'keyPair' key
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        /// </summary>
        /// <param name="keyPair"></param>
        /// <param name="content"></param>
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, byte[] aSubject)
        {
            // An out-of-range signingHash, such as (RsaSigningHash)2, throws in _ToImpl before any
            // signing starts.
            return SecurityUtilsImpl.RsaCreateDigitalSignature(xmlRsaKeyPair, signingHash._ToImpl(), aSubject);
        }

        //		Create -> Signature
        //			Create a string signature (encoded for use in URIs)
        //			for a content array using the 'keyPair' key
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary>
        /// Create -> Signature
        /// 	Create a string signature (encoded for use in URIs)
        /// 	for a content array using the 'keyPair' key
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        /// </summary>
        /// <param name="keyPair"></param>
        /// <param name="content"></param>
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, RsaPadding padding, byte[] aSubject)
        {
            // Arguments are evaluated left to right. An invalid signingHash is therefore reported
            // before an invalid padding.
            return SecurityUtilsImpl.RsaCreateDigitalSignature(xmlRsaKeyPair, signingHash._ToImpl(), padding._ToImpl(), aSubject);
        }

        //		Create -> Signature
        //			Create a string signature (encoded for use in URIs)
        //			for an 'xmlSubject' element using the 'keyPair' key
        //
        //		Description: signs 'xmlSubject' *including the element itself*
        //
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary>
        /// Create -> Signature
        /// 	Create a string signature (encoded for use in URIs)
        /// 	for an 'xmlSubject' element using the 'keyPair' key
        /// Description: signs 'xmlSubject' *including the element itself*
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        /// </summary>
        /// <param name="keyPair"></param>
        /// <param name="xmlSubject"></param>
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, XmlElement xeSubject)
        {
            // The element itself is part of the signed content, not only its children. Verifying
            // only the inner content will not match.
            return SecurityUtilsImpl.RsaCreateDigitalSignature(xmlRsaKeyPair, xeSubject);
        }

        /// <summary>
        /// Create a string signature (base64 encoded) for an 'xmlSubject' element using the 'keyPair' key
        /// Description: signs 'xmlSubject' *including the element itself*
        /// </summary>
        /// <param name="xmlRsaKeyPair"></param>
        /// <param name="signingHash"></param>
        /// <param name="xeSubject"></param>
        /// <returns></returns>
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, XmlElement xeSubject)
        {
            // The same element rule applies as in the overload without signingHash. Only the hash
            // choice differs.
            return SecurityUtilsImpl.RsaCreateDigitalSignature(xmlRsaKeyPair, signingHash._ToImpl(), xeSubject);
        }


        //		Verify Signature <- bool
        //			Verify that a string signature (signatureBase64) is a valid
        //			signature for 'content', using the 'publicKey'
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary
        /// Verify Signature <- bool
        /// 	Verify that a string signature (signatureBase64) is a valid
        /// 	signature for 'content', using the 'publicKey'
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="content"></param>
        /// <param name="signatureBase64"></param>
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, byte[] aSubject, string signatureBase64)
        {
            // Verification must use the same hash and padding that signed the data. Pair this
            // overload with RsaCreateDigitalSignature(string, byte[]).
            return SecurityUtilsImpl.RsaVerifyDigitalSignature(xmlRsaPublicKey, aSubject, signatureBase64);
        }

        ///<summary
        /// Verify Signature <- bool
        /// 	Verify that a string signature (signatureBase64) is a valid
        /// 	signature for 'content', using the 'publicKey'
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="content"></param>
        /// <param name="signatureBase64"></param>
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, byte[] aSubject, string signatureBase64)
        {
            // signingHash must match the value used in RsaCreateDigitalSignature. An out-of-range
            // value throws in _ToImpl rather than returning false.
            return SecurityUtilsImpl.RsaVerifyDigitalSignature(
                xmlRsaPublicKey,
                signingHash._ToImpl(),
                aSubject,
                signatureBase64);
        }

        ///<summary
        /// Verify Signature <- bool
        /// 	Verify that a string signature (signatureBase64) is a valid
        /// 	signature for 'content', using the 'publicKey'
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="content"></param>
        /// <param name="signatureBase64"></param>
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, RsaPadding padding, byte[] aSubject, string signatureBase64)
        {
            // Both hash and padding must match the signer's choice. Signing with Pss and checking
            // with Default uses different schemes.
            return SecurityUtilsImpl.RsaVerifyDigitalSignature(
                xmlRsaPublicKey,
                signingHash._ToImpl(),
                padding._ToImpl(),
                aSubject,
                signatureBase64);
        }

        //		Verify Signature <- bool
        //			Verify that a string signature (signatureBase64) is a valid
        //			signature for an 'xmlSubject' element, using the 'publicKey'
        //
        //		Description: decode the 'signatureBase64' and Verify it against the 'xmlSubject'
        //			*including the element itself*
        //
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary
        /// Verify Signature <- bool
        /// 	Verify that a string signature (signatureBase64) is a valid
        /// 	signature for an 'xmlSubject' element, using the 'publicKey'
        /// Description: decode the 'signatureBase64' and Verify it against the 'xmlSubject'
        /// 	*including the element itself*
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="xmlSubject"></param>
        /// <param name="signatureBase64"></param>
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, XmlElement xeSubject, string signatureBase64)
        {
            // The whole element, including its own tag, must be identical to what was signed.
            return SecurityUtilsImpl.RsaVerifyDigitalSignature(xmlRsaPublicKey, xeSubject, signatureBase64);
        }

        //		Verify Signature <- bool
        //			Verify that a string signature (signatureBase64) is a valid
        //			signature for an 'xmlSubject' element, using the 'publicKey'
        //
        //		Description: decode the 'signatureBase64' and Verify it against the 'xmlSubject'
        //			*including the element itself*
        //
        //		signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///<summary
        /// Verify Signature <- bool
        /// 	Verify that a string signature (signatureBase64) is a valid
        /// 	signature for an 'xmlSubject' element, using the 'publicKey'
        /// Description: decode the 'signatureBase64' and Verify it against the 'xmlSubject'
        /// 	*including the element itself*
        /// signatureBase64: Base64 text with '/' replaced by '+' and '=' removed (for use in URIs)
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="xmlSubject"></param>
        /// <param name="signatureBase64"></param>
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, XmlElement xeSubject, string signatureBase64)
        {
            // The hash must match the one given to RsaCreateDigitalSignature for this element.
            return SecurityUtilsImpl.RsaVerifyDigitalSignature(xmlRsaPublicKey, signingHash._ToImpl(), xeSubject, signatureBase64);
        }

        /// <summary>
        /// Maps case by case instead of casting, so reordering either enum cannot silently change
        /// the meaning. The initial value only satisfies definite assignment, because every path
        /// either overwrites it or throws.
        /// </summary>
        private static SecurityUtilsImpl.RsaSigningHash _ToImpl(this RsaSigningHash signingHash)
        {
            var signingHashImpl = SecurityUtilsImpl.RsaSigningHash.Sha1;
            switch(signingHash)
            {
                case RsaSigningHash.Sha1:
                    signingHashImpl = SecurityUtilsImpl.RsaSigningHash.Sha1;
                    break;
                case RsaSigningHash.Sha256:
                    signingHashImpl = SecurityUtilsImpl.RsaSigningHash.Sha256;
                    break;
                default:
                    // Reached by a cast integer outside the enum, for example (RsaSigningHash)7.
                    throw ExceptionUtils.CreateFatalError("Invalid SigningHash value.");
            }

            return signingHashImpl;
        }

        /// <summary>
        /// Same mapping rule as for the signing hash. A new RsaPadding member needs its own case
        /// here, or it throws.
        /// </summary>
        private static SecurityUtilsImpl.RsaPadding _ToImpl(this RsaPadding padding)
        {
            var paddingImpl = RaltaDor.IceNet.CoreImpl.Sdk.SecurityUtilsImpl.RsaPadding.Default;
            switch(padding)
            {
                case RsaPadding.Default:
                    paddingImpl = RaltaDor.IceNet.CoreImpl.Sdk.SecurityUtilsImpl.RsaPadding.Default;
                    break;
                case RsaPadding.Pss:
                    paddingImpl = RaltaDor.IceNet.CoreImpl.Sdk.SecurityUtilsImpl.RsaPadding.Pss;
                    break;
                default:
                    throw ExceptionUtils.CreateFatalError("Invalid RsaPadding value.");
            }

            return paddingImpl;
        }


        // - Asymmetric encryption (RSA) is used for the content encryption,
        //		not the actual passing of session key (to protect against
        //		deciphering of sniffed communication)
        //		see: "Hybrid Cryptosystems" @ wikipedia
        //		http://en.wikipedia.org/wiki/Hybrid_Cryptosystem
        ///<summary>
        /// Asymmetric encryption (RSA) is used for the content encryption,
        /// 	not the actual passing of session key (to protect against
        /// 	deciphering of sniffed communication)
        /// see: "Hybrid Cryptosystems" @ wikipedia
        ///		http://en.wikipedia.org/wiki/Hybrid_Cryptosystem
        ///</summary>
        /// <param name="publicKey"></param>
        /// <param name="content"></param>
        public static byte[] RsaEncrypt(string xmlRsaPublicKey, byte[] aContent)
        {
            // Plain RSA only accepts input shorter than the key modulus, which is under 256 bytes
            // for a 2048-bit key, whatever padding the implementation adds.
            return SecurityUtilsImpl.RsaEncrypt(xmlRsaPublicKey, aContent);
        }

        // - RSA content decryption
        // keyPair: KeyPair:RSAPrivate
        ///<summary>
        /// RSA content decryption
        /// keyPair: KeyPair:RSAPrivate
        ///</summary>
        /// <param name="keyPair"></param>
        /// <param name="contentEncrypted"></param>
        public static byte[] RsaDecrypt(string xmlRsaPrivateKey, byte[] aContentEncrypted)
        {
            // Needs the private key XML. The public key from RsaGetPublicKey cannot decrypt.
            return SecurityUtilsImpl.RsaDecrypt(xmlRsaPrivateKey, aContentEncrypted);
        }

        //		Create a new random AES key
        ///<summary>
        /// Create a new random AES key
        ///</summary>
        public static byte[] AesCreateKey()
        {
            // Returns the raw bytes for the byte[] overloads.
            return SecurityUtilsImpl.AesCreateKey();
        }

        /// <summary>
        /// Create an AES key, the encoded version of a random AES key
        /// </summary>
        public static string AesCreateKeyString()
        {
            // Returns the encoded form for the string-key overloads. Do not pass it where a byte[]
            // key is expected.
            return SecurityUtilsImpl.AesCreateKeyString();
        }


        //		Symmetric encryption (AES)
        //		- 'aKey' is a session key, shared by both parties. Note that this
        //			protocol does not enforce session key exchange (a session key can
        //			be permanent). This freedom allows for the reverse proxy implementation
        //			use a single session key for each proxied service instance.
        //			Session keys should be changed frequently, the actual length of the
        //			session should be based on the purpose of the communication as tradeoff
        //			between security and performance. Small session lengths make the
        //			decryption attack difficult as the actual keystream is limited (and
        //			probably unused on the sniffer's side)
        //		preFields and postFields is used to ensure time-liveness. It incorporates
        //			the responsibility to extract and verify the time-liveness information
        //			within the application protocol. Clock skew must stay between
        ///<summary>
        /// Symmetric encryption (AES)
        ///  - 'aKey' is a session key, shared by both parties. Note that this
        ///		protocol does not enforce session key exchange (a session key can
        ///		be permanent). This freedom allows for the reverse proxy implementation
        ///		use a single session key for each proxied service instance.
        ///		Session keys should be changed frequently, the actual length of the
        ///		session should be based on the purpose of the communication as tradeoff
        ///		between security and performance. Small session lengths make the
        ///		decryption attack difficult as the actual keystream is limited (and
        ///		probably unused on the sniffer's side)
        /// 	preFields and postFields is used to ensure time-liveness. It incorporates
        /// 	the responsibility to extract and verify the time-liveness information
        ///		within the application protocol. Clock skew must stay between
        ///</summary>
        /// <param name="aKey"></param>
        /// <param name="contentRaw"></param>
        /// <param name="contentEncrypted"></param>
        public static byte[] AesEncrypt(byte[] aKey, byte[] aData)
        {
            return SecurityUtilsImpl.AesEncrypt(aKey, aData);
        }

        /// <summary>
        /// Symmetric encryption (AES). 'aKey' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string AesEncrypt(byte[] aKey, params string[] aFields)
        {
            // Output uses Base64Variant.Default. Decrypt with the same variant.
            return AesEncrypt(aKey, Base64Variant.Default, aFields);
        }

        /// <summary>
        /// Symmetric encryption (AES). 'aKey' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="resultFormat"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string AesEncrypt(byte[] aKey, Base64Variant resultFormat, params string[] aFields)
        {
            // An out-of-range resultFormat throws in _ToImpl before any encryption.
            return SecurityUtilsImpl.AesEncrypt(aKey, resultFormat._ToImpl(), aFields);
        }


        /// <summary>
        /// Symmetric encryption (AES). 'key' is an encoded session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string AesEncrypt(string key, params string[] aFields)
        {
            // Output uses Base64Variant.Default, and key is the encoded string from
            // AesCreateKeyString.
            return AesEncrypt(key, Base64Variant.Default, aFields);
        }

        /// <summary>
        /// Symmetric encryption (AES). 'key' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="resultFormat"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string AesEncrypt(string key, Base64Variant resultFormat, params string[] aFields)
        {
            // The key string is handed over unparsed. Its format is checked by the implementation.
            return SecurityUtilsImpl.AesEncrypt(key, resultFormat._ToImpl(), aFields);
        }

        // - Symmetric decryption (AES)
        //		output format:
        //			------------- not encrypted part ------------			---------- encrypted part
        //			Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        ///<summary>
        /// Symmetric decryption (AES)
        /// 	output format:
        /// 		------------- not encrypted part ------------			---------- encrypted part
        /// 		Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        ///</summary>
        /// <param name="aKey"></param>
        /// <param name="aContentEncrypted"></param>
        /// <returns></returns>
        public static byte[] AesDecrypt(byte[] aKey, byte[] aData)
        {
            // The byte[] counterpart of AesEncrypt(byte[], byte[]), which takes the same key
            // bytes.
            return SecurityUtilsImpl.AesDecrypt(aKey, aData);
        }

        /// <summary>
        /// Symmetric decryption (AES)
        /// 	output format:
        /// 		------------- not encrypted part ------------			---------- encrypted part
        /// 		Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="encodedData"></param>
        /// <returns></returns>
        public static string[] AesDecrypt(byte[] aKey, string encodedData)
        {
            // Assumes Base64Variant.Default. Data produced with the Url variant needs the overload
            // that takes inputFormat.
            return AesDecrypt(aKey, Base64Variant.Default, encodedData);
        }

        /// <summary>
        /// Symmetric decryption (AES)
        /// 	output format:
        /// 		------------- not encrypted part ------------			---------- encrypted part
        /// 		Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="inputFormat"></param>
        /// <param name="encodedData"></param>
        /// <returns></returns>
        public static string[] AesDecrypt(byte[] aKey, Base64Variant inputFormat, string encodedData)
        {
            // inputFormat must equal the resultFormat that was used when encrypting.
            return SecurityUtilsImpl.AesDecrypt(aKey, inputFormat._ToImpl(), encodedData);
        }


        /// <summary>
        /// Symmetric decryption (AES)
        /// 	output format:
        /// 		------------- not encrypted part ------------			---------- encrypted part
        /// 		Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        /// </summary>
        /// <param name="key"></param>
        /// <param name="encodedData"></param>
        /// <returns></returns>
        public static string[] AesDecrypt(string key, string encodedData)
        {
            // Assumes Base64Variant.Default and an encoded key string.
            return AesDecrypt(key, Base64Variant.Default, encodedData);
        }

        /// <summary>
        /// Symmetric decryption (AES)
        /// 	output format:
        /// 		------------- not encrypted part ------------			---------- encrypted part
        /// 		Base64IV[&Base64IV(fields)]+ - Base64HMAC(content) & EncodedByte4Array(decrypt(key, IV[, IV(fields)]+ & encoded(fields)))
        /// </summary>
        /// <param name="key"></param>
        /// <param name="inputFormat"></param>
        /// <param name="encodedData"></param>
        /// <returns></returns>
        public static string[] AesDecrypt(string key, Base64Variant inputFormat, string encodedData)
        {
            // Both the key encoding and inputFormat must match what AesEncrypt used.
            return SecurityUtilsImpl.AesDecrypt(key, inputFormat._ToImpl(), encodedData);
        }

        // DEPRECATED: use Hmac methods instead
        // - Symmetric signature (AES)
        ///<summary>
        /// DEPRECATED: use Hmac methods instead
        /// Symmetric signature (AES)
        ///</summary>
        /// <param name="aKey"></param>
        /// <param name="aData"></param>
        /// <returns></returns>
        [Obsolete("Use HMAC methods instead.")]
        public static byte[] AesSign(byte[] aKey, byte[] aData)
        {
            // Kept only for existing callers. New code uses HmacEncryptAndSign.
            return SecurityUtilsImpl.AesSign(aKey, aData);
        }

        // - Symmetric signature check (AES)
        ///<summary>
        /// Symmetric signature check (AES)
        ///</summary>
        /// <param name="aKey"></param>
        /// <param name="aData"></param>
        /// <returns></returns>
        [Obsolete("Use HMAC methods instead.")]
        public static byte[] AesVerify(byte[] aKey, byte[] aData)
        {
            // Pairs only with AesSign. Data signed through the Hmac methods does not go through
            // this call.
            return SecurityUtilsImpl.AesVerify(aKey, aData);
        }


        /// <summary>
        /// Create a key of the desired Hamc method
        /// </summary>
        /// <returns></returns>
        public static byte[] HmacCreateKey()
        {
            // Raw key bytes for the byte[] Hmac overloads.
            return SecurityUtilsImpl.HmacCreateKey();
        }

        /// <summary>
        /// Create a key of the desired Hamc method
        /// </summary>
        /// <returns></returns>
        public static string HmacCreateKeyString()
        {
            // Encoded key for the string Hmac overloads.
            return SecurityUtilsImpl.HmacCreateKeyString();
        }

        /// <summary>
        /// Symmetric encryption (AES). 'aKey' is a session key, shared by both parties.
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aData"></param>
        /// <returns></returns>
        public static byte[] HmacEncryptAndSign(byte[] aKey, byte[] aData)
        {
            // Output must be read back with HmacTryVerifyAndDecrypt using the same key.
            return SecurityUtilsImpl.HmacEncryptAndSign(aKey, aData);
        }

        /// <summary>
        /// Symmetric encryption and signing (AES and HMAC). 'aKey' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string HmacEncryptAndSign(byte[] aKey, params string[] aFields)
        {
            // Output uses Base64Variant.Default, so read it back with the matching variant.
            return HmacEncryptAndSign(aKey, Base64Variant.Default, aFields);
        }

        /// <summary>
        /// Symmetric encryption and signing (AES and HMAC). 'aKey' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="resultFormat"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string HmacEncryptAndSign(byte[] aKey, Base64Variant resultFormat, params string[] aFields)
        {
            // An out-of-range resultFormat throws here, before anything is signed.
            return SecurityUtilsImpl.HmacEncryptAndSign(aKey, resultFormat._ToImpl(), aFields);
        }


        /// <summary>
        /// Symmetric encryption and signing (AES and HMAC). 'key' is an encoded session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string HmacEncryptAndSign(string key, params string[] aFields)
        {
            // Output uses Base64Variant.Default with an encoded key string.
            return HmacEncryptAndSign(key, Base64Variant.Default, aFields);
        }

        /// <summary>
        /// Symmetric encryption and signing (AES and HMAC). 'key' is a session key, shared by both parties.
        /// The aFields parameter can contain nulls.
        /// The userData returned can contain a null for each corresponding value that was
        /// originally null.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="resultFormat"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static string HmacEncryptAndSign(string key, Base64Variant resultFormat, params string[] aFields)
        {
            // key must be the encoded form from HmacCreateKeyString.
            return SecurityUtilsImpl.HmacEncryptAndSign(key, resultFormat._ToImpl(), aFields);
        }


        ///<summary>
        /// Symmetric decryption and signature check (AES and HMAC).
        ///</summary>
        /// <param name="aKey"></param>
        /// <param name="aEncodedData"></param>
        /// <param name="aData"></param>
        /// <returns></returns>
        public static bool HmacTryVerifyAndDecrypt(byte[] aKey, byte[] aEncodedData, out byte[] aData)
        {
            // Follows the Try pattern and reports a failed check as false. Callers should only use
            // aData when it returns true.
            return SecurityUtilsImpl.HmacTryVerifyAndDecrypt(aKey, aEncodedData, out aData);
        }

        /// <summary>
        /// Symmetric decryption and signature check (AES and HMAC).
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="encodedData"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static bool HmacTryVerifyAndDecrypt(byte[] aKey, string encodedData, out string[] aFields)
        {
            // Assumes Base64Variant.Default.
            return HmacTryVerifyAndDecrypt(aKey, Base64Variant.Default, encodedData, out aFields);
        }

        /// <summary>
        /// Symmetric decryption and signature check (AES and HMAC).
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="inputFormat"></param>
        /// <param name="encodedData"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static bool HmacTryVerifyAndDecrypt(byte[] aKey, Base64Variant inputFormat, string encodedData, out string[] aFields)
        {
            // An out-of-range inputFormat throws in _ToImpl instead of returning false.
            return SecurityUtilsImpl.HmacTryVerifyAndDecrypt(aKey, inputFormat._ToImpl(), encodedData, out aFields);
        }


        /// <summary>
        /// Symmetric decryption and signature check (AES and HMAC).
        /// </summary>
        /// <param name="key"></param>
        /// <param name="encodedData"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static bool HmacTryVerifyAndDecrypt(string key, string encodedData, out string[] aFields)
        {
            // Assumes Base64Variant.Default and an encoded key string.
            return HmacTryVerifyAndDecrypt(key, Base64Variant.Default, encodedData, out aFields);
        }

        /// <summary>
        /// Symmetric decryption and signature check (AES and HMAC).
        /// </summary>
        /// <param name="key"></param>
        /// <param name="inputFormat"></param>
        /// <param name="encodedData"></param>
        /// <param name="aFields"></param>
        /// <returns></returns>
        public static bool HmacTryVerifyAndDecrypt(string key, Base64Variant inputFormat, string encodedData, out string[] aFields)
        {
            // A bad inputFormat throws, while a failed signature check returns false.
            return SecurityUtilsImpl.HmacTryVerifyAndDecrypt(key, inputFormat._ToImpl(), encodedData, out aFields);
        }



        /// <summary>
        /// Encrypt a clear text using a private key
        /// The encyrpted data will contain a random salt and optional entropy
        /// </summary>
        public static string DpEncrypt(string clearText, DpKeyStore keyStore = DpKeyStore.Machine)
        {
            // Any value other than User maps to Machine, including cast values like (DpKeyStore)5.
            // This method never throws on a bad keyStore, unlike _ToImpl.
            return SecurityUtilsImpl.DpEncrypt(clearText, keyStore == DpKeyStore.User ? SecurityUtilsImpl.DpKeyStore.User : SecurityUtilsImpl.DpKeyStore.Machine);
        }
        /// <summary>
        /// Defaults to the Machine store. DpDecrypt on the result takes the same keyStore choice.
        /// </summary>
        public static byte[] DpEncrypt(byte[] originalData, DpKeyStore keyStore = DpKeyStore.Machine)
        {
            return SecurityUtilsImpl.DpEncrypt(originalData, keyStore == DpKeyStore.User ? SecurityUtilsImpl.DpKeyStore.User : SecurityUtilsImpl.DpKeyStore.Machine);
        }

        /// <summary>
        /// Decrypt encrypted data using a private key
        /// </summary>
        public static string DpDecrypt(string encryptedText, DpKeyStore keyStore = DpKeyStore.Machine)
        {
            // Uses the same mapping as DpEncrypt, where anything but User means Machine.
            return SecurityUtilsImpl.DpDecrypt(encryptedText, keyStore == DpKeyStore.User ? SecurityUtilsImpl.DpKeyStore.User : SecurityUtilsImpl.DpKeyStore.Machine);
        }
        public static byte[] DpDecrypt(byte[] encryptedData, DpKeyStore keyStore = DpKeyStore.Machine)
        {
            // Defaults to Machine, so data encrypted with User needs User passed here explicitly.
            return SecurityUtilsImpl.DpDecrypt(encryptedData, keyStore == DpKeyStore.User ? SecurityUtilsImpl.DpKeyStore.User : SecurityUtilsImpl.DpKeyStore.Machine);
        }

        /// <summary>
        /// Default and Url are mapped by name. A new member without a case here throws instead of
        /// falling back to Default.
        /// </summary>
        private static SecurityUtilsImpl.Base64Variant _ToImpl(this Base64Variant variant)
        {
            var variantImpl = RaltaDor.IceNet.CoreImpl.Sdk.SecurityUtilsImpl.Base64Variant.Default;
            switch(variant)
            {
                case Base64Variant.Default:
                    variantImpl = SecurityUtilsImpl.Base64Variant.Default;
                    break;
                case Base64Variant.Url:
                    variantImpl = SecurityUtilsImpl.Base64Variant.Url;
                    break;
                default:
                    throw ExceptionUtils.CreateFatalError("Invalid Base64Variant value.");
            }

            return variantImpl;
        }

        /// <summary>
        /// The public enums mirror the SecurityUtilsImpl enums, and the _ToImpl methods convert
        /// them by name. Adding a member means adding a case.
        /// </summary>
        public enum RsaSigningHash
        {
            Sha1,
            Sha256,
        }

        public enum Base64Variant
        {
            Default,
            Url,
            // the service ticket's (022) spelling
            Simple = Default,
        }

        public enum RsaPadding
        {
            Default,
            Pss,
        }

        /// <summary>
        /// This enum has no _ToImpl method, and an unknown value silently becomes Machine in the Dp
        /// methods.
        /// </summary>
        public enum DpKeyStore
        {
            Machine,
            User,
            // iceinstcmd's (028) spellings
            LocalMachine = Machine,
            CurrentUser = User,
        }

        /// <summary>
        /// Get the corenet instance's 'License Server Key'
        /// </summary>
        /// <returns></returns>
        public static string GetLicenseServerKey()
        {
            return SecurityUtilsImpl.GetLicenseServerKey();
        }

        /// <summary>
        /// match server key to the license key
        /// </summary>
        /// <param name="serverKey"></param>
        /// <param name="licenseKey"></param>
        public static void MatchLicenseServerKey(string serverKey, string licenseKey)
        {
            // Returns nothing, so a failed match can only surface as an exception from the
            // implementation.
            SecurityUtilsImpl.MatchLicenseServerKey(serverKey, licenseKey);
        }

    } // end class
} // end namespace
