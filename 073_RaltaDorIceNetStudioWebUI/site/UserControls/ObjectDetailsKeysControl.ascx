<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsKeysControl" %>
<%-- The keys (aliases) of the object; the delete button removes the checked ones (sel_alias_<key>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Key</th></tr>
<% foreach (string alias in Object.GetKeys()) { %>
    <tr><td><input type="checkbox" name="sel_alias_<%= Url(alias) %>" /></td><td><%= Html(alias) %></td></tr>
<% } %>
</table>
<asp:Button ID="htmlBtnDeleteAlias" runat="server" Text="Delete" OnClick="DeleteAliasBtn_Click" />
<input type="text" id="htmlCreateAlias" runat="server" />
<asp:Button ID="htmlBtnCreateAlias" runat="server" Text="Add key" OnClick="CreateAliasBtn_Click" />
