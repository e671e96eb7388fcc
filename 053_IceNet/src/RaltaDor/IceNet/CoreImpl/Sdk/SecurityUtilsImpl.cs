using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Base.Basics;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{
    /// <summary>
    /// Security functions behind the SDK's SecurityUtils: forwards to CoreImpl.Base SecurityUtils
    /// (PSS padding is its OaepSha256 scheme, DP key stores are its CryptographyAdapter scopes).
    /// </summary>
    public static class SecurityUtilsImpl
    {
        /// <summary>
        /// Any message is passed on unchanged. LogCritical writes Fatal entries to this class's own
        /// logger, while Log goes through the base SecurityUtils.LogInfo methods.
        /// </summary>
        private static readonly Core.Runtime.ILogger Logger = qwqhmi.semqkr("ic.sc.ad");

        public enum RsaSigningHash { Sha1, Sha256 }
        public enum RsaPadding { Default, Pss }
        public enum Base64Variant { Default, Url }
        public enum DpKeyStore { Machine, User }

        public static void Log(string message) { SecurityUtils.LogInfo(message); }
        public static void Log(string format, params object[] args) { SecurityUtils.LogInfoFormat(format, args); }
        public static void LogCritical(string message) { Logger.Fatal(message); }
        public static void LogCritical(string format, params object[] args) { Logger.FatalFormat(format, args); }

        public static byte[] ComputeSha1Hash(byte[] value) { return SecurityUtils.Sha1Compute(value); }
        public static byte[] ComputeSha1Hash(Stream inputStream) { return SecurityUtils.Sha1Compute(inputStream); }
        public static byte[] ComputeSha256Hash(byte[] value) { return SecurityUtils.Sha256Compute(value); }
        public static void HashPassword(string password, out string pwdHash, out string pwdSalt) { SecurityUtils.SetPasswordHash(password, out pwdHash, out pwdSalt); }
        public static bool ValidatePassword(string password, string pwdHash, string pwdSalt) { return SecurityUtils.VerifyPassword(password, pwdHash, pwdSalt); }

        public static string RsaCreatePrivateKey() { return SecurityUtils.RsaKeyPairNew(); }
        public static string RsaCreatePrivateKey(int keySize) { return SecurityUtils.RsaKeyPairNew(keySize); }
        public static string RsaGetPublicKey(string xmlRsaKeyPair) { return SecurityUtils.RsaKeyPairToPublicKey(xmlRsaKeyPair); }
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, byte[] aSubject) { return SecurityUtils.RsaSignature(xmlRsaKeyPair, aSubject); }
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, byte[] aSubject) { return SecurityUtils.RsaSignature(xmlRsaKeyPair, Map(signingHash), aSubject); }
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, RsaPadding padding, byte[] aSubject) { return SecurityUtils.RsaSignature(xmlRsaKeyPair, Map(signingHash), Map(padding), aSubject); }
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, XmlElement xeSubject) { return SecurityUtils.RsaSignature(xmlRsaKeyPair, xeSubject); }
        public static string RsaCreateDigitalSignature(string xmlRsaKeyPair, RsaSigningHash signingHash, XmlElement xeSubject) { return SecurityUtils.RsaSignature(xmlRsaKeyPair, Map(signingHash), xeSubject); }
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, byte[] aSubject, string signatureBase64) { return SecurityUtils.RsaVerify(xmlRsaPublicKey, aSubject, signatureBase64); }
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, byte[] aSubject, string signatureBase64) { return SecurityUtils.RsaVerify(xmlRsaPublicKey, Map(signingHash), aSubject, signatureBase64); }
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, RsaPadding padding, byte[] aSubject, string signatureBase64) { return SecurityUtils.RsaVerify(xmlRsaPublicKey, Map(signingHash), Map(padding), aSubject, signatureBase64); }
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, XmlElement xeSubject, string signatureBase64) { return SecurityUtils.RsaVerify(xmlRsaPublicKey, xeSubject, signatureBase64); }
        public static bool RsaVerifyDigitalSignature(string xmlRsaPublicKey, RsaSigningHash signingHash, XmlElement xeSubject, string signatureBase64) { return SecurityUtils.RsaVerify(xmlRsaPublicKey, Map(signingHash), xeSubject, signatureBase64); }
        public static byte[] RsaEncrypt(string xmlRsaPublicKey, byte[] aContent) { return SecurityUtils.RsaEncrypt(xmlRsaPublicKey, aContent); }
        public static byte[] RsaDecrypt(string xmlRsaPrivateKey, byte[] aContentEncrypted) { return SecurityUtils.RsaDecrypt(xmlRsaPrivateKey, aContentEncrypted); }

        public static byte[] AesCreateKey() { return SecurityUtils.GenerateAesKey256(); }
        public static string AesCreateKeyString() { return SecurityUtils.GenerateAesKey256Hex(); }
        public static byte[] AesEncrypt(byte[] aKey, byte[] aData) { return SecurityUtils.AesEncrypt(aKey, aData); }
        /// <summary>
        /// The base layer is always asked for standard Base64. The Url form is derived afterwards
        /// by ToVariant, so the base layer never sees '-' or '_'.
        /// </summary>
        public static string AesEncrypt(byte[] aKey, Base64Variant resultFormat, string[] aFields) { return ToVariant(SecurityUtils.AesEncodeFields(aKey, SecurityUtils.SecUtilsFormat.Base64, aFields), resultFormat); }
        public static string AesEncrypt(string key, Base64Variant resultFormat, string[] aFields) { return ToVariant(SecurityUtils.AesEncodeFields(key, SecurityUtils.SecUtilsFormat.Base64, aFields), resultFormat); }
        public static byte[] AesDecrypt(byte[] aKey, byte[] aData) { return SecurityUtils.AesDecrypt(aKey, aData); }
        /// <summary>
        /// Url input is turned back into padded standard Base64 before decoding. Data encoded with
        /// either variant therefore decodes through the same base call.
        /// </summary>
        public static string[] AesDecrypt(byte[] aKey, Base64Variant inputFormat, string encodedData) { return SecurityUtils.AesDecodeFields(aKey, SecurityUtils.SecUtilsFormat.Base64, FromVariant(encodedData, inputFormat)); }
        public static string[] AesDecrypt(string key, Base64Variant inputFormat, string encodedData) { return SecurityUtils.AesDecodeFields(key, SecurityUtils.SecUtilsFormat.Base64, FromVariant(encodedData, inputFormat)); }
