<%@ Page Language="C#" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.UI.info.info" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>BatchHub - Info</title></head>
<body>
  <form id="form1" runat="server">
    <asp:Panel ID="phFolder" runat="server" />
  </form>
</body>
</html>
