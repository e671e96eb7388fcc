/*
 * Writes a script into the picker popup page that copies the chosen item's id and text back into
 * two elements of the window that opened it, doing nothing when there is no opener.
 */
using System.Text;
using System.Web;

namespace RaltaDor.IceNet.Web.UI {
    /// <summary>
    /// Default webpage for PickerWebControl.<br/>
    /// Implements a default Page_Load mechanism for the internal selection things.<br/>
    /// <br/>
    /// A picker selection should call <b>HandlePickedItem</b> directly.<br/>
    /// </summary>
    public class PickerWebPage : IceNetWebPage {
        protected void HandlePickedItem(string itemId,string itemText) {
            StringBuilder s=new StringBuilder();
            s.Append("<script language=\"javascript\" type=\"text/javascript\">\n");
            s.Append(" if (opener != null)");
            s.Append(" {\n");
            // The cid and ctext request values give the opener's element ids, and the item values
            // are also JavaScript-string-encoded so quotes or backslashes cannot end the string
            // literals early.
            s.Append("  var controlId   = opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(this.Request["cid"]) + "\");\n");
            s.Append("  var controlText = opener.document.getElementById(\"" + HttpUtility.JavaScriptStringEncode(this.Request["ctext"]) + "\");\n");
            s.Append("  controlId.value   = \"" + HttpUtility.JavaScriptStringEncode(itemId) + "\";\n");
            // Only ctype equal to textbox sets the text element's value; any other or missing
            // ctype sets innerHTML instead, as for a span or label.
            if (this.Request["ctype"]=="textbox") s.Append("  controlText.value = \"" + HttpUtility.JavaScriptStringEncode(itemText) + "\";\n");
            else s.Append("  controlText.innerHTML = \"" + HttpUtility.JavaScriptStringEncode(itemText) + "\";\n");
            s.Append(" }\n");
            s.Append("\n");
            s.Append(" //window.close();\n");
            s.Append("</script>");
            
            // Because the key is fixed, ClientScriptManager ignores a second registration in the
            // same request, so only the first pick's script is emitted.
            this.ClientScript.RegisterClientScriptBlock(typeof(PickerWebPage),"pickerwebpage_pick",s.ToString());
        }
    }
}
