<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelationshipCreatePage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Create relationship</p>
<table class="ice_details">
    <tr><td>From <a href="object_details.aspx?oid=<%= Url(m_pFirstObject.Id) %>"><%= Html(m_pFirstObject.Name) %></a> to <a href="object_details.aspx?oid=<%= Url(m_pSecondObject.Id) %>"><%= Html(m_pSecondObject.Name) %></a></td><td><asp:PlaceHolder ID="aspRelTypeListRight" runat="server" /></td></tr>
<% if (m_unknownDirection) { %>
    <tr><td>From <a href="object_details.aspx?oid=<%= Url(m_pSecondObject.Id) %>"><%= Html(m_pSecondObject.Name) %></a> to <a href="object_details.aspx?oid=<%= Url(m_pFirstObject.Id) %>"><%= Html(m_pFirstObject.Name) %></a></td><td><asp:PlaceHolder ID="aspRelTypeListLeft" runat="server" /></td></tr>
<% } %>
    <tr><td>Description</td><td><textarea id="htmlCreateRelDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create" OnClick="CreateRelBtn_Click" /></td></tr>
</table>
</asp:Content>
