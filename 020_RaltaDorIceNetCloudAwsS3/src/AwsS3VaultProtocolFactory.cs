/*
 * Builds an AWS S3 vault protocol from a vault's named configuration parameters. When a repository
 * is supplied, it first checks the cloud-vault feature license. It then reads the bucket,
 * credentials, storage mode, key prefix and endpoint settings, and rejects a configuration that
 * sets neither or both of Region and ServiceUrl. Finally it normalizes the storage mode and prefix
 * and picks one of two AwsS3VaultProtocol constructors: one built from a region endpoint, the
 * other from explicit service URLs.
 */
using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

using Amazon.S3;
using Amazon;
using Amazon.Util;
using Amazon.Runtime.Internal.Util;

namespace RaltaDor.IceNet.Cloud.AwsS3
{
    public class AwsS3VaultProtocolFactory : IVaultProtocolFactory
    {


        public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
        {

            // With a null repository the license check is skipped, and the null repository is
            // still passed to the protocol.
            if(pRepository != null)
            {

                LicensingUtils.CheckFeatureLicensed(pRepository, "IceNet.CloudVault");
            }

            // The parameters passed true with a null default are Bucket, AccessKey and SecretKey.
            // The optional ones default to Managed for StorageMode and an empty KeyPrefix, while
            // Region and both URLs default to null.
            string bucket = VaultUtils.GetConfigParameter(vaultName, dcParameters, "Bucket", true, null);
            string sStorageMode = VaultUtils.GetConfigParameter(vaultName, dcParameters, "StorageMode", false, "Managed");

            string keyPrefix = VaultUtils.GetConfigParameter(vaultName, dcParameters, "KeyPrefix", false, "");
            string accessKey = VaultUtils.GetConfigParameter(vaultName, dcParameters, "AccessKey", true, null);
            string secretKey = VaultUtils.GetConfigParameter(vaultName, dcParameters, "SecretKey", true, null);
            
            string region = VaultUtils.GetConfigParameter(vaultName, dcParameters, "Region", false, null);
            string s3ServiceUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "ServiceUrl", false, null);
            string clientServiceUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "ClientServiceUrl", false, null);

            // check parameters....

            if (string.IsNullOrEmpty(region) && string.IsNullOrEmpty(s3ServiceUrl))
            {
                ExceptionUtils.ThrowConfigurationError(null, string.Format("AWS S3 Vault [Name={0}] requires one of the [Region] or [ServiceUrl] parameters.", (object)vaultName));
            }
            if (!string.IsNullOrEmpty(region) && !string.IsNullOrEmpty(s3ServiceUrl))
            {
                ExceptionUtils.ThrowConfigurationError(null, string.Format("AWS S3 Vault [Name={0}] allows only one of the [Region] or [ServiceUrl] parameters.", (object)vaultName));

            }
            // ClientServiceUrl falls back to ServiceUrl, and it only reaches the service-URL
            // constructor.
            if (string.IsNullOrEmpty(clientServiceUrl))
            {
                clientServiceUrl = s3ServiceUrl;
            }

            // Matching ignores case and any other value becomes Managed, so "mapped" gives Mapped
            // while "Track" or an empty value gives Managed.
            AwsS3VaultProtocol.StorageMode kStorageMode =
              ( (System.String.Equals(sStorageMode, "Tracked", StringComparison.OrdinalIgnoreCase)) ?
                           AwsS3VaultProtocol.StorageMode.Tracked :
                              (System.String.Equals(sStorageMode, "Mapped", StringComparison.OrdinalIgnoreCase)) ?
                                AwsS3VaultProtocol.StorageMode.Mapped :
                                AwsS3VaultProtocol.StorageMode.Managed);

            // A trailing slash is added so the prefix acts as a folder, so "backups" becomes
            // "backups/", while an empty prefix stays empty.
            if (!string.IsNullOrEmpty(keyPrefix))
            {
                if (!keyPrefix.EndsWith("/"))
                {
                    keyPrefix += "/";
                }
            }

            IVaultProtocol vaultProtocol;

            if (!string.IsNullOrEmpty(region))
            {
                // GetBySystemName expects a system name such as "us-east-1".
                RegionEndpoint rEndpoint = RegionEndpoint.GetBySystemName(region);

                vaultProtocol = new AwsS3VaultProtocol(pRepository, vaultName, bucket, kStorageMode, keyPrefix, accessKey, secretKey, rEndpoint, dcParameters);
            }
            else 
            { 
                vaultProtocol = new AwsS3VaultProtocol(pRepository, vaultName, bucket, kStorageMode, keyPrefix, accessKey, secretKey, s3ServiceUrl, clientServiceUrl,dcParameters);
                }




            return vaultProtocol;

        }

    }
}
