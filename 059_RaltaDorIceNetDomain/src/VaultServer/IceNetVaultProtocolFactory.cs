using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Builds the client of an ice.NET vault server (/icevault) from the vault parameters BaseUrl,
  /// BaseClientUrl, AuthorizationMethod, PrivateKey, MaxRequestSize and UseLegacyCreateAppend.
  /// </summary>
  public class IceNetVaultProtocolFactory : IVaultProtocolFactory
  {
    public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
    {
      string baseUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "BaseUrl", true);
      string baseClientUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "BaseClientUrl", false, defaultValue: baseUrl);
      string authorizationMethod = VaultUtils.GetConfigParameter(vaultName, dcParameters, "AuthorizationMethod", false, defaultValue: "RSA");
      string privateKey = VaultUtils.GetConfigParameter(vaultName, dcParameters, "PrivateKey", true);
      string maxRequestSizeText = VaultUtils.GetConfigParameter(vaultName, dcParameters, "MaxRequestSize", false);
      // The same values as for crypto vaults: "RSA" or "RSA/PSS".
      IceNetVaultAuthorizationMethod authMethod = new CryptoVaultProtocolFactory().GetAuthMethod(vaultName, authorizationMethod);
      int maxRequestSize;
      // MaxRequestSize is given in kilobytes; a missing or non-numeric value means 512.
      if (string.IsNullOrEmpty(maxRequestSizeText) || !int.TryParse(maxRequestSizeText, out maxRequestSize))
        maxRequestSize = 512;

      return new IceNetVaultProtocol(pRepository, vaultName, baseUrl, baseClientUrl, authMethod, privateKey, 1024 * maxRequestSize)
        {
        UseLegacyCreateAppend = string.Equals(VaultUtils.GetConfigParameter(vaultName, dcParameters, "UseLegacyCreateAppend", false, defaultValue: "false"), "true", StringComparison.OrdinalIgnoreCase),
      };
    }
  }
}
