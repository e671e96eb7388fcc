<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.VaultSimpleFileVaultParamsControl" %>
<div class="ice_section"><asp:TextBox ID="aspTextBoxBasePath" runat="server" /></div>
<div class="ice_section"><asp:Button ID="aspButtonSave" runat="server" Text="Save" OnClick="SaveButton_Click" /></div>
