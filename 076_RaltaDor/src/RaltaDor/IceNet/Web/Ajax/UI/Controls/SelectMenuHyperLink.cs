namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// Defines a hyperlink for a select item
  /// </summary>
  public struct SelectMenuHyperLink
  {
    /// <summary>
    /// Target is the browser window or frame name used for the link.
    /// </summary>
    public string NavigateUrl;
    public string Target;
    public string ImageUrl;
    public string Text;
  }
}
