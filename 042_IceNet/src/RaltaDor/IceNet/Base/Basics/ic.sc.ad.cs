using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;

namespace RaltaDor.IceNet.Base.Basics
{
    [ComVisible(false)]
    public static class SecurityUtils
	{
		internal const int KeySizeMinBits = 2048;
		internal const SecurityUtils.RsaSigningHash RsaSigningHashDefault = SecurityUtils.RsaSigningHash.Sha256;
        internal const SecurityUtils.PaddingScheme PaddingSchemeDefault = SecurityUtils.PaddingScheme.Pkcs1;

		internal static readonly System.Text.Encoding Utf8Encoding = new System.Text.UTF8Encoding(false, true);
		internal static readonly IceNet.Core.Runtime.ILogger Logger = qwqhmi.semqkr("ic.sc.ad");

		/// <summary>
		/// Writes information message to log
		/// </summary>
		public static void LogInfo(string message)
		{
			SecurityUtils.Logger.Info(message);
		}

		/// <summary>
		/// Writes information message to log
		/// </summary>
		public static void LogInfoFormat(string format, params object[] args)
		{
			SecurityUtils.Logger.InfoFormat(CultureInfo.InvariantCulture, format, args);
		}


		/// <summary>
		/// Writes warning message to log
		/// </summary>
		public static void LogWarn(string message)
		{
			SecurityUtils.Logger.Warn(message);
		}

		/// <summary>
		/// Writes warning message to log
		/// </summary>
		public static void LogWarnFormat(string format, params object[] args)
		{
			SecurityUtils.Logger.WarnFormat(CultureInfo.InvariantCulture, format, args);
		}


		/// <summary>
		/// Writes debug message to log
		/// </summary>
		public static void LogDebug(string message)
		{
			SecurityUtils.Logger.Debug(message);
		}

		/// <summary>
		/// Writes debug message to log
		/// </summary>
		public static void LogDebugFormat(string format, params object[] args)
		{
			SecurityUtils.Logger.DebugFormat(CultureInfo.InvariantCulture, format, args);
		}



		/// <summary>
		/// Tells if debug messages should be written to log
		/// </summary>
		public static bool IsLogDebugEnabled
		{
			get { return SecurityUtils.Logger.IsDebugEnabled; }
		}


        /// <summary>
        /// Computes SHA-1 hash of data
        /// </summary>
        public static byte[] Sha1Compute(byte[] value)
        {
            using (SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider())
            {
                return sha1Hash.ComputeHash(value);
            }
        }

        /// <summary>
        /// Computes SHA-1 hash of stream
        /// </summary>
        public static byte[] Sha1Compute(Stream inputStream)
        {
            using (SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider())
            {
                return sha1Hash.ComputeHash(inputStream);
            }
        }

        /// <summary>
        /// Computes SHA-256 hash of data
        /// </summary>
        public static byte[] Sha256Compute(byte[] value)
        {
            using (SHA256CryptoServiceProvider sha256Hash = new SHA256CryptoServiceProvider())
            {
                return sha256Hash.ComputeHash(value);
            }
        }

