/*
 * Event data for asking a handler to supply the vault protocol of a named vault in a repository.
 * Repository and name are fixed at construction; VaultProtocol stays null until a handler sets it.
 */
using System;

namespace RaltaDor.IceNet.Core.Database;

public class RequestVaultProtocolEventArgs : EventArgs
{
  private IDatabaseRepository m_pRepository;
  private string m_vaultName;
  private IVaultProtocol m_pVaultProtocol;

  public RequestVaultProtocolEventArgs(IDatabaseRepository pRepository, string vaultName)
  {
    m_pRepository = pRepository;
    m_vaultName = vaultName;
  }

  public IDatabaseRepository Repository
  {
    get { return m_pRepository; }
  }

  public string VaultName
  {
    get { return m_vaultName; }
  }

  public IVaultProtocol VaultProtocol
  {
    get { return m_pVaultProtocol; }
    set { m_pVaultProtocol = value; }
  }
}
