<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsPolicyControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%-- The policies the object is in; the remove button takes it out of the checked ones (sel_policy_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Policy</th><th>Description</th></tr>
<% foreach (IPolicy policy in Repository.GetPolicies(Object)) { %>
    <tr><td><input type="checkbox" name="sel_policy_<%= Url(policy.Id) %>" /></td><td><a href="policy_details.aspx?itemid=<%= Url(policy.Id) %>"><%= Html(policy.Name) %></a></td><td><%= Html(policy.Description) %></td></tr>
<% } %>
</table>
<asp:Button ID="htmlBtnRemovePolicy" runat="server" Text="Remove" OnClick="RemovePolicyBtn_Click" />
Policy name <input type="text" id="htmlAddPolicy" runat="server" />
<asp:Button ID="htmlBtnAddPolicy" runat="server" Text="Add to policy" OnClick="AddPolicyBtn_Click" />
