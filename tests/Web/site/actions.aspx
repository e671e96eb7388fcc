<%@ Page Language="C#" %>
<%@ Register Assembly="RaltaDor.IceNet.Web" Namespace="RaltaDor.IceNet.Web.UI.Controls" TagPrefix="ice" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Actions</title></head>
<body>
  <form runat="server">
    <ice:ActionBox ID="actions" runat="server" Title="Actions">
      <ice:ActionBoxItem Text="Open the help" NavigateUrl="~/hello.txt" />
      <ice:ActionBoxSeparatorItem />
      <ice:ActionBoxItem Text="Back" NavigateUrl="~/" />
    </ice:ActionBox>
  </form>
</body>
</html>
