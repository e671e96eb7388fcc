/*
 * Event data that a handler fills with an array of IObjectImplFactory instances; it stays null
 * until set.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

public class RequestImplFactoriesEventArgs : EventArgs {
  private IObjectImplFactory[] m_aFactories;

  public RequestImplFactoriesEventArgs() {}

  public IObjectImplFactory[] Factories {
    get { return m_aFactories; }
    set { m_aFactories = value; }
  }
}
