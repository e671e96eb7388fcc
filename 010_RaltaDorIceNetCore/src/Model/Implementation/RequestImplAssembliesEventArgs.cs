/*
 * Event data that a handler fills with an assemblies array; the array stays null until a handler
 * sets it.
 */
using System;
using System.Reflection;

namespace RaltaDor.IceNet.Core.Model.Implementation;

public class RequestImplAssembliesEventArgs : EventArgs {
  private Assembly[] m_aAssemblies;

  public RequestImplAssembliesEventArgs() {}

  public Assembly[] Assemblies {
    get { return m_aAssemblies; }
    set { m_aAssemblies = value; }
  }
}
