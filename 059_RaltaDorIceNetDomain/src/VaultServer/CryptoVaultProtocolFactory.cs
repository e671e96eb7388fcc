/*
 * Builds a CryptoVaultProtocol from a vault's string parameter dictionary. Each setting is read
 * through VaultUtils.GetConfigParameter, with the vault name passed for context. GetAuthMethod
 * maps the authorization method text to an enum, the request size is parsed with a fallback, and
 * an optional numbered list of replication sites is assembled. The replication licence is checked
 * before the protocol is constructed.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  public class CryptoVaultProtocolFactory : IVaultProtocolFactory
  {
    public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
    {
      string baseUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "BaseUrl", true);
      // When BaseClientUrl is absent, clients use the same address as BaseUrl.
      string baseClientUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "BaseClientUrl", false, defaultValue: baseUrl);
      string authorizationMethod = VaultUtils.GetConfigParameter(vaultName, dcParameters, "AuthorizationMethod", false, defaultValue: "RSA");
      string privateKey = VaultUtils.GetConfigParameter(vaultName, dcParameters, "PrivateKey", true);
      string maxRequestSizeText = VaultUtils.GetConfigParameter(vaultName, dcParameters, "MaxRequestSize", false);
      IceNetVaultAuthorizationMethod authMethod = GetAuthMethod(vaultName, authorizationMethod);
      int maxRequestSize;
      // Empty or non-integer text falls back to 512. The value counts units of 1024, so 512
      // becomes 524288 at construction.
      if (string.IsNullOrEmpty(maxRequestSizeText) || !int.TryParse(maxRequestSizeText, out maxRequestSize))
        maxRequestSize = 512;

      List<CryptoVaultProtocol.Site> sites = null;
      string sitesCountText = VaultUtils.GetConfigParameter(vaultName, dcParameters, "Sites.Count", false);
      if (!string.IsNullOrEmpty(sitesCountText))
      {
        sites = new List<CryptoVaultProtocol.Site>();
        // int.Parse throws on non-numeric text. Sites are numbered from 1, so a count of 2 reads
        // Sites.1.* and Sites.2.*. A count of 0 or less leaves the list empty.
        int sitesCount = int.Parse(sitesCountText);
        for (int i = 0; i < sitesCount; ++i)
        {
          int siteNr = i + 1;
          string siteGroupName = VaultUtils.GetConfigParameter(vaultName, dcParameters, $"Sites.{siteNr}.GroupName", true);
          string siteBaseClientUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, $"Sites.{siteNr}.BaseClientUrl", true);
          sites.Add(new CryptoVaultProtocol.Site { GroupName = siteGroupName, BaseClientUrl = siteBaseClientUrl });
        }
      }

      // A null repository or an empty site list skips the replication licence check.
      if (pRepository != null && sites != null && sites.Count > 0)
        LicensingUtils.CheckFeatureLicensed(pRepository, "IceNet.VaultReplication");

      return new CryptoVaultProtocol(pRepository, vaultName, baseUrl, baseClientUrl, authMethod, privateKey, 1024 * maxRequestSize, sites)
        {
        UseLegacyCreateAppend = string.Equals(VaultUtils.GetConfigParameter(vaultName, dcParameters, "UseLegacyCreateAppend", false, defaultValue: "false"), "true", StringComparison.OrdinalIgnoreCase),
      };
    }

    internal IceNetVaultAuthorizationMethod GetAuthMethod(string vaultName, string authMethodParam)
    {
      IceNetVaultAuthorizationMethod result = IceNetVaultAuthorizationMethod.Rsa;
      // Matching is exact and case-sensitive, so "rsa" goes to the default branch like any unknown
      // value.
      switch (authMethodParam)
      {
        case "RSA":
          result = IceNetVaultAuthorizationMethod.Rsa;
          break;
        case "RSA/PSS":
          result = IceNetVaultAuthorizationMethod.RsaPss;
          break;
        default:
          ExceptionUtils.ThrowConfigurationError(null, $"Vault [Name={vaultName}] protocol parameter error: Invalid value for parameter [AuthorizationMethod].");
          break;
      }
      return result;
    }
  }
}
