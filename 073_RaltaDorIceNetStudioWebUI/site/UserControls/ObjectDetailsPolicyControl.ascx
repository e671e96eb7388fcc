<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsPolicyControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnRemovePolicy" runat="server" Text="Remove Policy" OnClick="RemovePolicyBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlAddPolicy" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnAddPolicy" runat="server" Text="Add Policy" OnClick="AddPolicyBtn_Click" /></div>
