<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminUsersControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database.UserManagement" %>
<%-- Users and teams of the repository: the delete buttons remove the checked parties (deluser_<id>, delrole_<id>). --%>
<p class="ice_text_subtitle">Users</p>
<table id="htmlUsers" class="ice_datatable">
    <tr><th><input type="checkbox" onclick="return CheckAllBoxes('htmlUsers', this.checked);" /></th><th>Name</th><th>Description</th><th>External id</th><th>Last active (inactive users)</th></tr>
<% foreach (IParty party in Repository.GetParties()) { if (!(party is IUser)) continue; %>
    <tr>
        <td><input type="checkbox" name="deluser_<%= Html(party.Id) %>" /></td>
        <td><img src="<%= GetPartyTypeIcon(party) %>" alt="<%= Html(GetPartyTypeDisplay(party)) %>" /> <a href="user_details.aspx?pid=<%= Url(party.Id) %>"><%= Html(party.Name) %></a></td>
        <td><%= Html(party.Description) %></td>
        <td><%= Html(((IUser)party).ExternalId) %></td>
        <td><%= Html(GetLastActiveOnDisplay(party)) %></td>
    </tr>
<% } %>
</table>
<asp:Button ID="htmlBtnDeleteUser" runat="server" Text="Delete users" OnClick="DelPartyUserBtn_Click" />

<p class="ice_text_subtitle">Groups and roles</p>
<table id="htmlTeams" class="ice_datatable">
    <tr><th><input type="checkbox" onclick="return CheckAllBoxes('htmlTeams', this.checked);" /></th><th>Name</th><th>Type</th><th>Description</th></tr>
<% foreach (IParty party in Repository.GetParties()) { if (party is IUser) continue; %>
    <tr>
        <td><input type="checkbox" name="delrole_<%= Html(party.Id) %>" /></td>
        <td><img src="<%= GetPartyTypeIcon(party) %>" alt="" /> <a href="user_details.aspx?pid=<%= Url(party.Id) %>"><%= Html(party.Name) %></a></td>
        <td><%= Html(GetPartyTypeDisplay(party)) %></td>
        <td><%= Html(party.Description) %></td>
    </tr>
<% } %>
</table>
<asp:Button ID="htmlBtnDeleteParty" runat="server" Text="Delete groups and roles" OnClick="DelPartyRoleBtn_Click" />

<p class="ice_text_subtitle">Create</p>
<table class="ice_details">
    <tr><td>Type</td><td><asp:DropDownList ID="htmlCreatePartyType" runat="server">
        <asp:ListItem Value="user" Text="User" />
        <asp:ListItem Value="group" Text="Group" />
        <asp:ListItem Value="role" Text="Role" />
    </asp:DropDownList></td></tr>
    <tr><td>Name</td><td><input type="text" id="htmlCreatePartyName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlCreatePartyDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>External id</td><td><input type="text" id="htmlCreatePartExternalId" runat="server" /></td></tr>
    <tr><td>Password</td><td><asp:TextBox ID="htmlCreatePartyPwd" runat="server" TextMode="Password" /></td></tr>
    <tr><td>Repeat password</td><td><asp:TextBox ID="htmlCreatePartyRepPwd" runat="server" TextMode="Password" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxPartyNoPwd" runat="server" Text="No password" /></td></tr>
    <tr><td></td><td><asp:CheckBox ID="htmlCheckBoxPartyInactive" runat="server" Text="Inactive" /></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateParty" runat="server" Text="Create" OnClick="AddPartyBtn_Click" /></td></tr>
</table>
