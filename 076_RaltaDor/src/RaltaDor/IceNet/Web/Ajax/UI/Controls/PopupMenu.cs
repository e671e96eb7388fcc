/*
 * Holds the rows of a popup menu and renders them as an HTML fragment string.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls {
  public class PopupMenu {
    public string Width;
    public bool ImagesEnabled;
    public List<PopupRow> PopupRows;

    public PopupMenu() {
      PopupRows = new List<PopupRow>();
    }

    /// <summary>
    /// Returns an empty string when there are no rows. Otherwise, each row writes itself through
    /// one HtmlTextWriter into a StringBuilder, with empty strings for both extra arguments.
    /// </summary>
    public string GetInnerHtml() {
      StringBuilder pHtml = new StringBuilder();

      if (PopupRows.Count > 0) {
        using (HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(pHtml))) {
          for (int i = 0; i < PopupRows.Count; i++) {
            PopupRows[i].AddRow(writer, "", "");
          }
        }
      }

      return pHtml.ToString();
    }
  }
}
