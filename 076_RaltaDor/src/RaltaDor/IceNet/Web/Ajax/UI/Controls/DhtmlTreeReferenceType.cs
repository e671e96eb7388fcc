/*
 * Chooses what clicking a tree node does; OuterHandler raises DhtmlTreeNodeClickEventHandler.
 */
namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  public enum DhtmlTreeReferenceType
  {
    None,
    Href,
    OuterHandler
  }
}
