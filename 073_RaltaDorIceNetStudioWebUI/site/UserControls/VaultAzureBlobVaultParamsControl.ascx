<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultAzureBlobVaultParamsControl" %>
<table class="ice_details">
    <tr><td>Protocol</td><td><asp:Label ID="aspLabelProtocol" runat="server" /></td></tr>
    <tr><td>Connection string</td><td><asp:TextBox ID="aspTextBoxConnectionString" runat="server" /></td></tr>
    <tr><td>Container</td><td><asp:TextBox ID="aspTextBoxContainer" runat="server" /></td></tr>
    <tr><td>Key prefix</td><td><asp:TextBox ID="aspTextBoxKeyPrefix" runat="server" /></td></tr>
    <tr><td>Storage mode</td><td><asp:DropDownList ID="aspDropDownStorageMode" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
</table>
