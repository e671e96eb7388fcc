using System.Text;

namespace RaltaDor.IceNet.CoreImpl.Model
{
  /// <summary>
  /// Schema name rules: dot-separated non-empty parts of [A-Za-z0-9_], the name not starting with a
  /// digit (a later part may, as in "NR.1"); the empty string counts as valid.
  /// </summary>
  public static class SchemaNameUtilsImpl
  {
    public static bool IsGoodName(string str)
    {
      if (str.Length == 0) return true;
      if (char.IsDigit(str[0])) return false;
      foreach (string part in str.Split('.'))
      {
        if (part.Length == 0) return false;
        foreach (char c in part)
          if (!IsNameChar(c)) return false;
      }
      return true;
    }

    public static string MakeGoodName(string semanticPhrase)
    {
      StringBuilder sb = new StringBuilder();
      bool upper = true;
      foreach (char c in semanticPhrase)
      {
        if (!IsNameChar(c)) { upper = true; continue; }
        sb.Append(upper ? char.ToUpperInvariant(c) : c);
        upper = false;
      }
      if (sb.Length > 0 && char.IsDigit(sb[0])) sb.Insert(0, '_');
      return sb.ToString();
    }

    private static bool IsNameChar(char c)
    {
      return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_';
    }
  }
}
