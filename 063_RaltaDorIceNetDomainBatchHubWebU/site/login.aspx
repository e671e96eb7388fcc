<%@ Page Language="C#" Inherits="RaltaDor.IceNet.Domain.BatchHub.Web.login" %>
<%-- The Forms login of the site: the login page of the BatchHub web library (017), administrators only where the
     ice.net authentication section says so. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>BatchHub - Login</title></head>
<body>
  <form id="form1" runat="server">
    <table>
      <tr><td>User name:</td><td><asp:TextBox ID="UserName" runat="server" /></td></tr>
      <tr><td>Password:</td><td><asp:TextBox ID="Password" TextMode="Password" runat="server" /></td></tr>
      <tr><td></td><td><asp:CheckBox ID="PersistCookie" Text="Stay logged in" runat="server" /></td></tr>
      <tr><td></td><td><input id="Submit1" type="submit" value="Login" runat="server" onserverclick="LoginBtn_Click" /></td></tr>
    </table>
    <asp:Label ID="aspLabelErrorMessage" CssClass="ice_text_error" runat="server" />
  </form>
</body>
</html>
