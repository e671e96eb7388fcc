<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultAwsS3VaultParamsControl" %>
<table class="ice_details">
    <tr><td>Protocol</td><td><asp:Label ID="aspLabelProtocol" runat="server" /></td></tr>
    <tr><td>Bucket</td><td><asp:TextBox ID="aspTextBoxBucket" runat="server" /></td></tr>
    <tr><td>Access key</td><td><asp:TextBox ID="aspTextBoxAccessKey" runat="server" /></td></tr>
    <tr><td>Secret key</td><td><asp:TextBox ID="aspTextBoxSecretKey" runat="server" /></td></tr>
    <tr><td>Region</td><td><asp:DropDownList ID="aspDropDownRegion" runat="server" /></td></tr>
    <tr><td>Other region</td><td><asp:TextBox ID="aspTextBoxRegion" runat="server" /></td></tr>
    <tr><td>Key prefix</td><td><asp:TextBox ID="aspTextBoxKeyPrefix" runat="server" /></td></tr>
    <tr><td>Storage mode</td><td><asp:DropDownList ID="aspDropDownStorageMode" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
</table>
