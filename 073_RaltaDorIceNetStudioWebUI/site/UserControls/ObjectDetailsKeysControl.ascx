<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsKeysControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteAlias" runat="server" Text="Delete Alias" OnClick="DeleteAliasBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlCreateAlias" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreateAlias" runat="server" Text="Create Alias" OnClick="CreateAliasBtn_Click" /></div>
