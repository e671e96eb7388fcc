<%@ Page Language="C#" %>
<%@ Import Namespace="RaltaDor.IceNet.Web.UI" %>
<%@ Import Namespace="RaltaDor.IceNet.Web.UI.Controls" %>
<%@ Register Assembly="RaltaDor.IceNet.Web" Namespace="RaltaDor.IceNet.Web.UI.Controls" TagPrefix="ice" %>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        // An image item whose text holds markup characters; with ?shortcut it has a keyboard
        // shortcut and a click script instead of a navigate URL.
        ActionBoxImageItem item = new ActionBoxImageItem();
        item.Text = "Tom & <Jerry>";
        if (Request["shortcut"] != null)
        {
            item.Shortcut = "Ctrl+K";
            item.JavaScriptEvents.Add(JavaScriptEvent.onClick, "alert(1);");
        }
        else
            item.NavigateUrl = "~/hello.txt";
        actions.Items.Add(item);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Image items</title></head>
<body>
  <form runat="server">
    <ice:ActionBox ID="actions" runat="server" Title="Actions" />
  </form>
</body>
</html>
