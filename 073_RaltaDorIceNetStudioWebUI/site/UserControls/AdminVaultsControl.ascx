<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminVaultsControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteVault" runat="server" Text="Delete Vault" OnClick="DeleteVaultBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlCreateVaultName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlCreateVaultDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlCreateVaultDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:DropDownList ID="htmlCreateVaultType" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreateVault" runat="server" Text="Create Vault" OnClick="CreateVaultBtn_Click" /></div>
