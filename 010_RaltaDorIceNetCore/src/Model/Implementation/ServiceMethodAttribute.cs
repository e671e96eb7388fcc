/*
 * Method attribute, allowed once per method, with flags for long running, anonymous access and
 * transaction, all defaulting to false. IsTransaction is marked Obsolete, so setting it makes the
 * compiler warn.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

[AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false)]
public class ServiceMethodAttribute: Attribute
{
  private bool m_isTransaction;
  private bool m_isLongRunning;
  private bool m_allowAnonymous;

  public ServiceMethodAttribute() {}

  [Obsolete]
  public bool IsTransaction
  {
    get { return m_isTransaction; }
    set { m_isTransaction = value; }
  }

  public bool IsLongRunning
  {
    get { return m_isLongRunning; }
    set { m_isLongRunning = value; }
  }

  public bool AllowAnonymous
  {
    get { return m_allowAnonymous; }
    set { m_allowAnonymous = value; }
  }
}
