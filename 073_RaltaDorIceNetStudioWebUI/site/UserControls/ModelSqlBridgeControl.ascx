<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelSqlBridgeControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- SQL views of the checked packages (pck_<id>) for the chosen database. --%>
<table id="htmlSqlBridgePackages" class="ice_datatable">
    <tr><th><input type="checkbox" onclick="CheckAll('htmlSqlBridgePackages', this.checked);" /></th><th>Package</th><th>Description</th></tr>
<% foreach (IPackage package in Repository.GetPackages()) { %>
    <tr><td><input type="checkbox" name="pck_<%= Html(package.Id) %>" /></td><td><a href="package_details.aspx?pid=<%= Url(package.Id) %>"><%= Html(package.Name) %></a></td><td><%= Html(package.Description) %></td></tr>
<% } %>
</table>
<table class="ice_details">
    <tr><td></td><td><input type="checkbox" id="htmlCheckBoxIncludeFolders" runat="server" /> Include folders</td></tr>
    <tr><td></td><td><input type="checkbox" id="htmlCheckBoxIncludeAuditProperties" runat="server" /> Include audit properties</td></tr>
    <tr><td>View prefix object types</td><td><input type="text" id="htmlTextBoxViewPrefixOT" runat="server" /></td></tr>
    <tr><td>View prefix relationship types</td><td><input type="text" id="htmlTextBoxViewPrefixRT" runat="server" /></td></tr>
    <tr><td>View prefix folders</td><td><input type="text" id="htmlTextBoxViewPrefixFolders" runat="server" /></td></tr>
    <tr><td></td><td><input type="checkbox" id="htmlCheckBoxPackagePrefix" runat="server" /> Package prefix</td></tr>
    <tr><td>Table prefix</td><td><input type="text" id="htmlTextBoxTablePrefix" runat="server" /></td></tr>
    <tr><td>Database</td><td><select id="htmlSelectDatabase" runat="server"><option value="sqlserver">SQL Server</option><option value="oracle">Oracle</option></select></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnExportSqlViewPackage" runat="server" Text="Export SQL views" OnClick="ExportSqlViewBtn_Click" /></td></tr>
</table>
