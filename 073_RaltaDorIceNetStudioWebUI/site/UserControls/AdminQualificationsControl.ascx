<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminQualificationsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%-- The qualifications of the repository: the delete button removes the checked ones (check_quali_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Description</th></tr>
<% foreach (IQualification qualification in Repository.GetQualifications()) { %>
    <tr>
        <td><input type="checkbox" name="check_quali_<%= Html(qualification.Id) %>" /></td>
        <td><a href="qualification_details.aspx?itemid=<%= Url(qualification.Id) %>"><%= Html(qualification.Name) %></a></td>
        <td><%= Html(qualification.DisplayName) %></td>
        <td><%= Html(qualification.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><asp:Button ID="htmlBtnDeleteQualification" runat="server" Text="Delete Qualification" OnClick="DeleteQualificationBtn_Click" /></div>

<p class="ice_text_subtitle">Create qualification</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlInputCreateQualificationName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="htmlInputCreateQualificationDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlInputCreateQualificationDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnCreateQualification" runat="server" Text="Create Qualification" OnClick="CreateQualificationBtn_Click" /></td></tr>
</table>
