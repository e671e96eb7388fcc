<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FolderCreatePage" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">Create folder in <a href="folder_details.aspx?fid=<%= Url(m_pFolder.Id) %>"><%= Html(m_pFolder.Name) %></a></p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="htmlCreateObjectName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="htmlCreateObjectDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create folder" OnClick="CreateFolderBtn_Click" /></td></tr>
</table>
</asp:Content>
