<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultAzureBlobVaultParamsControl" %>
<div class="ice_section"><asp:Label ID="aspLabelProtocol" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxConnectionString" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxContainer" runat="server" /></div>
<div class="ice_section"><asp:TextBox ID="aspTextBoxKeyPrefix" runat="server" /></div>
<div class="ice_section"><asp:DropDownList ID="aspDropDownStorageMode" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
