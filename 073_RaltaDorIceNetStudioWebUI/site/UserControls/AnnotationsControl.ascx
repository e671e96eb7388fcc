<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AnnotationsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The annotations of the target, and a new one of the chosen annotation type in the chosen package. --%>
<table class="ice_datatable">
    <tr><th>Annotation</th><th>Type</th></tr>
<% foreach (IObject annotation in m_pAnnotationTarget.GetAnnotations()) { %>
    <tr><td><a href="object_details.aspx?oid=<%= Url(annotation.Id) %>"><%= Html(annotation.Name) %></a></td><td><%= Html(annotation.ObjType.DisplayName) %></td></tr>
<% } %>
</table>
<table class="ice_details">
    <tr><td>Type</td><td><asp:DropDownList ID="aspDdlType" runat="server" /></td></tr>
    <tr><td>Name</td><td><asp:TextBox ID="aspTbxName" runat="server" /></td></tr>
    <tr><td>Package</td><td><asp:DropDownList ID="aspDdlPackage" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create annotation" OnClick="ButtonCreate_Click" /></td></tr>
</table>
