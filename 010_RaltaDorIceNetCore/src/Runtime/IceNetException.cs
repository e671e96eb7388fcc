using System;

namespace RaltaDor.IceNet.Core.Runtime;

/// <summary>
/// Root of the core exceptions; ErrorCode and ErrorValues carry a numeric code and the values that
/// go with it.
/// </summary>
[Serializable]
public class IceNetException : Exception
{
  public IceNetException() : this("Unexpected error.") {}
  public IceNetException(string message) : this(message, null) {}
  /// <summary>
  /// Default code 1000 with an empty value array, so ErrorValues is not null on this path.
  /// </summary>
  public IceNetException(string message, Exception inner) : this(message, inner, 1000, new string[0]) {}
  public IceNetException(string message, int errorCode, params string[] aErrorValues) : this(message, null, errorCode, aErrorValues) {}

  /// <summary>
  /// Every other constructor ends here; the array is stored as given, so a null passed by a caller
  /// stays null.
  /// </summary>
  public IceNetException(string message, Exception inner, int errorCode, params string[] aErrorValues) : base(message, inner)
  {
    m_errorCode = errorCode;
    m_aErrorValues = aErrorValues;
  }

  public int ErrorCode
  {
    get
    {
      return m_errorCode;
    }
  }

  public string[] ErrorValues
  {
    get
    {
      return m_aErrorValues;
    }
  }

  private int m_errorCode;
  private string[] m_aErrorValues;
}
