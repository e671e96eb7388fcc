<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.VaultDetailsPage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Vault <%= Html(m_pVault.Name) %></p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlUpdateName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlUpdateDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlUpdateDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Vault type</td><td><asp:Label ID="aspLabelVaultType" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnUpdate" runat="server" Text="Update" OnClick="UpdateBtn_Click" /></td></tr>
</table>

<%-- The kind of storage and its parameters; an unset vault has none (the code removes the kinds). --%>
<div id="htmlDivVaultParamsContainer" runat="server">
    <div id="htmlDivVaultParams" runat="server">
        <p class="ice_text_subtitle">Storage</p>
        <asp:RadioButton ID="aspRadioButtonWithoutParams" runat="server" GroupName="VaultKind" Text="Without parameters" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonSimpleFileVault" runat="server" GroupName="VaultKind" Text="Simple file vault" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonIceVault" runat="server" GroupName="VaultKind" Text="Vault server" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonCryptoVault" runat="server" GroupName="VaultKind" Text="Crypto vault" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonAwsS3Vault" runat="server" GroupName="VaultKind" Text="AWS S3" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonAzureBlobVault" runat="server" GroupName="VaultKind" Text="Azure Blob Storage" AutoPostBack="true" OnCheckedChanged="VaultType_Change" /><br />
        <asp:RadioButton ID="aspRadioButtonCustomVault" runat="server" GroupName="VaultKind" Text="Custom" AutoPostBack="true" OnCheckedChanged="VaultType_Change" />
    </div>
</div>
<asp:Button runat="server" Text="Test connection" OnClick="TestConnectionBtn_Click" />
<div id="htmlDivTestConnectionResult" runat="server"></div>

<p class="ice_text_subtitle">File contents</p>
<table class="ice_details">
    <tr><td>Max. results</td><td><asp:TextBox ID="aspTextBoxMaxResults" runat="server" /></td></tr>
    <tr><td>Changed before</td><td><asp:TextBox ID="aspTextBoxChangedBefore" runat="server" /></td></tr>
    <tr><td>UUID starts with</td><td><asp:TextBox ID="aspTextBoxUuidStartsWith" runat="server" /></td></tr>
    <tr><td>Hash starts with</td><td><asp:TextBox ID="aspTextBoxHashStartsWith" runat="server" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxUnreferenced" runat="server" Text="Unreferenced only" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxCompleteHash" runat="server" Text="Complete hash" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="aspCheckBoxAllVaults" runat="server" Text="All vaults" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="List" OnClick="ListContentBtn_Click" /> <asp:Button runat="server" Text="Delete" OnClick="DeleteContentBtn_Click" /></td></tr>
    <tr><td>File</td><td><input type="file" id="htmlInputFile" runat="server" /> <asp:Button runat="server" Text="Create content" OnClick="CreateContentBtn_Click" /></td></tr>
</table>
<div id="htmlDivFileContentList" runat="server"></div>
</asp:Content>
