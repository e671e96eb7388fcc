using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// The postback target of a <see cref="DhtmlTreeControl"/>: the tree's client script posts the encoded id of the
  /// clicked node ("type-identifiers", see <see cref="DhtmlTreeNodeId.EncodeNodeId"/>) as the event argument, and this
  /// button raises <see cref="NodeClick"/> with that node.
  /// </summary>
  public class DhtmlTreeNodeLinkButton : LinkButton
  {
    public event DhtmlTreeNodeClickEventHandler NodeClick;

    protected override void RaisePostBackEvent(string eventArgument)
    {
      // No argument carries no node, so no click is raised.
      if (string.IsNullOrEmpty(eventArgument))
        return;

      if (NodeClick != null)
        NodeClick(this, new DhtmlTreeNodeClickEventArgs(new DhtmlTreeNodeId(eventArgument)));
    }
  }
}