        /// <summary>
        /// Sets password hash and salt using PBKDF2 with SHA256; the salt carries the iteration count
        /// </summary>
        public static void SetPasswordHash(string password, out string pwdHash, out string pwdSalt)
        {
            byte[] aSalt = new byte[16];
            using (RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(aSalt);
            }
            pwdSalt = SecurityUtils.PasswordHashIterations.ToString(CultureInfo.InvariantCulture) + ":" + CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aSalt);
            byte[] aValue = SecurityUtils.Utf8Encoding.GetBytes(password);
            byte[] aHash = SecurityUtils.Pbkdf2Sha256Compute(aValue, aSalt, SecurityUtils.PasswordHashIterations);
            pwdHash = CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aHash);
        }

        private const int PasswordHashIterations = 100000;

        private static byte[] Pbkdf2Sha256Compute(byte[] aValue, byte[] aSalt, int iterations)
        {
#if NETFRAMEWORK
            Org.BouncyCastle.Crypto.Generators.Pkcs5S2ParametersGenerator generator = new Org.BouncyCastle.Crypto.Generators.Pkcs5S2ParametersGenerator(new Org.BouncyCastle.Crypto.Digests.Sha256Digest());
            generator.Init(aValue, aSalt, iterations);
            return ((Org.BouncyCastle.Crypto.Parameters.KeyParameter)generator.GenerateDerivedMacParameters(256)).GetKey();
#else
            return Rfc2898DeriveBytes.Pbkdf2(aValue, aSalt, iterations, HashAlgorithmName.SHA256, 32);
#endif
        }

        /// <summary>
        /// Verifies password against hash and salt. Handles four formats, the first three for backward compatibility:
        /// - SHA-1 hash (40 hex chars): SHA1(salt + password)
        /// - SHA-256 hash (64 hex chars) with 20 chars salt: SHA256(salt + password)
        /// - SHA-256 hash (64 hex chars) with 32 hex chars salt (16 bytes): SHA256(salt_bytes + password)
        /// - PBKDF2-SHA256 hash (64 hex chars) with salt "iterations:" + 32 hex chars (16 bytes)
        /// </summary>
        public static bool VerifyPassword(string password, string pwdHash, string pwdSalt)
        {
            // Legacy format: SHA-1 hash (40 hex chars), salt used as string
            if (pwdHash.Length == 40)
            {
                byte[] aValueSha1 = System.Text.Encoding.ASCII.GetBytes(pwdSalt + password);
                byte[] aHashSha1 = SecurityUtils.Sha1Compute(aValueSha1);
                string computedHashSha1 = CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aHashSha1);
                return SecurityUtils.HashTextEquals(computedHashSha1, pwdHash);
            }

            // SHA-256 hash (64 hex chars) with 20 chars salt used as string
            if (pwdHash.Length == 64 && pwdSalt.Length == 20)
            {
                byte[] aValue = System.Text.Encoding.ASCII.GetBytes(pwdSalt + password);
                byte[] aHash = SecurityUtils.Sha256Compute(aValue);
                string computedHash = CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aHash);
                return SecurityUtils.HashTextEquals(computedHash, pwdHash);
            }

            // Earlier format: SHA-256 hash (64 hex chars) with salt of 32 hex chars (16 bytes)
            if (pwdHash.Length == 64 && pwdSalt.Length == 32)
            {
                byte[] aValue = SecurityUtils.Utf8Encoding.GetBytes(password);
                byte[] aSaltBytes = CoreImpl.Base.StringUtil.ConvertHexStringToBinary(pwdSalt);
                byte[] aHash = SecurityUtils.Sha256Compute(IceNet.Util.AppendToArray(aSaltBytes, aValue));
                string computedHash = CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aHash);
                return SecurityUtils.HashTextEquals(computedHash, pwdHash);
            }

            // Current format: PBKDF2-SHA256 hash (64 hex chars) with salt "iterations:" + 32 hex chars (16 bytes)
            int nSeparator, nIterations;
            if (pwdHash.Length == 64 && (nSeparator = pwdSalt.IndexOf(':')) > 0 && pwdSalt.Length == nSeparator + 33
                && int.TryParse(pwdSalt.Substring(0, nSeparator), NumberStyles.None, CultureInfo.InvariantCulture, out nIterations))
            {
                byte[] aValue = SecurityUtils.Utf8Encoding.GetBytes(password);
                byte[] aSaltBytes = CoreImpl.Base.StringUtil.ConvertHexStringToBinary(pwdSalt.Substring(nSeparator + 1));
                byte[] aHash = SecurityUtils.Pbkdf2Sha256Compute(aValue, aSaltBytes, nIterations);
                string computedHash = CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aHash);
                return SecurityUtils.HashTextEquals(computedHash, pwdHash);
            }

            return false;
        }

        private static bool HashTextEquals(string computed, string expected)
        {
#if NETFRAMEWORK
            return Org.BouncyCastle.Utilities.Arrays.FixedTimeEquals(
                System.Text.Encoding.Unicode.GetBytes(computed), System.Text.Encoding.Unicode.GetBytes(expected));
#else
            return CryptographicOperations.FixedTimeEquals(
                MemoryMarshal.AsBytes(computed.AsSpan()),
                MemoryMarshal.AsBytes(expected.AsSpan()));
#endif
        }

        /// <summary>
        /// Grants the authorization to the folder and all of its child folders recursively.
        /// </summary>
        public static void GrantAuthority(IceNet.Core.Database.IDatabaseRepository pRepository, IceNet.Core.Model.IFolder pFolder, string partyName, int authLevel)
        {
            pRepository.AddAuthorization(IceNet.Core.Database.AuthorizedItemType.Folder, pFolder.Id, partyName, authLevel);

            IceNet.Core.Model.IFolder[] aSubFolders = pFolder.GetChildFolders();
            if (aSubFolders != null)
            {
                foreach (IceNet.Core.Model.IFolder oSubFolder in aSubFolders)
                {
                    SecurityUtils.GrantAuthority(pRepository, oSubFolder, partyName, authLevel);
                }
            }
        }

        /// <summary>
        /// Revokes the authorization from the folder and all of its child folders recursively.
        /// </summary>
        public static void RevokeAuthority(IceNet.Core.Database.IDatabaseRepository pRepository, IceNet.Core.Model.IFolder pFolder, string partyName)
        {
            pRepository.SetAuthorization(IceNet.Core.Database.AuthorizedItemType.Folder, pFolder.Id, partyName, 0);

            IceNet.Core.Model.IFolder[] aSubFolders = pFolder.GetChildFolders();
            if (aSubFolders != null)
            {
                foreach (IceNet.Core.Model.IFolder oSubFolder in aSubFolders)
                {
                    SecurityUtils.RevokeAuthority(pRepository, oSubFolder, partyName);
                }
            }
        }

        /// <summary>
        /// Create new RSA-2048 key pair and converts it to XmlRsaKeyPair.
        /// </summary>
        public static string RsaKeyPairNew()
        {
            return SecurityUtils.RsaKeyPairNew(SecurityUtils.KeySizeMinBits);
        }

        /// <summary>
        /// Create new RSA-key pair of given size and converts it to XmlRsaKeyPair.
        /// </summary>
        public static string RsaKeyPairNew(int keySize)
        {
            return RsaXmlKeyHelper.GenerateKeyPairXml(keySize);
        }

        /// <summary>
        /// Converts XmlRsaKeyPair to XmlRsaPublicKey.
        /// </summary>
        public static string RsaKeyPairToPublicKey(string xmlRsaKeyPair)
        {
            ExceptionHelper.CheckStringParameter("xmlRsaKeyPair", xmlRsaKeyPair, true);
            return RsaXmlKeyHelper.GetPublicKeyXml(xmlRsaKeyPair);
        }



        /// <summary>
        /// Computes signature of given subject using default RSA parameters.
        /// </summary>
        public static string RsaSignature(string xmlRsaKeyPair, byte[] aSubject)
        {
            return SecurityUtils.RsaSignature(xmlRsaKeyPair, RsaSigningHashDefault, aSubject);
        }

        /// <summary>
        /// Computes signature of given subject using default RSA parameters.
        /// </summary>
        public static string RsaSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, byte[] aSubject)
        {
            return SecurityUtils.RsaSignature(xmlRsaKeyPair, signingHash, PaddingScheme.Pkcs1, aSubject);
        }

        /// <summary>
        /// Computes signature of given subject using given RSA parameters.
        /// </summary>
        public static string RsaSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, PaddingScheme padding, byte[] aSubject)
        {
            ExceptionHelper.CheckStringParameter("xmlRsaKeyPair", xmlRsaKeyPair, true);
            ExceptionHelper.CheckParameterNotNull("aSubject", aSubject);

            ISigner bcSigner = RsaXmlKeyHelper.CreateSigner(xmlRsaKeyPair, signingHash, padding, true);
            bcSigner.BlockUpdate(aSubject, 0, aSubject.Length);
            return Convert.ToBase64String(bcSigner.GenerateSignature());
        }

        /// <summary>
        /// Verifies signature of given subject using default RSA parameters.
        /// </summary>
        public static bool RsaVerify(string xmlRsaPublicKey, byte[] aSubject, string signatureBase64)
        {
            return SecurityUtils.RsaVerify(xmlRsaPublicKey, RsaSigningHashDefault, aSubject, signatureBase64);
        }

        /// <summary>
        /// Verifies signature of given subject using default RSA parameters.
        /// </summary>
        public static bool RsaVerify(string xmlRsaPublicKey, RsaSigningHash signingHash, byte[] aSubject, string signatureBase64)
        {
            return SecurityUtils.RsaVerify(xmlRsaPublicKey, signingHash, PaddingScheme.Pkcs1, aSubject, signatureBase64);
        }

        /// <summary>
        /// Verifies signature of given subject using given RSA parameters.
        /// </summary>
        public static bool RsaVerify(string xmlRsaPublicKey, RsaSigningHash signingHash, PaddingScheme padding, byte[] aSubject, string signatureBase64)
        {
            ExceptionHelper.CheckStringParameter("xmlRsaPublicKey", xmlRsaPublicKey, true);
            ExceptionHelper.CheckParameterNotNull("aSubject", aSubject);
            ExceptionHelper.CheckStringParameter("signatureBase64", signatureBase64, true);

            ISigner bcSigner = RsaXmlKeyHelper.CreateSigner(xmlRsaPublicKey, signingHash, padding, false);
            bcSigner.BlockUpdate(aSubject, 0, aSubject.Length);
            byte[] aSignatureToVerify = Convert.FromBase64String(signatureBase64);
            return bcSigner.VerifySignature(aSignatureToVerify);
        }

        /// <summary>
        /// Computes signature of given XML element using default RSA parameters.
        /// </summary>
        public static string RsaSignature(string xmlRsaKeyPair, System.Xml.XmlElement xeSubject)
        {
            return SecurityUtils.RsaSignature(xmlRsaKeyPair, RsaSigningHashDefault, xeSubject);
        }

        /// <summary>
        /// Computes signature of given XML element using default RSA parameters.
        /// </summary>
        public static string RsaSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, System.Xml.XmlElement xeSubject)
        {
            ExceptionHelper.CheckStringParameter("xmlRsaKeyPair", xmlRsaKeyPair, true);
            ExceptionHelper.CheckParameterNotNull("xeSubject", xeSubject);

            byte[] aSubject = Utf8Encoding.GetBytes(xeSubject.OuterXml);
            return SecurityUtils.RsaSignature(xmlRsaKeyPair, signingHash, aSubject);
        }

        /// <summary>
        /// Verifies signature of given XML element using default RSA parameters.
        /// </summary>
        public static bool RsaVerify(string xmlRsaPublicKey, System.Xml.XmlElement xeSubject, string signatureBase64)
        {
            return SecurityUtils.RsaVerify(xmlRsaPublicKey, RsaSigningHashDefault, xeSubject, signatureBase64);
        }

        /// <summary>
        /// Verifies signature of given XML element using default RSA parameters.
        /// </summary>
        public static bool RsaVerify(string xmlRsaPublicKey, RsaSigningHash signingHash, System.Xml.XmlElement xeSubject, string signatureBase64)
        {
            ExceptionHelper.CheckStringParameter("xmlRsaPublicKey", xmlRsaPublicKey, true);
            ExceptionHelper.CheckParameterNotNull("xeSubject", xeSubject);
            ExceptionHelper.CheckStringParameter("signatureBase64", signatureBase64, true);

            byte[] aSubject = Utf8Encoding.GetBytes(xeSubject.OuterXml);
            return SecurityUtils.RsaVerify(xmlRsaPublicKey, signingHash, aSubject, signatureBase64);
        }

        /// <summary>
        /// Encrypts given data using given public RSA key.
        /// </summary>
        public static byte[] RsaEncrypt(string xmlRsaPublicKey, byte[] aContent)
        {
            IBufferedCipher rsaCipher = RsaXmlKeyHelper.CreateCipher(xmlRsaPublicKey, true);
            return SecurityUtils.DoRsa(aContent, rsaCipher, rsaCipher.GetBlockSize());
        }

        /// <summary>
        /// Decrypts given data using given RSA private key.
        /// </summary>
        public static byte[] RsaDecrypt(string xmlRsaPrivateKey, byte[] aContentEncrypted)
        {
            IBufferedCipher rsaCipher = RsaXmlKeyHelper.CreateCipher(xmlRsaPrivateKey, false);
            return SecurityUtils.DoRsa(aContentEncrypted, rsaCipher, rsaCipher.GetBlockSize());
        }

        private static byte[] DoRsa(byte[] aInput, IBufferedCipher rsaCipher, int blockSize)
        {
            List<byte> aContent = new List<byte>();
            using (MemoryStream msContent = new MemoryStream(aInput))
            {
                byte[] aCrypto = new byte[blockSize];

                int nCount;
                while ((nCount = msContent.Read(aCrypto, 0, blockSize)) > 0)
                {
                    // Encrypt/Decrypt data and add it to result
                    byte[] aData = rsaCipher.DoFinal(aCrypto, 0, nCount);

                    aContent.AddRange(aData);
                }
            }
            return aContent.ToArray();
        }



        /// <summary>
        /// Generates random 256-bit key for AES.
        /// </summary>
        public static byte[] GenerateAesKey256()
        {
            byte[] aKey = new byte[32];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(aKey);
            }
            return aKey;
        }

        /// <summary>
        /// Generates random 256-bit key for AES, returns it as hex string.
        /// </summary>
        public static string GenerateAesKey256Hex()
        {
            byte[] aKey = GenerateAesKey256();
            return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aKey);
        }

        /// <summary>
        /// Encrypts data using AES-256 with IV prepended.
        /// </summary>
        public static byte[] AesEncrypt(byte[] aKey, byte[] aData)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aData", aData);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for AES must be 32 bytes.", "aKey");

            byte[] aResult;
            using (MemoryStream msResult = new MemoryStream(16 + aData.Length + 16))
            {
                //	Create instance of AES cipher
                using (Rijndael oCipher = Rijndael.Create())
                {
                    // Write IV to the resulting stream and use it to create CryptoStream
                    byte[] aIV = oCipher.IV;
                    msResult.Write(aIV, 0, aIV.Length);

                    using (CryptoStream csResult = new CryptoStream(msResult, oCipher.CreateEncryptor(aKey, aIV), CryptoStreamMode.Write))
                    {
                        csResult.Write(aData, 0, aData.Length);
                        csResult.Flush();
                    }
                }
                aResult = msResult.ToArray();
            }
            return aResult;
        }

        /// <summary>
        /// Returns data encoded with the secret key.
        /// </summary>
        public static string AesEncodeFields(byte[] aKey, SecUtilsFormat resultFormat, string[] aFields)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aFields", aFields);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for AES must be 32 bytes.", "aKey");

            string aMessage = Stringifier.Stringify(aFields);
            byte[] aData = System.Text.Encoding.UTF8.GetBytes(aMessage);
            byte[] aEncryptedData = SecurityUtils.AesEncrypt(aKey, aData);

            if (resultFormat != SecUtilsFormat.Hex)
                return Convert.ToBase64String(aEncryptedData);
            else
                return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aEncryptedData);
        }

        /// <summary>
        /// Returns data encoded with the secret key.
        /// </summary>
        public static string AesEncodeFields(string key, SecUtilsFormat resultFormat, string[] aFields)
        {
            ExceptionHelper.CheckStringParameter("key", key, true);
            ExceptionHelper.CheckParameterNotNull("aFields", aFields);
            if (key.Length != 64)
                throw new ArgumentException("Key size for AES must be 32 bytes (64 hex chars).", "key");

            return SecurityUtils.AesEncodeFields(CoreImpl.Base.StringUtil.ConvertHexStringToBinary(key), resultFormat, aFields);
        }

        /// <summary>
        /// Decrypts data using AES-256 (expects IV prepended).
        /// </summary>
        public static byte[] AesDecrypt(byte[] aKey, byte[] aData)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aData", aData);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for AES must be 32 bytes.", "aKey");

            // Take initial vector from the given data
            byte[] aIV = new byte[16];
            System.Buffer.BlockCopy(aData, 0, aIV, 0, 16);

            byte[] aResult;
            using (MemoryStream msResult = new MemoryStream(aData.Length - 16))
            {
                //	Create instance of AES cipher and decode data
                using (Rijndael oCipher = Rijndael.Create())
                {
                    using (CryptoStream csResult = new CryptoStream(msResult, oCipher.CreateDecryptor(aKey, aIV), CryptoStreamMode.Write))
                    {
                        csResult.Write(aData, 16, aData.Length - 16);
                        csResult.Flush();
                    }
                }
                aResult = msResult.ToArray();
            }
            return aResult;
        }

        /// <summary>
        /// Reads the encoded data.
        /// </summary>
        public static string[] AesDecodeFields(byte[] aKey, SecUtilsFormat inputFormat, string encodedData)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckStringParameter("encodedData", encodedData, true);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for AES must be 32 bytes.", "aKey");

            byte[] aEncryptedData = (inputFormat == SecUtilsFormat.Hex) ? 
                CoreImpl.Base.StringUtil.ConvertHexStringToBinary(encodedData) :
                Convert.FromBase64String(encodedData);

            byte[] aDecryptedData = SecurityUtils.AesDecrypt(aKey, aEncryptedData);
            return StringRestorer.Restore(System.Text.Encoding.UTF8.GetString(aDecryptedData));
        }

        /// <summary>
        /// Reads the encoded data.
        /// </summary>
        public static string[] AesDecodeFields(string key, SecUtilsFormat inputFormat, string encodedData)
        {
            ExceptionHelper.CheckStringParameter("key", key, true);
            ExceptionHelper.CheckStringParameter("encodedData", encodedData, true);
            if (key.Length != 64)
                throw new ArgumentException("Key size for AES must be 32 bytes (64 hex chars).", "key");

            return SecurityUtils.AesDecodeFields(CoreImpl.Base.StringUtil.ConvertHexStringToBinary(key), inputFormat, encodedData);
        }



        /// <summary>
        /// Digitally signes given content with given key.
        /// </summary>
        /// <obsolete>Use HMAC methods instead.</obsolete>
        [Obsolete("Use HMAC methods instead.")]
        public static byte[] AesSignI(byte[] aKey, byte[] aData)
        {
            byte[] aHashOriginal = SecurityUtils.Sha1Compute(aData);
            byte[] aDataWithHash = new byte[aData.Length + 20];
            System.Buffer.BlockCopy(aData, 0, aDataWithHash, 0, aData.Length);
            System.Buffer.BlockCopy(aHashOriginal, 0, aDataWithHash, aData.Length, 20);

            return SecurityUtils.AesEncrypt(aKey, aDataWithHash);
        }

        /// <summary>
        /// Verifies signature on hasheded data and returns original content, null if signature is not ok.
        /// </summary>
        /// <obsolete>Use HMAC methods instead.</obsolete>
        [Obsolete("Use HMAC methods instead.")]
        public static byte[] AesSignV(byte[] aKey, byte[] aData)
        {
            byte[] aDataWithHash = SecurityUtils.AesDecrypt(aKey, aData);
            byte[] aData2 = new byte[aDataWithHash.Length - 20];
            byte[] aHash1 = new byte[20];
            System.Buffer.BlockCopy(aDataWithHash, 0, aData2, 0, aDataWithHash.Length - 20);
            System.Buffer.BlockCopy(aDataWithHash, aDataWithHash.Length - 20, aHash1, 0, 20);

            byte[] aHash2 = SecurityUtils.Sha1Compute(aData2);
            for (int i = 0; i < 20; i++)
            {
                if (aHash1[i] != aHash2[i])
                    return null;
            }
            return aData2;
        }



        /// <summary>
        /// Generates random 256-bit key for HMAC-SHA256.
        /// </summary>
        public static byte[] GenerateHmacKey256()
        {
            byte[] aKey = new byte[32];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(aKey);
            }
            return aKey;
        }

        /// <summary>
        /// Generates random 256-bit key for HMAC-SHA256, returns it as a hex string.
        /// </summary>
        public static string GenerateHmacKey256Hex()
        {
            byte[] aKey = GenerateHmacKey256();
            return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aKey);
        }

        /// <summary>
        /// Produces Encrypt-then-Mac: ciphertext || HMAC
        /// </summary>
        public static byte[] Encrypt_then_mac(byte[] aKey, byte[] aData)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aData", aData);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for HMAC must be 32 bytes.", "aKey");

            // 1) Encrypt
            byte[] aCipher = SecurityUtils.AesEncrypt(aKey, aData);

            // 2) Compute HMAC-SHA256 over ciphertext
            byte[] aMac;
            using (HMACSHA256 hmac = new HMACSHA256(aKey))
            {
                aMac = hmac.ComputeHash(aCipher);
            }

            // 3) Output = ciphertext || mac
            return aCipher.Concat(aMac).ToArray();
        }

        /// <summary>
        /// Returns data encoded with the secret key.
        /// </summary>
        public static string HmacEncodeFields(byte[] aKey, SecUtilsFormat resultFormat, params string[] aFields)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aFields", aFields);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for HMAC must be 32 bytes.", "aKey");

            string aMessage = Stringifier.Stringify(aFields);
            byte[] aData = System.Text.Encoding.UTF8.GetBytes(aMessage);
            byte[] aEncryptedData = SecurityUtils.Encrypt_then_mac(aKey, aData);

            if (resultFormat != SecUtilsFormat.Hex)
                return Convert.ToBase64String(aEncryptedData);
            else
                return CoreImpl.Base.StringUtil.ConvertBinaryToHexString(aEncryptedData);
        }

        /// <summary>
        /// Returns data encoded with the secret key.
        /// </summary>
        public static string HmacEncodeFields(string key, SecUtilsFormat resultFormat, params string[] aFields)
        {
            ExceptionHelper.CheckStringParameter("key", key, true);
            ExceptionHelper.CheckParameterNotNull("aFields", aFields);
            if (key.Length != 64)
                throw new ArgumentException("Key size for HMAC must be 32 bytes (64 hex chars).", "key");

            return SecurityUtils.HmacEncodeFields(CoreImpl.Base.StringUtil.ConvertHexStringToBinary(key), resultFormat, aFields);
        }

        /// <summary>
        /// Verify and decrypt Encrypt-then-Mac: ciphertext || HMAC
        /// Returns true and the plaintext if HMAC is valid, otherwise false.
        /// </summary>
        public static bool CheckHmacAndDecrypt(byte[] aKey, byte[] aEncodedData, out byte[] aData)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("aEncodedData", aEncodedData);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for HMAC must be 32 bytes.", "aKey");

            aData = null;

            if (aEncodedData.Length < 48) // 16 IV + 32 hmac => fail fast
                return false;

            // 1) Split: ciphertext and mac
            byte[] aCipher = aEncodedData.Take(aEncodedData.Length - 32).ToArray();
            byte[] aMac = aEncodedData.Skip(aEncodedData.Length - 32).ToArray();

            // 2) Recompute mac
            byte[] aMac2;
            using (HMACSHA256 hmac = new HMACSHA256(aKey))
            {
                aMac2 = hmac.ComputeHash(aCipher);
            }

            // 3) Compare macs
            if (!aMac.AsSpan().SequenceEqual(aMac2))
                return false;

            // 4) Only then decrypt
            try
            {
                aData = SecurityUtils.AesDecrypt(aKey, aCipher);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool CheckHmacAndDecrypt(byte[] aKey, SecUtilsFormat inputFormat, string encodedData, out string[] aFields)
        {
            ExceptionHelper.CheckParameterNotNull("aKey", aKey);
            ExceptionHelper.CheckParameterNotNull("encodedData", encodedData);
            if (aKey.Length != 32)
                throw new ArgumentException("Key size for HMAC must be 32 bytes.", "aKey");

            aFields = null;

            byte[] aEncryptedData;
            try
            {
                aEncryptedData = inputFormat == SecUtilsFormat.Hex ?
                    CoreImpl.Base.StringUtil.ConvertHexStringToBinary(encodedData) :
                    Convert.FromBase64String(encodedData);
            }
            catch (Exception)
            {
                return false;
            }

            byte[] aDecryptedData;
            if (!SecurityUtils.CheckHmacAndDecrypt(aKey, aEncryptedData, out aDecryptedData))
                return false;

            string sFields = System.Text.Encoding.UTF8.GetString(aDecryptedData);
            aFields = StringRestorer.Restore(sFields);
            return true;
        }

        public static bool CheckHmacAndDecrypt(string key, SecUtilsFormat inputFormat, string encodedData, out string[] aFields)
        {
            ExceptionHelper.CheckStringParameter("key", key, true);
            ExceptionHelper.CheckParameterNotNull("encodedData", encodedData);
            if (key.Length != 64)
                throw new ArgumentException("Key size for HMAC must be 32 bytes (64 hex chars).", "key");

            if (!SecurityUtils.CheckHmacAndDecrypt(CoreImpl.Base.StringUtil.ConvertHexStringToBinary(key), inputFormat, encodedData, out aFields))
                return false;
            return true;
        }



        public static string EncryptText(string clearText, EncyptionKeyStore keyStore = EncyptionKeyStore.Application)
        {
            return Convert.ToBase64String(SecurityUtils.Encrypt(System.Text.Encoding.UTF8.GetBytes(clearText), keyStore));
        }

        public static byte[] Encrypt(byte[] originalData, EncyptionKeyStore keyStore = EncyptionKeyStore.Application)
        {
            return CryptographyAdapter.Encrypt(originalData, keyStore == EncyptionKeyStore.AppConfig);
        }

        public static string DecryptText(string encryptedText, EncyptionKeyStore keyStore = EncyptionKeyStore.Application)
        {
            byte[] originalData = SecurityUtils.Decrypt(Convert.FromBase64String(encryptedText), keyStore);
            return System.Text.Encoding.UTF8.GetString(originalData);
        }

        public static byte[] Decrypt(byte[] encryptedData, EncyptionKeyStore keyStore = EncyptionKeyStore.Application)
        {
            return CryptographyAdapter.Decrypt(encryptedData, keyStore == EncyptionKeyStore.AppConfig);
        }



        public static string GenerateRsaKeyPair()
        {
            return RsaKeyPairNew();
        }

        public static void ReencryptAppSettings(string serverKey, string licenseKey)
        {
            // The licence key format and verification key are not in the sources: no key matches (as qwqhmn).
            ExceptionHelper.ThrowLicenseError1104(null);
        }

        /// <summary>
        /// Hash algorithm used for RSA signatures.
        /// </summary>
        public enum RsaSigningHash
        {
            Sha1,
            Sha256
        }

        /// <summary>
        /// Padding scheme used for RSA operations.
        /// </summary>
        public enum PaddingScheme
        {
            Pkcs1,
            OaepSha256
        }

        /// <summary>
        /// Text format of encoded data.
        /// </summary>
        public enum SecUtilsFormat
        {
            Base64,
            Hex
        }

        /// <summary>
        /// Store of the key used for encryption.
        /// </summary>
        public enum EncyptionKeyStore
        {
            Application,
            AppConfig
        }
    }
}
