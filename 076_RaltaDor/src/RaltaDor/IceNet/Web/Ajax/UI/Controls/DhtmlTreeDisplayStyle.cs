namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  public enum DhtmlTreeDisplayStyle
  {
    /// <summary>
    /// Plain tree drawn without connecting dots or lines.
    /// </summary>
    Normal,

    /// <summary>
    /// dotted version of the tree
    /// </summary>
    Dotted,

    /// <summary>
    /// lined version of the tree
    /// </summary>
    Lined
  }
}
