<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelPackageListControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The packages of the model: delete, export and the XSD schema act on the checked ones (del_pck_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Version</th><th>Description</th></tr>
<% foreach (IPackage package in Repository.GetPackages()) { %>
    <tr>
        <td><input type="checkbox" name="del_pck_<%= Html(package.Id) %>" /></td>
        <td><a href="package_details.aspx?pid=<%= Url(package.Id) %>"><%= Html(package.Name) %></a></td>
        <td><%= Html(package.DisplayName) %></td>
        <td><%= Html(package.Version) %></td>
        <td><%= Html(package.Description) %></td>
    </tr>
<% } %>
</table>
<div class="ice_section"><input type="submit" id="htmlBtnDeletePackage" runat="server" value="Delete Package" onserverclick="DelPackageBtn_Click" />
<input type="submit" id="htmlBtnExportPackages" runat="server" value="Export Packages" onserverclick="ExportPackagesBtn_Click" />
<input type="submit" id="htmlBtnGenerateXsdSchema" runat="server" value="Generate Xsd Schema" onserverclick="GenerateXsdSchemaBtn_Click" /></div>

<p class="ice_text_subtitle">Create package</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="PackageName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="PackageDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="PackageDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Version</td><td><input type="text" id="PackageVersion" runat="server" /></td></tr>
    <tr><td></td><td><input type="submit" id="htmlBtnCreatePackage" runat="server" value="Create Package" onserverclick="CreatePackageBtn_Click" /></td></tr>
</table>
