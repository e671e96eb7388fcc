<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminPoliciesControl" %>
<div class="ice_section"><asp:Button ID="htmlBtnDeletePolicyClass" runat="server" Text="Delete Policy Class" OnClick="DeletePolicyClassBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreatePolicyClassName" runat="server" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreatePolicyClassDispName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputCreatePolicyClassDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreatePolicyClass" runat="server" Text="Create Policy Class" OnClick="CreatePolicyClassBtn_Click" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnDeletePolicy" runat="server" Text="Delete Policy" OnClick="DeletePolicyBtn_Click" /></div>
<div class="ice_section"><input type="text" id="htmlInputCreatePolicyName" runat="server" /></div>
<div class="ice_section"><textarea id="htmlInputCreatePolicyDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><asp:DropDownList ID="aspDdlPolicyClasses" runat="server" /></div>
<div class="ice_section"><asp:Button ID="htmlBtnCreatePolicy" runat="server" Text="Create Policy" OnClick="CreatePolicyBtn_Click" /></div>
