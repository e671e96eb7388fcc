<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminSystemAuthorizationsControl" %>
<div class="ice_section"><input type="hidden" id="SystemItemId" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteSysAuth" runat="server" Text="Delete Sys Auth" OnClick="DeleteSysAuthBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreateSysAuthItemName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputCreateSysAuthItemDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreateSysAuth" runat="server" Text="Create Sys Auth" OnClick="CreateSysAuthBtn_Click" /></div>
