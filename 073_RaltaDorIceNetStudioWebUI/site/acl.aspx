<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AclPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%@ Import Namespace="RaltaDor.IceNet.Sdk.Utils" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Authorizations of <img src="<%= m_itemIcon %>" alt="" /> <%= Html(m_displayType) %> <a href="<%= m_itemUrl %>"><%= Html(m_displayName) %></a></p>
<table id="htmlAuthorizations" class="ice_datatable">
    <tr><th></th><th>Party</th><th>Authorization</th></tr>
<% foreach (AuthorizationEntry entry in Repository.GetAuthorizations(m_itemType, m_itemId)) { %>
    <tr><td><input type="checkbox" name="del_auth_<%= Html(entry.PartyId) %>" /></td><td><a href="user_details.aspx?pid=<%= Url(entry.PartyId) %>"><%= Html(entry.PartyName) %></a></td><td><%= Html(DatabaseUtils.GetAuthorizationText(entry.Authorization)) %></td></tr>
<% } %>
<% QualificationEntry[] qualifications = new QualificationEntry[0];
   if (m_itemType == AuthorizedItemType.Policy) qualifications = Repository.GetQualifications(Repository.GetPolicyById(m_itemId));
   else if (m_itemType == AuthorizedItemType.Folder) qualifications = Repository.GetQualifications(Repository.GetFolder(m_itemId));
   else if (m_itemType == AuthorizedItemType.Object) qualifications = Repository.GetQualifications(Repository.GetObject(m_itemId));
   foreach (QualificationEntry q in qualifications) { %>
    <tr><td><input type="checkbox" name="del_quali_<%= Html(q.PartyId) %>_<%= Html(q.QualificationId) %>" /></td><td><a href="user_details.aspx?pid=<%= Url(q.PartyId) %>"><%= Html(q.PartyName) %></a></td><td>Qualification <%= Html(q.QualificationDisplayName) %></td></tr>
<% } %>
</table>
<% if (m_itemType == AuthorizedItemType.Folder) { %><input type="checkbox" name="propagate_delete" /> also from the subfolders<% } %>
<asp:Button runat="server" Text="Remove" OnClick="DelAuthBtn_Click" />
<p class="ice_text_subtitle">Add</p>
<table class="ice_details">
    <tr><td>Party</td><td><asp:DropDownList ID="PartyList" runat="server" /></td></tr>
    <tr><td>Authorization</td><td><asp:DropDownList ID="AuthLevelList" runat="server" /></td></tr>
<% if (m_itemType == AuthorizedItemType.Folder) { %>
    <tr><td></td><td><input type="checkbox" name="propagate_add" /> also to the subfolders</td></tr>
<% } %>
    <tr><td></td><td><asp:Button runat="server" Text="Add" OnClick="AddAuthBtn_Click" /></td></tr>
</table>
</asp:Content>
