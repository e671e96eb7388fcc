<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ObjectDetailsRelationshipsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The object's relationships out and in; the clipboard button copies the checked related objects (obj_<id>). --%>
<table class="ice_datatable">
    <tr><th></th><th>Relationship type</th><th>Direction</th><th>Related object</th><th>Description</th></tr>
<% foreach (RelDirection dir in new RelDirection[] { RelDirection.Forward, RelDirection.Reverse }) {
       foreach (IRelationship relationship in Object.GetRelationships(dir)) {
           IObject related = relationship.GetObject(dir == RelDirection.Forward ? Direction.To : Direction.From); %>
    <tr>
        <td><input type="checkbox" name="obj_<%= Html(related.Id) %>" /></td>
        <td><a href="relationship_details.aspx?rid=<%= Url(relationship.Id) %>"><%= Html(relationship.RelType.DisplayName) %></a></td>
        <td><%= dir == RelDirection.Forward ? "to" : "from" %></td>
        <td><a href="<%= Html(GetObjectUrl(related.Id)) %>"><%= Html(related.Name) %></a></td>
        <td><%= Html(relationship.Description) %></td>
    </tr>
<%     }
   } %>
</table>
<asp:Button ID="htmlBtnAddRelatedToClipbd" runat="server" Text="Copy to clipboard" OnClick="AddRelatedToClipboardBtn_Click" />
