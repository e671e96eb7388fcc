<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.RelationshipDetailsPage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
<% IRelationship relationship = Repository.GetRelationship(Request.Params["rid"]); %>
<input type="hidden" id="htmlRelId" runat="server" />
<p class="ice_text_title"><a href="reltype_details.aspx?rtid=<%= Url(relationship.RelType.Id) %>"><%= Html(relationship.RelType.DisplayName) %></a>
    from <a href="object_details.aspx?oid=<%= Url(relationship.ObjectFrom.Id) %>"><%= Html(relationship.ObjectFrom.Name) %></a>
    to <a href="object_details.aspx?oid=<%= Url(relationship.ObjectTo.Id) %>"><%= Html(relationship.ObjectTo.Name) %></a></p>
<table class="ice_details">
    <tr><td>Description</td><td><textarea id="htmlUpdateDescr" runat="server" rows="3" cols="40"></textarea></td></tr>
    <tr><td></td><td><asp:Button ID="htmlBtnUpdate" runat="server" Text="Update" OnClick="UpdateBtn_Click" /> <asp:Button ID="htmlBtnDelete" runat="server" Text="Delete" OnClick="DestroyRelBtn_Click" /></td></tr>
</table>
<p class="ice_text_subtitle">Attributes</p>
<div id="htmlAttributesContainer" runat="server"></div>
<asp:Button ID="htmlBtnSubmitAttributes" runat="server" Text="Save attributes" OnClick="SubmitAttributesBtn_Click" />
<asp:Label ID="htmlLblAttrValueError" runat="server" />
</asp:Content>
