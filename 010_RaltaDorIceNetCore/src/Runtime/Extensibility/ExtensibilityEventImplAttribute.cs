/*
 * Class attribute, allowed once per class, naming an interface type; it stays null unless set as a
 * named argument.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime.Extensibility;

[AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = false)]
public class ExtensibilityEventImplAttribute : Attribute
{
  private global::System.Type m_pType;

  public global::System.Type Interface
  {
    get { return m_pType; }
    set { m_pType = value; }
  }
}
