<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database.UserManagement" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title"><img src="<%= GetPartyTypeIcon(m_pParty) %>" alt="" /> <%= Html(GetPartyTypeDisplay(m_pParty)) %> <%= Html(m_pParty.Name) %></p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>External id</td><td><input type="text" id="htmlInputExternalId" runat="server" /></td></tr>
    <tr><td>Created</td><td><asp:Label ID="htmlLabelCreatedOn" runat="server" /> <asp:Label ID="htmlLabelCreatedBy" runat="server" /></td></tr>
    <tr><td>Changed</td><td><asp:Label ID="htmlLabelChangedOn" runat="server" /> <asp:Label ID="htmlLabelChangedBy" runat="server" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxInactive" runat="server" Text="Inactive" /></td></tr>
    <tr><td>Last active</td><td><asp:Label ID="htmlLabelLastActiveOn" runat="server" /></td></tr>
    <tr><td></td><td><input type="submit" id="htmlBtnSubmit" runat="server" value="Update" onserverclick="UpdateBtn_Click" /></td></tr>
</table>

<% if (m_pParty is ITeam) { ITeam team = (ITeam)m_pParty; %>
<p class="ice_text_subtitle">Members</p>
<table id="htmlMembers" class="ice_datatable">
<% foreach (IParty member in team.GetMembers()) { %>
    <tr><td><input type="checkbox" name="rem_<%= Html(member.Id) %>" /></td><td><img src="<%= GetPartyTypeIcon(member) %>" alt="" /> <a href="user_details.aspx?pid=<%= Url(member.Id) %>"><%= Html(member.Name) %></a></td><td><%= Html(GetPartyTypeDisplay(member)) %></td></tr>
<% } %>
</table>
<input type="button" id="htmlBtnRemoveParty" runat="server" value="Remove members" onserverclick="RemPartyBtn_Click" />
<p class="ice_text_subtitle">Add members</p>
<table id="htmlCandidates" class="ice_datatable">
<% foreach (IParty party in Repository.GetParties()) { if (party.Id == m_pParty.Id || team.HasMember(party)) continue; %>
    <tr><td><input type="checkbox" name="add_<%= Html(party.Id) %>" /></td><td><img src="<%= GetPartyTypeIcon(party) %>" alt="" /> <a href="user_details.aspx?pid=<%= Url(party.Id) %>"><%= Html(party.Name) %></a></td><td><%= Html(GetPartyTypeDisplay(party)) %></td></tr>
<% } %>
</table>
<asp:Button ID="htmlBtnAddParty" runat="server" Text="Add members" OnClick="AddPartyBtn_Click" />
<% } %>

<% if (m_pParty is IUser) { %>
<p class="ice_text_subtitle">Password</p>
<table class="ice_details">
    <tr><td>Password</td><td><asp:TextBox ID="htmlChangePwd" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Repeat password</td><td><asp:TextBox ID="htmlChangePwd2" runat="server" TextMode="Password" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxNoPwd" runat="server" Text="No password" /></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnChangePassword" runat="server" Text="Change password" OnClick="ChangePwdBtn_Click" /></td></tr>
</table>
<% } %>

<p class="ice_text_subtitle">Authorizations</p>
<asp:PlaceHolder ID="aspPlaceHolderAuthorization" runat="server" />
</asp:Content>
