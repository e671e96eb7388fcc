/*
 * Method attribute naming a service category. A method may carry several, and the parameterless
 * form leaves Name null.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

[AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = true)]
public class ServiceCategoryAttribute: Attribute
{
  private string m_name;

  public ServiceCategoryAttribute() {}

  public ServiceCategoryAttribute(string name)
  {
    m_name = name;
  }

  public string Name
  {
    get { return m_name; }
    set { m_name = value; }
  }
}
