<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultIceVaultParamsControl" %>
<div class="ice_section"><asp:Label ID="aspLabelProtocol" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxBaseUrl" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxBaseClientUrl" runat="server" /></div>
<div class="ice_section"><asp:Label ID="aspLabelKey" runat="server" /></div>
<div class="ice_section"><asp:LinkButton ID="aspButtonDownloadPrivateKey" runat="server" Text="Download Private Key" OnClick="ButtonDownloadPrivateKey_Click" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonLeaveKey" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonGenerateNewKey" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonUploadKey" runat="server" /></div>
<div class="ice_section"><asp:FileUpload ID="aspFileUploadKey" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxMaxRequestSize" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
<div class="ice_section"><asp:Label ID="aspLabelPublicKey" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonDownloadPublicKey" runat="server" Text="Download Public Key" OnClick="ButtonDownloadPublicKey_Click" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnCreatePrivateKeyPackage" runat="server" value="Create Private Key Package" onserverclick="CreateVaultPrivateKeyPackageBtn_Click" /></div>
