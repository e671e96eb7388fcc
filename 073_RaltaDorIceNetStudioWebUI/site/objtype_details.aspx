<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.ObjTypeDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<% IObjType objType = Repository.GetObjTypeById(Request.Params["otid"]); %>
<input type="hidden" id="ObjTypeId" runat="server" />
<p class="ice_text_title">Object type <%= Html(objType.DisplayName) %> (package <a href="package_details.aspx?pid=<%= Url(objType.Package.Id) %>"><%= Html(objType.Package.Name) %></a>)</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="UpdateName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="UpdateDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="UpdateDescr" runat="server" /></td></tr>
    <tr><td></td><td><input type="checkbox" id="UpdateAbstract" runat="server" /> Abstract</td></tr>
    <tr><td></td><td><input type="checkbox" id="UpdateBulk" runat="server" /> Bulk</td></tr>
    <tr><td></td><td><input type="checkbox" id="UpdateExtended" runat="server" /> Extended</td></tr>
    <tr><td></td><td><input type="submit" id="Submit1" runat="server" value="Update" onserverclick="UpdateBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Attribute definitions</p>
<table class="ice_datatable">
    <tr><th></th><th>Name</th><th>Display name</th><th>Attribute type</th><th>Description</th></tr>
<% foreach (IAttrDef attrDef in objType.GetAttrDefs(false)) { %>
    <tr>
        <td><input type="checkbox" name="rem_<%= Html(attrDef.Id) %>" /></td>
        <td><a href="attrdef_details.aspx?adtp=oad&amp;adid=<%= Url(attrDef.Id) %>"><%= Html(attrDef.Name) %></a></td>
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

<p class="ice_text_subtitle">Supertypes</p>
<table class="ice_datatable">
<% foreach (IObjType supertype in objType.GetSupertypes()) { %>
    <tr><td><input type="checkbox" name="rem_st_<%= Html(supertype.Id) %>" /></td><td><a href="objtype_details.aspx?otid=<%= Url(supertype.Id) %>"><%= Html(supertype.Name) %></a></td></tr>
<% } %>
</table>
<asp:Button runat="server" Text="Remove supertypes" OnClick="RemoveSupertypeBtn_Click" />
<select name="AddSupertypeId">
<% foreach (IObjType other in Repository.GetObjTypes()) { if (other.Id == objType.Id) continue; %>
    <option value="<%= Html(other.Id) %>"><%= Html(other.Name) %></option>
<% } %>
</select>
<asp:Button runat="server" Text="Add supertype" OnClick="AddSupertypeBtn_Click" />
<p class="ice_text_subtitle">Subtypes</p>
<table class="ice_datatable">
<% foreach (IObjType subtype in objType.GetSubtypes()) { %>
    <tr><td><a href="objtype_details.aspx?otid=<%= Url(subtype.Id) %>"><%= Html(subtype.Name) %></a></td><td><%= Html(subtype.DisplayName) %></td></tr>
<% } %>
</table>

<p class="ice_text_subtitle">Create subtype</p>
<table class="ice_details">
    <tr><td>Name</td><td><input type="text" id="CreateSubtypeName" runat="server" /></td></tr>
    <tr><td>Display name</td><td><input type="text" id="CreateSubtypeDispName" runat="server" /></td></tr>
    <tr><td>Description</td><td><input type="text" id="CreateSubtypeDescr" runat="server" /></td></tr>
    <tr><td></td><td><input type="checkbox" id="CreateSubtypeAbstract" runat="server" /> Abstract</td></tr>
    <tr><td>Package</td><td><select name="CreateSubtypePackId">
<% foreach (IPackage package in Repository.GetPackages()) { %>
        <option value="<%= Html(package.Id) %>"><%= Html(package.Name) %></option>
<% } %>
    </select></td></tr>
    <tr><td></td><td><asp:Button runat="server" Text="Create subtype" OnClick="CreateSubtypeBtn_Click" /></td></tr>
</table>

<p class="ice_text_subtitle">Package</p>
<select name="MoveToPackId">
<% foreach (IPackage package in Repository.GetPackages()) { if (package.Id == objType.Package.Id) continue; %>
    <option value="<%= Html(package.Id) %>"><%= Html(package.Name) %></option>
<% } %>
</select>
<asp:Button runat="server" Text="Move to package" OnClick="MoveToPackBtn_Click" />
<asp:Button runat="server" Text="Destroy object type" OnClick="DestroyBtn_Click" />

<p class="ice_text_subtitle">Annotations</p>
<div id="htmlAnnotationsContainer" runat="server"></div>
</asp:Content>
