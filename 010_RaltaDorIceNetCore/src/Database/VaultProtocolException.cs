/*
 * Error raised by vault protocol handling, with the vault name, a protocol error code and a
 * details string beside the message. Every constructor chains to the five-argument one, filling
 * gaps with vault name N/N, code 6000 and empty details. It derives from ApplicationException, not
 * IceNetException, so its ErrorCode is its own and handlers catching IceNetException do not catch
 * it.
 */
using System;

namespace RaltaDor.IceNet.Core.Database;

public class VaultProtocolException : ApplicationException
{
  public VaultProtocolException(string message) : this("N/N", 6000, message, "", null) {}
  public VaultProtocolException(string message, Exception inner) : this("N/N", 6000, message, "", inner) {}
  public VaultProtocolException(string vaultName, string message) : this(vaultName, message, "") {}
  public VaultProtocolException(string vaultName, string message, Exception inner) : this(vaultName, 6000, message, "", inner) {}
  public VaultProtocolException(string vaultName, string message, string details) : this(vaultName, 6000, message, details, null) {}
  public VaultProtocolException(string vaultName, string message, string details, Exception inner) : this(vaultName, 6000, message, details, inner) {}

  /// <summary>
  /// The main constructor always overwrites these initializers, so a null passed there replaces the
  /// default.
  /// </summary>
  private string m_vaultName = "N/N";
  private int m_vaultProtocolErrorCode = 6000;
  private string m_details = "";

  public VaultProtocolException(string vaultName, int vaultProtocolErrorCode, string message, string details, Exception inner) : base(message, inner)
  {
    m_vaultName = vaultName;
    m_vaultProtocolErrorCode = vaultProtocolErrorCode;
    m_details = details;
  }

  public string VaultName
  {
    get { return m_vaultName; }
  }

  public int ErrorCode
  {
    get { return m_vaultProtocolErrorCode; }
  }

  public string Details
  {
    get { return m_details; }
  }
}
