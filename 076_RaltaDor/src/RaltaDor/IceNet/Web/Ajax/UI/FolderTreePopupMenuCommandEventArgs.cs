using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;


namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When the user selects a command from a PopupMenu this method is called.
  /// The method resides in your outer panel class.
  /// </summary>
  public delegate void FolderTreePopupMenuCommandEventHandler(Object sender, FolderTreePopupMenuCommandEventArgs e);

  /// <summary>
  /// The command chosen in the popup menu of a folder, and that folder's id.
  /// </summary>
  public class FolderTreePopupMenuCommandEventArgs : EventArgs
  {
    private readonly string m_folderId;
    private readonly string m_command;

    public FolderTreePopupMenuCommandEventArgs(string folderId, string command)
    {
      m_folderId = folderId;
      m_command = command;
    }

    public string FolderId
    {
      get { return m_folderId; }
    }

    public string Command
    {
      get { return m_command; }
    }
  }
}
