<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.PackageDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%@ Register TagPrefix="uc" TagName="AuthorizationControl" Src="~/UserControls/AuthorizationControl.ascx" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<% IPackage package = Repository.GetPackageById(Request.Params["pid"]); %>
<input type="hidden" id="PackageId" runat="server" />
<p class="ice_text_title">Package <%= Html(package.DisplayName) %></p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="UpdateName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="UpdateDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="UpdateDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Version</td><td><input type="text" id="UpdateVersion" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Update" OnClick="UpdateBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Object types</p>
<table class="ice_datatable">
    <tr><th>Name</th><th>Display name</th><th>Description</th></tr>
<% foreach (IObjType objType in package.GetObjTypes()) { %>
    <tr><td><a href="objtype_details.aspx?otid=<%= Url(objType.Id) %>"><%= Html(objType.Name) %></a></td><td><%= Html(objType.DisplayName) %></td><td><%= Html(objType.Description) %></td></tr>
<% } %>
</table>
<p class="ice_text_subtitle">Relationship types</p>
<table class="ice_datatable">
    <tr><th>Name</th><th>Display name</th><th>Description</th></tr>
<% foreach (IRelType relType in package.GetRelTypes()) { %>
    <tr><td><a href="reltype_details.aspx?rtid=<%= Url(relType.Id) %>"><%= Html(relType.Name) %></a></td><td><%= Html(relType.DisplayName) %></td><td><%= Html(relType.Description) %></td></tr>
<% } %>
</table>
<p class="ice_text_subtitle">Attribute types</p>
<table class="ice_datatable">
    <tr><th>Name</th><th>Display name</th><th>Value type</th></tr>
<% foreach (IAttrType attrType in package.GetAttrTypes()) { %>
    <tr><td><a href="attrtype_details.aspx?atid=<%= Url(attrType.Id) %>"><%= Html(attrType.Name) %></a></td><td><%= Html(attrType.DisplayName) %></td><td><%= Html(GetAttrValueType(attrType.ValueType)) %></td></tr>
<% } %>
</table>

<p class="ice_text_subtitle">Dependencies</p>
<table class="ice_datatable">
<% foreach (IPackage dependency in package.GetDependencies()) { %>
    <tr><td><input type="checkbox" name="rem_dpc_<%= Html(dependency.Id) %>" /></td><td><a href="package_details.aspx?pid=<%= Url(dependency.Id) %>"><%= Html(dependency.Name) %></a></td></tr>
<% } %>
</table>
<input type="submit" id="Submit5" runat="server" value="Remove dependencies" onserverclick="RemoveDependencyBtn_Click" />
<select name="AddDependencyId">
<% foreach (IPackage other in Repository.GetPackages()) { if (other.Id == package.Id) continue; %>
    <option value="<%= Html(other.Id) %>"><%= Html(other.Name) %></option>
<% } %>
</select>
<input type="submit" id="Submit3" runat="server" value="Add dependency" onserverclick="AddDependencyBtn_Click" />

<p class="ice_text_subtitle">Create object type</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="CreateObjTypeName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="CreateObjTypeDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="CreateObjTypeDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><input type="checkbox" id="CreateObjTypeAbstract" runat="server" /> Abstract</td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create object type" OnClick="CreateObjTypeBtn_Click" /></td></tr>
</table>
<p class="ice_text_subtitle">Create attribute type</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="CreateAttrTypeName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="CreateAttrTypeDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="CreateAttrTypeDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>Value type</td><td><asp:DropDownList ID="CreateAttrTypeValueType" runat="server">
        <asp:ListItem Value="String" Text="String" />
        <asp:ListItem Value="Enum" Text="Enumeration" />
        <asp:ListItem Value="Bool" Text="Boolean" />
        <asp:ListItem Value="Integer" Text="Integer" />
        <asp:ListItem Value="Real" Text="Real" />
        <asp:ListItem Value="DateTime" Text="Date and time" />
    </asp:DropDownList></td></tr>
    <tr><td>Unit</td><td><input type="text" id="CreateAttrTypeUom" runat="server" /></td></tr>
    <tr><td>Range</td><td><input type="text" id="CreateAttrTypeRangeSpec" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create attribute type" OnClick="CreateAttrTypeBtn_Click" /></td></tr>
</table>
<p class="ice_text_subtitle">Create relationship type</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="CreateRelTypeName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="CreateRelTypeDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><textarea id="CreateRelTypeDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td>From</td><td><input type="text" id="CreateRelTypeDescrFrom" runat="server" />
        <asp:ListBox ID="htmlSelectRelTypeCardFrom" runat="server" Rows="1">
            <asp:ListItem Value="Aggregation" /><asp:ListItem Value="C1" /><asp:ListItem Value="C0_1" /><asp:ListItem Value="C0_n" /><asp:ListItem Value="C1_n" />
        </asp:ListBox>
        <input type="checkbox" id="CreateRelTypeOrderedFrom" runat="server" /> ordered</td></tr>
    <tr><td>To</td><td><input type="text" id="CreateRelTypeDescrTo" runat="server" />
        <asp:ListBox ID="htmlSelectRelTypeCardTo" runat="server" Rows="1">
            <asp:ListItem Value="Aggregation" /><asp:ListItem Value="C1" /><asp:ListItem Value="C0_1" /><asp:ListItem Value="C0_n" /><asp:ListItem Value="C1_n" />
        </asp:ListBox>
        <input type="checkbox" id="CreateRelTypeOrderedTo" runat="server" /> ordered</td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create relationship type" OnClick="CreateRelTypeBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Annotations</p>
<div id="htmlAnnotationsContainer" runat="server"></div>
<p class="ice_text_subtitle">Authorizations</p>
<uc:AuthorizationControl ID="AuthCtl" runat="server" />
</asp:Content>
