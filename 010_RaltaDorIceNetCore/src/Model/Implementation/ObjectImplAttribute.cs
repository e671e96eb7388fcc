/*
 * Class attribute, usable several times per class, that pairs an object type name with an
 * interface type; both stay null unless set as named arguments.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

[AttributeUsage(global::System.AttributeTargets.Class, AllowMultiple = true)]
public class ObjectImplAttribute : Attribute
{
  private string m_objTypeName;
  private global::System.Type m_pType;

  public string ObjTypeName
  {
    get { return m_objTypeName; }
    set { m_objTypeName = value; }
  }

  public global::System.Type Interface
  {
    get { return m_pType; }
    set { m_pType = value; }
  }
}
