<%@ Page Language="C#" AutoEventWireup="true" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%@ Import Namespace="System.Web.Security" %>
<%@ Import Namespace="RaltaDor.IceNet.Domain.UserManagement" %>
<%-- The login page of the Forms authentication (web.config loginUrl): the user's name and password are checked as
     the services' Login checks them (UserManagementUtils.ValidateAuthentication on a repository opened as
     Administrator); a refusal, the licence's included, is shown as the code words it. --%>
<script runat="server">
    void LoginBtn_Click(object sender, EventArgs e)
    {
        try
        {
            string message;
            if (UserManagementUtils.ValidateAuthentication(IceNetHttpApplicationInstance.CreateRepository("Administrator"), aspUserName.Text, aspPassword.Text, out message))
            {
                FormsAuthentication.RedirectFromLoginPage(aspUserName.Text, false);
                return;
            }
            aspMessage.Text = Server.HtmlEncode(message);
        }
        catch (Exception ex)
        {
            aspMessage.Text = Server.HtmlEncode(ex.Message);
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>ice.NET Studio - Login</title>
</head>
<body>
    <form id="form1" runat="server">
        <div class="ice_page">
            <p class="ice_text_title">ice.NET Studio</p>
            <table class="ice_details">
                <tr><td>User</td><td><asp:TextBox ID="aspUserName" runat="server" /></td></tr>
                <tr><td>Password</td><td><asp:TextBox ID="aspPassword" runat="server" TextMode="Password" /></td></tr>
                <tr><td></td><td><asp:Button ID="aspLogin" runat="server" Text="Login" OnClick="LoginBtn_Click" /></td></tr>
            </table>
            <p class="ice_text_error"><asp:Label ID="aspMessage" runat="server" /></p>
        </div>
    </form>
</body>
</html>
