/*
 * Wraps one key string, which can still be changed after construction.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class KeyInfo
{
  private string m_value;

  public KeyInfo(string value)
  {
    m_value = value;
  }

  public string Value
  {
    get { return m_value; }
    set { m_value = value; }
  }
}
