using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.VaultServer
{
  /// <summary>
  /// Client of an ice.NET crypto vault server (/cryptovault): the commands and tickets of the
  /// IceVault protocol, signed with SHA-1, plus the parameter key, the AES key of the content. The
  /// vault server stores the content encrypted and never stores the key: the key is kept, itself
  /// encrypted, in the content's record in the repository (FileContent.CryptoKey).
  /// </summary>
  public class CryptoVaultProtocol : IceNetVaultProtocol
  {
    /// <summary>
    /// A replication site: members of the group get client URLs of the site's vault server.
    /// </summary>
    public class Site
    {
      public string GroupName { get; set; }
      public string BaseClientUrl { get; set; }
    }

    private readonly List<Site> m_ltSites;

    public CryptoVaultProtocol(IDatabaseRepository pRepository, string vaultName, string baseUrl, string baseClientUrl,
      IceNetVaultAuthorizationMethod authorizationMethod, string privateKey, int maxRequestSize, List<Site> sites)
      : base(pRepository, vaultName, baseUrl, baseClientUrl, authorizationMethod, privateKey, maxRequestSize)
    {
      m_ltSites = sites;
    }

    /// <summary>
    /// The /cryptovault handler checks ticket signatures made with SHA-1.
    /// </summary>
    protected override SecurityUtils.RsaSigningHash SigningHash
    {
      get { return SecurityUtils.RsaSigningHash.Sha1; }
    }

    /// <summary>
    /// Client URLs lead to the first site whose group the current user belongs to; without such a
    /// site to BaseClientUrl.
    /// </summary>
    protected override string GetBaseUrl(bool isClient)
    {
      if (isClient && m_ltSites != null && m_ltSites.Count > 0 && m_pRepository != null && m_pRepository.UpdateContext != null)
      {
        IUser pUser;
        if (m_pRepository.TryGetUserByName(m_pRepository.UpdateContext.UserName, out pUser))
        {
          foreach (Site site in m_ltSites)
          {
            IGroup pGroup;
            if (m_pRepository.TryGetGroupByName(site.GroupName, out pGroup) && pUser.IsMemberOf(pGroup, true))
              return site.BaseClientUrl;
          }
        }
      }
      return base.GetBaseUrl(isClient);
    }

    /// <summary>
    /// Every command on a content carries its AES key (hex); the listing carries none ("nocrypt").
    /// </summary>
    protected override string GetContentParameters(string contentUuid, string command)
    {
      return "&key=" + (command == "list" ? "nocrypt" : GetContentKey(contentUuid));
    }

    private string GetContentKey(string contentUuid)
    {
      if (m_pRepository == null)
        throw new VaultProtocolException(m_vaultName, string.Format("CryptoVaultProtocol [Vault={0}] error: the content key of [UUID={1}] needs a repository.", m_vaultName, contentUuid));

      FileContent content = m_pRepository.GetFileContentByUuid(contentUuid);
      if (string.IsNullOrEmpty(content.CryptoKey))
        throw new VaultProtocolException(m_vaultName, string.Format("CryptoVaultProtocol [Vault={0}] error: file content [UUID={1}] has no crypto key.", m_vaultName, contentUuid));

      // The key is stored encrypted with the application's data protection key.
      return SecurityUtils.DpDecrypt(content.CryptoKey);
    }
  }
}
