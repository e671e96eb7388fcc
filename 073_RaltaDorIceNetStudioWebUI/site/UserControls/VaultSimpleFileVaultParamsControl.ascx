<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultSimpleFileVaultParamsControl" %>
<table class="ice_details">
    <tr><td>Base path</td><td><asp:TextBox ID="aspTextBoxBasePath" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
</table>
