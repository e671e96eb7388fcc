<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminSystemAuthorizationsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%-- The system authorization profiles: the delete button removes the checked ones (check_sysauth_<id>). --%>
<input type="hidden" id="SystemItemId" runat="server" />
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Description</th></tr>
<% foreach (IProfile profile in Repository.GetProfiles()) { %>
    <tr>
        <td><input type="checkbox" name="check_sysauth_<%= Html(profile.Id) %>" /></td>
        <td><a href="sysauth_details.aspx?itemid=<%= Url(profile.Id) %>"><%= Html(profile.Name) %></a></td>
        <td><%= Html(profile.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteSysAuth" runat="server" Text="Delete Sys Auth" OnClick="DeleteSysAuthBtn_Click" /></div>

<p class="ice_text_subtitle">Create system authorization</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputCreateSysAuthItemName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputCreateSysAuthItemDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateSysAuth" runat="server" Text="Create Sys Auth" OnClick="CreateSysAuthBtn_Click" /></td></tr>
</table>
