<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%-- The licence of the repository as the application reads it (the licence file that web.config names), or the
     refusal. Linked from the error page, which has no page class for it. --%>
<script runat="server">
    protected string m_licenseText;
    protected string m_users;

    protected override void OnInit(EventArgs e)
    {
        SelectedMainTab = "Info";
        base.OnInit(e);
        try
        {
            m_licenseText = IceNetHttpApplicationInstance.LicenseDisplayText;
            int users = IceNetHttpApplicationInstance.LicensedNumberOfUsers;
            m_users = users == 0 ? "unlimited" : users.ToString();
        }
        catch (Exception ex)
        {
            m_licenseText = ex.Message;
        }
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <p class="ice_text_title">Licence</p>
    <table class="ice_details">
        <tr><td>Licence file</td><td><%= Html(RaltaDor.IceNet.Web.IceNetHttpApplication.LicenseFilePath) %></td></tr>
        <tr><td>Licence</td><td><%= Html(m_licenseText) %></td></tr>
        <tr><td>Licensed users</td><td><%= Html(m_users) %></td></tr>
    </table>
</asp:Content>
