/*
 * Creates an FtpFileProtocol from a vault's parameters, passing BaseUrl, User and Password as read
 * and UrlBaseDirectory as an optional setting.
 */
using System;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  [Obsolete]
  public class FtpFileProtocolFactory : IVaultProtocolFactory
  {
    public IVaultProtocol CreateVaultProtocol(IDatabaseRepository pRepository, string vaultName, IDictionary<string, string> dcParameters)
    {
      string baseUrl = VaultUtils.GetConfigParameter(vaultName, dcParameters, "BaseUrl", true);
      string user = VaultUtils.GetConfigParameter(vaultName, dcParameters, "User", true);
      string password = VaultUtils.GetConfigParameter(vaultName, dcParameters, "Password", true);
      // Unlike the three settings above, this one is optional, and the fourth argument supplies an
      // empty string as its default.
      string urlBaseDirectory = VaultUtils.GetConfigParameter(vaultName, dcParameters, "UrlBaseDirectory", false, "");
      return new FtpFileProtocol(baseUrl, user, password, urlBaseDirectory);
    }
  }
}
