using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;


namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When clicking on a DhtmlTreeNode with its reference type set to "OuterHandler"
  /// this method is called. The method resides in your outer panel class.
  /// </summary>
  public delegate void DhtmlTreeNodeClickEventHandler(Object sender, DhtmlTreeNodeClickEventArgs e);

  /// <summary>
  /// The node that was clicked, as posted back by the tree (its encoded node id).
  /// </summary>
  public class DhtmlTreeNodeClickEventArgs : EventArgs
  {
    private readonly DhtmlTreeNodeId m_nodeId;

    public DhtmlTreeNodeClickEventArgs(DhtmlTreeNodeId nodeId)
    {
      m_nodeId = nodeId;
    }

    /// <summary>
    /// Type and identifiers of the clicked node.
    /// </summary>
    public DhtmlTreeNodeId NodeId
    {
      get { return m_nodeId; }
    }
  }
}
