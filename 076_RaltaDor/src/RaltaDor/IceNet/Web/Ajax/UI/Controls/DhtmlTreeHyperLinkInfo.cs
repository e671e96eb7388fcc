/*
 * Holds the target, href and class strings for one tree hyperlink.
 */
namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  public struct DhtmlTreeHyperLinkInfo
  {
    public string Target;
    public string Href;
    public string Class;
  }
}
