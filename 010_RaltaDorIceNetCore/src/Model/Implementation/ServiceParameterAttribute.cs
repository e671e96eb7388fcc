/*
 * Attribute for a service method's parameter or return value, allowed once per target. It gives an
 * optional Name, which stays null unless passed, and IsConfidential and IsNativeOutput flags that
 * default to false.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

[AttributeUsage(global::System.AttributeTargets.Parameter | global::System.AttributeTargets.ReturnValue, AllowMultiple = false)]
public class ServiceParameterAttribute: Attribute
{
  private string m_name;
  private bool m_isConfidential;
  private bool m_isNativeOutput;

  public ServiceParameterAttribute() {}

  public ServiceParameterAttribute(string name)
  {
    m_name = name;
  }

  public string Name
  {
    get { return m_name; }
    set { m_name = value; }
  }

  public bool IsConfidential
  {
    get { return m_isConfidential; }
    set { m_isConfidential = value; }
  }

  public bool IsNativeOutput
  {
    get { return m_isNativeOutput; }
    set { m_isNativeOutput = value; }
  }
}