#pragma warning disable 618
        /// <summary>
        /// Warning 618 is the obsolete-member warning. It is silenced only for these two forwarding
        /// calls.
        /// </summary>
        public static byte[] AesSign(byte[] aKey, byte[] aData) { return SecurityUtils.AesSignI(aKey, aData); }
        public static byte[] AesVerify(byte[] aKey, byte[] aData) { return SecurityUtils.AesSignV(aKey, aData); }
#pragma warning restore 618

        public static byte[] HmacCreateKey() { return SecurityUtils.GenerateHmacKey256(); }
        public static string HmacCreateKeyString() { return SecurityUtils.GenerateHmacKey256Hex(); }
        public static byte[] HmacEncryptAndSign(byte[] aKey, byte[] aData) { return SecurityUtils.Encrypt_then_mac(aKey, aData); }
        /// <summary>
        /// Like AesEncrypt, the fields are always encoded as standard Base64 first and converted to
        /// the requested variant afterwards.
        /// </summary>
        public static string HmacEncryptAndSign(byte[] aKey, Base64Variant resultFormat, string[] aFields) { return ToVariant(SecurityUtils.HmacEncodeFields(aKey, SecurityUtils.SecUtilsFormat.Base64, aFields), resultFormat); }
        public static string HmacEncryptAndSign(string key, Base64Variant resultFormat, string[] aFields) { return ToVariant(SecurityUtils.HmacEncodeFields(key, SecurityUtils.SecUtilsFormat.Base64, aFields), resultFormat); }
        public static bool HmacTryVerifyAndDecrypt(byte[] aKey, byte[] aEncodedData, out byte[] aData) { return SecurityUtils.CheckHmacAndDecrypt(aKey, aEncodedData, out aData); }
        public static bool HmacTryVerifyAndDecrypt(byte[] aKey, Base64Variant inputFormat, string encodedData, out string[] aFields) { return SecurityUtils.CheckHmacAndDecrypt(aKey, SecurityUtils.SecUtilsFormat.Base64, FromVariant(encodedData, inputFormat), out aFields); }
        public static bool HmacTryVerifyAndDecrypt(string key, Base64Variant inputFormat, string encodedData, out string[] aFields) { return SecurityUtils.CheckHmacAndDecrypt(key, SecurityUtils.SecUtilsFormat.Base64, FromVariant(encodedData, inputFormat), out aFields); }

        /// <summary>
        /// The text is encoded as UTF-8 bytes, protected, and returned as standard Base64.
        /// DpDecrypt(string) reverses both steps, and Convert.FromBase64String throws
        /// FormatException on text that is not Base64.
        /// </summary>
        public static string DpEncrypt(string clearText, DpKeyStore keyStore) { return Convert.ToBase64String(DpEncrypt(System.Text.Encoding.UTF8.GetBytes(clearText), keyStore)); }
        /// <summary>
        /// User passes true to CryptographyAdapter. Machine, or any other value, passes false.
        /// </summary>
        public static byte[] DpEncrypt(byte[] originalData, DpKeyStore keyStore) { return CryptographyAdapter.Encrypt(originalData, keyStore == DpKeyStore.User); }
        public static string DpDecrypt(string encryptedText, DpKeyStore keyStore) { return System.Text.Encoding.UTF8.GetString(DpDecrypt(Convert.FromBase64String(encryptedText), keyStore)); }
        public static byte[] DpDecrypt(byte[] encryptedData, DpKeyStore keyStore) { return CryptographyAdapter.Decrypt(encryptedData, keyStore == DpKeyStore.User); }

        /// <summary>
        /// The server key comes from the licence service (013, Windows only), which is not here.
        /// </summary>
        public static string GetLicenseServerKey()
        {
            ExceptionHelper.ThrowLicenseError1106(null);
            return null;
        }

        /// <summary>
        /// The licence key format and verification key are not in the sources: no key matches (as qwqhmn).
        /// </summary>
        public static void MatchLicenseServerKey(string serverKey, string licenseKey) { ExceptionHelper.ThrowLicenseError1104(null); }

        /// <summary>
        /// Only Sha1 selects SHA-1. Every other value, including an out-of-range cast, selects
        /// SHA-256.
        /// </summary>
        private static SecurityUtils.RsaSigningHash Map(RsaSigningHash h) { return h == RsaSigningHash.Sha1 ? SecurityUtils.RsaSigningHash.Sha1 : SecurityUtils.RsaSigningHash.Sha256; }
        /// <summary>
        /// Only Pss changes the scheme. Default, or any other value, selects Pkcs1.
        /// </summary>
        private static SecurityUtils.PaddingScheme Map(RsaPadding p) { return p == RsaPadding.Pss ? SecurityUtils.PaddingScheme.OaepSha256 : SecurityUtils.PaddingScheme.Pkcs1; }

        /// <summary>Url: '+' and '/' as '-' and '_', no '=' padding.</summary>
        private static string ToVariant(string base64, Base64Variant variant)
        {
            // Example: "ab+/cd==" becomes "ab-_cd". With Default, the standard Base64 passes
            // through untouched.
            return variant == Base64Variant.Url ? base64.TrimEnd('=').Replace('+', '-').Replace('/', '_') : base64;
        }

        private static string FromVariant(string text, Base64Variant variant)
        {
            // Null text and Default-variant text are returned unchanged.
            if (variant != Base64Variant.Url || text == null) return text;
            text = text.Replace('-', '+').Replace('_', '/');
            // The padding restores a length that is a multiple of 4. Example: "ab-_cd" has length
            // 6, (4 - 6 % 4) % 4 = 2, so the result is "ab+/cd==". A length already divisible by 4
            // adds (4 - 0) % 4 = 0. ToVariant never produces a remainder of 1.
            return text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=');
        }
    }
}
