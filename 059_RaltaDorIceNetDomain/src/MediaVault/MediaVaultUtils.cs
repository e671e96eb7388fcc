/*
 * Builds time-limited, signed URLs for file content kept in a media vault. Each public overload
 * resolves a vault name and a content UUID, either from a file version or directly from a content
 * record, and passes them to CreateMediaUrl. CreateMediaUrl reads the vault's MediaVaultUrl and
 * PrivateKey protocol parameters, signs the vault name, UUID and expiry, and puts the result in
 * the t query parameter.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.MediaVault
{
    public static class MediaVaultUtils
    {
        private static readonly ILogger s_log = LoggingUtils.GetLogger("ic.dm.mv");

        public static string GetMediaUrl(IDatabaseRepository pRepository, IFile pFile, TimeSpan duration)
        {
            return GetMediaUrl(pRepository, pFile, -1, duration);
        }

        public static string GetMediaUrl(IDatabaseRepository pRepository, IFile pFile, long version, TimeSpan duration)
        {
            ContentVersion ver = pFile.GetContentVersion(version);
            return CreateMediaUrl(pRepository, ver.VaultName, ver.ContentUuid, duration);
        }

        public static string GetMediaUrl(IDatabaseRepository pRepository, string contentUuid, TimeSpan duration)
        {
            FileContent content = pRepository.GetFileContentByUuid(contentUuid);
            return CreateMediaUrl(pRepository, content.VaultName, content.Uuid, duration);
        }

        private static string CreateMediaUrl(IDatabaseRepository pRepository, string vaultName, string contentUuid, TimeSpan duration)
        {
            VaultsConfig.VaultConfig vault;
            if (!VaultsConfig.Settings[pRepository].Vaults.TryGetValue(vaultName, out vault))
            {
                ExceptionUtils.ThrowConfigurationError(null, string.Format("Vault [Name={0}] is missing in configuration.", vaultName));
            }

            string mediaVaultUrl;

            if (!vault.ProtocolParameters.TryGetValue("MediaVaultUrl", out mediaVaultUrl))
            {
                ExceptionUtils.ThrowConfigurationError(null, string.Format("Vault [Name={0}] configuration does not contain a [MediaVaultUrl] protocol parameter.", vaultName));
            }

            string privateKey;

            if (!vault.ProtocolParameters.TryGetValue("PrivateKey", out privateKey))
            {
                ExceptionUtils.ThrowConfigurationError(null, string.Format("Vault [Name={0}] configuration does not contain a [PrivateKey] protocol parameter.", vaultName));
            }

            // The expiry counts whole seconds from the fixed UTC epoch in this line, and the cast
            // truncates any fraction. For example, if now plus the duration lies 3600.9 seconds
            // after that epoch, the expiry is 3600.
            long expirationTime = (long)(DateTime.UtcNow.Add(duration) - new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            // The signed text joins the lowercase vault name, the UUID and the expiry with '#',
            // and the same lowercase name and expiry appear in the URL below.
            string signContent = vaultName.ToLowerInvariant() + "#" + contentUuid + "#" + expirationTime.ToString(CultureInfo.InvariantCulture);
            // The Base64 RSA-SHA256 signature is decoded to bytes and written out again as
            // lowercase hex.
            string signature = CollectionUtils.ConvertToHexString(
                Convert.FromBase64String(SecurityUtils.RsaCreateDigitalSignature(privateKey, SecurityUtils.RsaSigningHash.Sha256, Encoding.ASCII.GetBytes(signContent)))
                ).ToLowerInvariant();

            string versionAndToken = expirationTime.ToString(CultureInfo.InvariantCulture) + "s" + signature;
            // The URL path shards content by the first two and first four UUID characters. For
            // example, UUID "ab12cd…" maps to <base>/<vault>/ab/ab12/ab12cd…?t=<expiry>s<hex>. A
            // UUID shorter than four characters makes Substring throw.
            string url = mediaVaultUrl + "/" + vaultName.ToLowerInvariant() + "/" + contentUuid.Substring(0, 2) + "/" + contentUuid.Substring(0, 4) + "/" + contentUuid + "?t=" + versionAndToken;

            return url;
        }
    }
}
