using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;


namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When the user selects a command from a DhtmlTreeNode popup menu this method is called.
  /// The method resides in your outer panel class.
  /// </summary>
  public delegate void DhtmlTreePopupMenuCommandEventHandler(Object sender, DhtmlTreePopupMenuCommandEventArgs e);

  /// <summary>
  /// The command chosen in the popup menu of a tree node, and that node.
  /// </summary>
  public class DhtmlTreePopupMenuCommandEventArgs : EventArgs
  {
    private readonly DhtmlTreeNodeId m_nodeId;
    private readonly string m_command;

    public DhtmlTreePopupMenuCommandEventArgs(DhtmlTreeNodeId nodeId, string command)
    {
      m_nodeId = nodeId;
      m_command = command;
    }

    public DhtmlTreeNodeId NodeId
    {
      get { return m_nodeId; }
    }

    public string Command
    {
      get { return m_command; }
    }
  }
}
