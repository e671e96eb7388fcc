using System.Web;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// One entry of a <see cref="PopupMenu"/>: a link to a URL, a command posted back to the page, or a separator.
  /// </summary>
  public class PopupRow
  {
    public string Text;
    public string NavigateUrl;
    public string Target;
    /// <summary>
    /// Command name posted back (with the menu's argument value) when the row has no URL.
    /// </summary>
    public string Command;
    public string ImageClass;
    public bool Enabled = true;
    public bool IsSeparator;

    public PopupRow()
    {
    }

    public PopupRow(string text, string navigateUrl)
    {
      Text = text;
      NavigateUrl = navigateUrl;
    }

    public static PopupRow CreateCommand(string text, string command)
    {
      PopupRow row = new PopupRow();
      row.Text = text;
      row.Command = command;
      return row;
    }

    public static PopupRow CreateSeparator()
    {
      PopupRow row = new PopupRow();
      row.IsSeparator = true;
      return row;
    }

    /// <summary>
    /// Writes the row as a list item. A command row posts "command|argValue" back to the control with the
    /// client id <paramref name="postBackControlClientId"/>; without one it writes a plain entry.
    /// </summary>
    public virtual void AddRow(HtmlTextWriter writer, string argValue, string postBackControlClientId)
    {
      if (IsSeparator)
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup_separator");
        writer.RenderBeginTag(HtmlTextWriterTag.Li);
        writer.RenderEndTag();
        return;
      }

      writer.AddAttribute(HtmlTextWriterAttribute.Class, Enabled ? "ice_popup" : "ice_popup_disabled");
      writer.RenderBeginTag(HtmlTextWriterTag.Li);

      if (Enabled)
      {
        if (!string.IsNullOrEmpty(NavigateUrl))
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Href, NavigateUrl);
          if (!string.IsNullOrEmpty(Target))
            writer.AddAttribute(HtmlTextWriterAttribute.Target, Target);
        }
        else if (!string.IsNullOrEmpty(Command) && !string.IsNullOrEmpty(postBackControlClientId))
        {
          writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:__doPostBack('" + HttpUtility.JavaScriptStringEncode(postBackControlClientId) + "','" + HttpUtility.JavaScriptStringEncode(Command + "|" + argValue) + "');");
        }
      }
      if (!string.IsNullOrEmpty(ImageClass))
        writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_menu_icon " + ImageClass);
      writer.RenderBeginTag(HtmlTextWriterTag.A);
      writer.WriteEncodedText(Text ?? "");
      writer.RenderEndTag();

      writer.RenderEndTag();
    }
  }
}
