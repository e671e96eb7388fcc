using System;

namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When the user selects a command from a PopupMenu this method is called.
  /// The method resides in your outer panel class.
  /// </summary>
  public delegate void PopupMenuCommandEventHandler(Object sender, PopupMenuCommandEventArgs e);

  /// <summary>
  /// The command chosen in a popup menu and the argument value of the element the menu was opened on.
  /// </summary>
  public class PopupMenuCommandEventArgs : EventArgs
  {
    private readonly string m_argValue;
    private readonly string m_command;

    public PopupMenuCommandEventArgs(string argValue, string command)
    {
      m_argValue = argValue;
      m_command = command;
    }

    public string ArgValue
    {
      get { return m_argValue; }
    }

    public string Command
    {
      get { return m_command; }
    }
  }
}
