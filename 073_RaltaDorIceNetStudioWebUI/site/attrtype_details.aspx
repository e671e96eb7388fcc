<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.AttrTypeDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<% IAttrType attrType = Repository.GetAttrTypeById(Request.Params["atid"]); %>
<input type="hidden" id="AttrTypeId" runat="server" />
<p class="ice_text_title">Attribute type <%= Html(attrType.DisplayName) %> (package <a href="package_details.aspx?pid=<%= Url(attrType.Package.Id) %>"><%= Html(attrType.Package.Name) %></a>)</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="UpdateName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="UpdateDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="UpdateDescr" runat="server" /></td></tr>
    <tr><td>Value type</td><td><%= Html(GetAttrValueType(attrType.ValueType)) %></td></tr>
    <tr><td>Unit</td><td><input type="text" id="UpdateUom" runat="server" /></td></tr>
    <tr><td>Range</td><td><input type="text" id="UpdateRangeSpec" runat="server" /></td></tr>
    <tr><td></td><td><input type="submit" id="Submit1" runat="server" value="Update" onserverclick="UpdateBtn_Click" /></td></tr>
</table>

<% if (attrType.ValueType == AttrValueType.Enum) { %>
<p class="ice_text_subtitle">Enumeration values (<a href="attrtype_orderenums.aspx?atid=<%= Url(attrType.Id) %>">order</a>)</p>
<table class="ice_datatable">
<% foreach (string enumValue in attrType.GetEnumValues()) { %>
    <tr><td><input type="checkbox" name="<%= Html(Url("del_enum_" + enumValue)) %>" /></td><td><%= Html(enumValue) %></td></tr>
<% } %>
</table>
<asp:Button runat="server" Text="Delete enumeration values" OnClick="DeleteEnumValueBtn_Click" />
<input type="text" id="AddEnumValue" runat="server" />
<asp:Button runat="server" Text="Add enumeration value" OnClick="AddEnumValueBtn_Click" />
<% } %>

<p class="ice_text_subtitle">Package</p>
<select name="MoveToPackId">
<% foreach (IPackage package in Repository.GetPackages()) { if (package.Id == attrType.Package.Id) continue; %>
    <option value="<%= Html(package.Id) %>"><%= Html(package.Name) %></option>
<% } %>
</select>
<asp:Button runat="server" Text="Move to package" OnClick="MoveToPackBtn_Click" />
<asp:Button runat="server" Text="Destroy attribute type" OnClick="DestroyBtn_Click" />

<p class="ice_text_subtitle">Annotations</p>
<div id="htmlAnnotationsContainer" runat="server"></div>
</asp:Content>
