<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelTypeDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<% IRelType relType = Repository.GetRelTypeById(Request.Params["rtid"]); %>
<input type="hidden" id="RelTypeId" runat="server" />
<p class="ice_text_title">Relationship type <%= Html(relType.DisplayName) %> (package <a href="package_details.aspx?pid=<%= Url(relType.Package.Id) %>"><%= Html(relType.Package.Name) %></a>)</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="UpdateName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="UpdateDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="UpdateDescr" runat="server" /></td></tr>
    <tr><td>From</td><td><input type="text" id="htmlUpdateDescrFrom" runat="server" />
        <asp:ListBox ID="htmlSelectCardFrom" runat="server" Rows="1">
            <asp:ListItem Value="Aggregation" /><asp:ListItem Value="C1" /><asp:ListItem Value="C0_1" /><asp:ListItem Value="C0_n" /><asp:ListItem Value="C1_n" />
        </asp:ListBox>
        <input type="checkbox" id="UpdateOrderedFrom" runat="server" /> ordered</td></tr>
    <tr><td>To</td><td><input type="text" id="htmlUpdateDescrTo" runat="server" />
        <asp:ListBox ID="htmlSelectCardTo" runat="server" Rows="1">
            <asp:ListItem Value="Aggregation" /><asp:ListItem Value="C1" /><asp:ListItem Value="C0_1" /><asp:ListItem Value="C0_n" /><asp:ListItem Value="C1_n" />
        </asp:ListBox>
        <input type="checkbox" id="UpdateOrderedTo" runat="server" /> ordered</td></tr>
    <tr><td></td><td><input type="checkbox" id="UpdateExtended" runat="server" /> Extended</td></tr>
    <tr><td></td><td><input type="submit" id="Submit3" runat="server" value="Update" onserverclick="UpdateBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Roles</p>
<table class="ice_datatable">
    <tr><th></th><th>Direction</th><th>Object type</th></tr>
<% foreach (IObjType from in relType.GetRelatedTypes(Direction.From)) { %>
    <tr><td><input type="checkbox" name="rem_from_<%= Html(from.Id) %>" /></td><td>From</td><td><a href="objtype_details.aspx?otid=<%= Url(from.Id) %>"><%= Html(from.Name) %></a></td></tr>
<% } %>
<% foreach (IObjType to in relType.GetRelatedTypes(Direction.To)) { %>
    <tr><td><input type="checkbox" name="rem_to_<%= Html(to.Id) %>" /></td><td>To</td><td><a href="objtype_details.aspx?otid=<%= Url(to.Id) %>"><%= Html(to.Name) %></a></td></tr>
<% } %>
</table>
<asp:Button runat="server" Text="Remove roles" OnClick="DelRoleBtn_Click" />
<select name="RelDirection"><option value="From">From</option><option value="To">To</option></select>
<select name="ObjTypeId">
<% foreach (IObjType objType in Repository.GetObjTypes()) { %>
    <option value="<%= Html(objType.Id) %>"><%= Html(objType.Name) %></option>
<% } %>
</select>
<asp:Button runat="server" Text="Add role" OnClick="AddRoleBtn_Click" />

<p class="ice_text_subtitle">Attribute definitions</p>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Attribute type</th><th>Description</th></tr>
<% foreach (IRelAttrDef attrDef in relType.GetAttrDefs()) { %>
    <tr>
        <td><input type="checkbox" name="rem_<%= Html(attrDef.Id) %>" /></td>
        <td><a href="attrdef_details.aspx?adtp=rad&amp;adid=<%= Url(attrDef.Id) %>"><%= Html(attrDef.Name) %></a></td>
        <td><%= Html(attrDef.DisplayName) %></td>
        <td><a href="attrtype_details.aspx?atid=<%= Url(attrDef.AttrType.Id) %>"><%= Html(attrDef.AttrType.Name) %></a></td>
        <td><%= Html(attrDef.Description) %></td>
    </tr>
<% } %>
</table>
<asp:Button runat="server" Text="Destroy attribute definitions" OnClick="DestroyAttrDefBtn_Click" />
<p class="ice_text_subtitle">Add attribute definition</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="AddAttrDefName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="AddAttrDefDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="AddAttrDefDescr" runat="server" /></td></tr>
    <tr><td>Attribute type</td><td><select name="AddAttrDefTypeId">
<% foreach (IAttrType attrType in Repository.GetAttrTypes()) { %>
        <option value="<%= Html(attrType.Id) %>"><%= Html(attrType.Name) %></option>
<% } %>
    </select></td></tr>
    <tr><td>Package</td><td><asp:DropDownList ID="AddAttrDefPackageId" runat="server" /></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Add Attr Def" OnClick="AddAttrDefBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Package</p>
<select name="MoveToPackId">
<% foreach (IPackage package in Repository.GetPackages()) { if (package.Id == relType.Package.Id) continue; %>
    <option value="<%= Html(package.Id) %>"><%= Html(package.Name) %></option>
<% } %>
</select>
<asp:Button runat="server" Text="Move to package" OnClick="MoveToPackBtn_Click" />
<asp:Button runat="server" Text="Destroy relationship type" OnClick="DestroyBtn_Click" />

<p class="ice_text_subtitle">Annotations</p>
<div id="htmlAnnotationsContainer" runat="server"></div>
</asp:Content>
