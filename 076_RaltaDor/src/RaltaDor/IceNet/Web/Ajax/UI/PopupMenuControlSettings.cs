namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// What the client sends with a popup menu request (see <see cref="Extenders.PopupMenuExtender"/>): which builder
  /// makes the menu, where it is shown and which control receives the chosen command.
  /// </summary>
  public class PopupMenuControlSettings
  {
    /// <summary>
    /// Width of a menu column (a CSS length, empty for the default).
    /// </summary>
    public string ColumnWidth;

    /// <summary>
    /// Client id of the panel the menu is written into.
    /// </summary>
    public string PopupMenuControlUniqueId;

    /// <summary>
    /// "Type,Assembly" of the <see cref="Controls.PopupMenuBuilder"/> that builds the menu.
    /// </summary>
    public string PopupMenuManagerIdentifier;

    /// <summary>
    /// Client id of the control that posts the chosen command back.
    /// </summary>
    public string PopupMenuPostBackControlClientId;
  }
}
