<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.FileContentDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<p class="ice_text_title">File content <%= Html(m_sFileContent.Uuid) %></p>
<table class="ice_details">
    <tr><td>Vault</td><td><%= Html(m_sFileContent.VaultName) %></td></tr>
    <tr><td>Size</td><td><%= m_sFileContent.Size %></td></tr>
    <tr><td>Hash</td><td><%= Html(m_sFileContent.Hash) %></td></tr>
    <tr><td>Created</td><td><%= Html(m_sFileContent.CreatedOn.ToLocalTime().ToString()) %> <%= Html(m_sFileContent.CreatedBy) %></td></tr>
    <tr><td>Changed</td><td><%= Html(m_sFileContent.ChangedOn.ToLocalTime().ToString()) %> <%= Html(m_sFileContent.ChangedBy) %></td></tr>
</table>
<p class="ice_text_subtitle">Used by</p>
<table class="ice_datatable">
    <tr><th>File</th><th>Version</th><th>File name</th></tr>
<% foreach (FileContentUsage usage in m_aFileContentUsages) { %>
    <tr><td><a href="object_details.aspx?oid=<%= Url(usage.File.Id) %>"><%= Html(usage.File.Name) %></a></td><td><%= usage.Version.Version %></td><td><%= Html(usage.Version.FileName) %></td></tr>
<% } %>
</table>
<p class="ice_text_subtitle">Duplicates (same hash)</p>
<table class="ice_datatable">
    <tr><th>Content UUID</th><th>Vault</th><th>Size</th></tr>
<% foreach (FileContent duplicate in m_aFileContentDuplicates) { %>
    <tr><td><a href="filecontent_details.aspx?fcuuid=<%= Url(duplicate.Uuid) %>"><%= Html(duplicate.Uuid) %></a></td><td><%= Html(duplicate.VaultName) %></td><td><%= duplicate.Size %></td></tr>
<% } %>
</table>
</asp:Content>
