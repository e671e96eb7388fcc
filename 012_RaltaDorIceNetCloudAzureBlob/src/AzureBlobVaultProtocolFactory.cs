using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Cloud.AzureBlob;

/// <summary>
/// Factory for creating AzureBlobVaultProtocol instances.
/// </summary>
public class AzureBlobVaultProtocolFactory : IVaultProtocolFactory
{
	/// <summary>
	/// Creates a new AzureBlobVaultProtocol instance.
	/// </summary>
	public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
	{
		// Check license before allowing vault creation
		if (pRepository != null)
		{
			// With a null repository the license check is skipped and creation proceeds
			// unlicensed.
			LicensingUtils.CheckFeatureLicensed(pRepository, "IceNet.CloudVault");
		}

		// Connection string and container are required, so these calls are where a missing setting
		// is reported.
		string connectionString = VaultUtils.GetConfigParameter(vaultName, dcParameters, "ConnectionString", true, null);
		string container = VaultUtils.GetConfigParameter(vaultName, dcParameters, "Container", true, null);

		// Optional parameters with defaults

		string storageModeStr = VaultUtils.GetConfigParameter(vaultName, dcParameters, "StorageMode", false, "Managed");
		// An empty prefix is left unchanged below, so blob keys get no prefix.
		string keyPrefix = VaultUtils.GetConfigParameter(vaultName, dcParameters, "KeyPrefix", false, "");

		// Parse enum
		AzureBlobVaultProtocol.StorageMode mode = string.Equals(storageModeStr, "Tracked", StringComparison.OrdinalIgnoreCase)
												  ? AzureBlobVaultProtocol.StorageMode.Tracked
												  : string.Equals(storageModeStr, "Mapped", StringComparison.OrdinalIgnoreCase)
													? AzureBlobVaultProtocol.StorageMode.Mapped
													: AzureBlobVaultProtocol.StorageMode.Managed;

		// Format prefix: ensure it ends with / if not empty
		if (!string.IsNullOrEmpty(keyPrefix) && !keyPrefix.EndsWith("/"))
		{
			// Keys are built by prepending the prefix, so the trailing slash keeps it a separate
			// path segment: "docs" becomes "docs/". A prefix of "docs/" stays as is.
			keyPrefix = keyPrefix + "/";
		}


		AzureBlobVaultProtocol vaultProtocol = new AzureBlobVaultProtocol(pRepository,  vaultName,  connectionString,  container,  mode,  keyPrefix);

		return vaultProtocol;
	}
}
