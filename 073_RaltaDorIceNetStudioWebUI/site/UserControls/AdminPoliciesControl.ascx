<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminPoliciesControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%-- Policy classes and policies: the delete buttons remove the checked ones (check_policy_class_<id>, check_policy_<id>). --%>
<p class="ice_text_subtitle">Policy classes</p>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Description</th></tr>
<% foreach (IPolicyClass policyClass in Repository.GetPolicyClasses()) { %>
    <tr>
        <td><input type="checkbox" name="check_policy_class_<%= Html(policyClass.Id) %>" /></td>
        <td><a href="policyclass_details.aspx?itemid=<%= Url(policyClass.Id) %>"><%= Html(policyClass.Name) %></a></td>
        <td><%= Html(policyClass.DisplayName) %></td>
        <td><%= Html(policyClass.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeletePolicyClass" runat="server" Text="Delete Policy Class" OnClick="DeletePolicyClassBtn_Click" /></div>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputCreatePolicyClassName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlInputCreatePolicyClassDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputCreatePolicyClassDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreatePolicyClass" runat="server" Text="Create Policy Class" OnClick="CreatePolicyClassBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Policies</p>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Policy class</th><th>Description</th></tr>
<% foreach (IPolicy policy in Repository.GetPolicies()) { %>
    <tr>
        <td><input type="checkbox" name="check_policy_<%= Html(policy.Id) %>" /></td>
        <td><a href="policy_details.aspx?itemid=<%= Url(policy.Id) %>"><%= Html(policy.Name) %></a></td>
        <td><%= Html(policy.PolicyClass.Name) %></td>
        <td><%= Html(policy.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeletePolicy" runat="server" Text="Delete Policy" OnClick="DeletePolicyBtn_Click" /></div>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputCreatePolicyName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputCreatePolicyDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Policy class</td><td><asp:DropDownList ID="aspDdlPolicyClasses" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreatePolicy" runat="server" Text="Create Policy" OnClick="CreatePolicyBtn_Click" /></td></tr>
</table>
