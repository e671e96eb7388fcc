<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultIceVaultParamsControl" %>
<table class="ice_details">
    <tr><td>Protocol</td><td><asp:Label ID="aspLabelProtocol" runat="server" /></td></tr>
    <tr><td>Base URL</td><td><asp:TextBox ID="aspTextBoxBaseUrl" runat="server" /></td></tr>
    <tr><td>Base client URL</td><td><asp:TextBox ID="aspTextBoxBaseClientUrl" runat="server" /></td></tr>
    <tr><td>Private key</td><td><asp:Label ID="aspLabelKey" runat="server" /></td></tr>
    <tr><td></td><td><asp:LinkButton ID="aspButtonDownloadPrivateKey" runat="server" Text="Download Private Key" OnClick="ButtonDownloadPrivateKey_Click" /></td></tr>
    <tr><td></td><td><asp:RadioButton ID="aspRadioButtonLeaveKey" runat="server" GroupName="KeyMode" Text="Leave the key" /></td></tr>
    <tr><td></td><td><asp:RadioButton ID="aspRadioButtonGenerateNewKey" runat="server" GroupName="KeyMode" Text="Generate a new key" /></td></tr>
    <tr><td></td><td><asp:RadioButton ID="aspRadioButtonUploadKey" runat="server" GroupName="KeyMode" Text="Upload a key" /></td></tr>
    <tr><td></td><td><asp:FileUpload ID="aspFileUploadKey" runat="server" /></td></tr>
    <tr><td>Max. request size</td><td><asp:TextBox ID="aspTextBoxMaxRequestSize" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></td></tr>
    <tr><td>Public key</td><td><asp:Label ID="aspLabelPublicKey" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="aspButtonDownloadPublicKey" runat="server" Text="Download Public Key" OnClick="ButtonDownloadPublicKey_Click" /></td></tr>
    <tr><td></td><td><input type="submit" id="htmlBtnCreatePrivateKeyPackage" runat="server" value="Create Private Key Package" onserverclick="CreateVaultPrivateKeyPackageBtn_Click" /></td></tr>
</table>
