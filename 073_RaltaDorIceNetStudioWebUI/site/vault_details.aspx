<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.VaultDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<div class="ice_section"><input type="text" id="htmlUpdateName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlUpdateDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlUpdateDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Label ID="aspLabelVaultType" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnUpdate" runat="server" Text="Update" OnClick="UpdateBtn_Click" /></div>
<div class="ice_section"><div id="htmlDivVaultParamsContainer" runat="server"></div></div>
<div class="ice_section"><div id="htmlDivVaultParams" runat="server"></div></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonWithoutParams" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonSimpleFileVault" runat="server" OnClick="VaultType_Change" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonIceVault" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonCryptoVault" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonAwsS3Vault" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonAzureBlobVault" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonCustomVault" runat="server" /></div>
<div class="ice_section"><div id="htmlDivTestConnectionResult" runat="server"></div></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxMaxResults" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxChangedBefore" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxUuidStartsWith" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxHashStartsWith" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxUnreferenced" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxCompleteHash" runat="server" /></div>
<div class="ice_section"><asp:CheckBox ID="aspCheckBoxAllVaults" runat="server" /></div>
<div class="ice_section"><div id="htmlDivFileContentList" runat="server"></div></div>
<div class="ice_section"><input type="file" id="htmlInputFile" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="List Content" OnClick="ListContentBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Delete Content" OnClick="DeleteContentBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Create Content" OnClick="CreateContentBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Test Connection" OnClick="TestConnectionBtn_Click" /></div>
</asp:Content>
