using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;


namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When the user selects a command from a PopupMenu this method is called.
  /// The method resides in your outer panel class.
  /// </summary>
  public delegate void FolderTreePopupMenuCommandEventHandler(Object sender, FolderTreePopupMenuCommandEventArgs e);
}
