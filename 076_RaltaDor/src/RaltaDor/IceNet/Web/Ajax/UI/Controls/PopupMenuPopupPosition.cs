/*
 * Names the placements a popup menu can take: four corner combinations, or centered.
 */
namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  public enum PopupMenuPopupPosition
  {
    RightBottom,
    LeftBottom,
    RightTop,
    LeftTop,
    Center
  }
}
