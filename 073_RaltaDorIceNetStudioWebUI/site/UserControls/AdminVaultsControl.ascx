<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminVaultsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%-- The vaults of the repository: the delete button removes the checked ones (delvault_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Description</th></tr>
<% foreach (IVault vault in m_aVaults) { %>
    <tr>
        <td><input type="checkbox" name="delvault_<%= Html(vault.Id) %>" /></td>
        <td><a href="vault_details.aspx?vid=<%= Url(vault.Id) %>"><%= Html(vault.Name) %></a></td>
        <td><%= Html(vault.DisplayName) %></td>
        <td><%= Html(vault.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteVault" runat="server" Text="Delete Vault" OnClick="DeleteVaultBtn_Click" /></div>

<p class="ice_text_subtitle">Create vault</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlCreateVaultName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlCreateVaultDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlCreateVaultDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Type</td><td><asp:DropDownList ID="htmlCreateVaultType" runat="server">
        <asp:ListItem Value="D" Text="Database vault" />
        <asp:ListItem Value="F" Text="File vault" />
        <asp:ListItem Value="C" Text="Crypto vault" />
    </asp:DropDownList></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateVault" runat="server" Text="Create Vault" OnClick="CreateVaultBtn_Click" /></td></tr>
</table>
