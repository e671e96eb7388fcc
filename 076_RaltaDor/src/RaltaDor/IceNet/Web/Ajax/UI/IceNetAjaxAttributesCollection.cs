using System;

namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// User parameters of an Ajax control, sent to the client as a plain string array (<see cref="Identifiers"/>) and
  /// posted back with each request. A value is stored at the position given by the int value of an enumeration
  /// member, so each control defines an enum of its parameters (like <see cref="Controls.DhtmlTreeNodeId"/>).
  /// </summary>
  public class IceNetAjaxAttributesCollection
  {
    private string[] m_identifiers;

    /// <summary>
    /// The values in key order; null until the first value is set. Settable for the JSON deserializer.
    /// </summary>
    public string[] Identifiers
    {
      get { return m_identifiers; }
      set { m_identifiers = value; }
    }

    /// <summary>
    /// The value stored under the key, or null when none was set.
    /// </summary>
    public string GetAttribute<T>(T key)
    {
      int index = Convert.ToInt32(key);
      if (m_identifiers == null || index < 0 || index >= m_identifiers.Length)
      {
        return null;
      }
      return m_identifiers[index];
    }

    /// <summary>
    /// Stores the value under the key; the array grows to hold at least all members of <typeparamref name="T"/>.
    /// </summary>
    public void SetAttribute<T>(T key, string value)
    {
      int index = Convert.ToInt32(key);
      int size = Math.Max(index + 1, typeof(T).IsEnum ? Enum.GetValues(typeof(T)).Length : 0);
      if (m_identifiers == null)
      {
        m_identifiers = new string[size];
      }
      else if (m_identifiers.Length < size)
      {
        string[] extended = new string[size];
        m_identifiers.CopyTo(extended, 0);
        m_identifiers = extended;
      }
      m_identifiers[index] = value;
    }
  }
}
