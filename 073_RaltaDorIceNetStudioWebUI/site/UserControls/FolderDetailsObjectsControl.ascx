<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.FolderDetailsObjectsControl" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- The objects of the folder (of the chosen type, at most 100 unless ?all); the buttons act on the checked ones (obj_<id>). --%>
<p>Type <asp:DropDownList ID="htmlObjTypeList" runat="server" AutoPostBack="true" />
   <%= m_objectsCount %> objects<% if (m_aObjects.Length < m_objectsCount) { %>, <a href="<%= Html(Request.RawUrl) %>&amp;all=1">show all</a><% } %></p>
<table id="htmlObjects" class="ice_datatable">
    <tr><th></th><th>Name</th><th>Type</th><th>Description</th></tr>
<% foreach (IObject obj in m_aObjects) { %>
    <tr>
        <td><input type="checkbox" name="obj_<%= Html(obj.Id) %>" /></td>
        <td><a href="object_details.aspx?oid=<%= Url(obj.Id) %>"><%= Html(obj.Name) %></a></td>
        <td><%= Html(obj.ObjType.DisplayName) %></td>
        <td><%= Html(obj.Description) %></td>
    </tr>
<% } %>
</table>
<input type="button" id="htmlBtnCheckAllObjectsOn" runat="server" value="Check all" onclick="CheckAll('htmlObjects', true)" />
<input type="button" id="htmlBtnCheckAllObjectsOff" runat="server" value="Check none" onclick="CheckAll('htmlObjects', false)" />
<asp:Button ID="htmlBtnDeleteObjects" runat="server" Text="Delete" OnClick="DeleteObjectBtn_Click" />
<asp:Button ID="htmlBtnAddObjectsToClipboard" runat="server" Text="Copy to clipboard" OnClick="AddObjectsToClipboardBtn_Click" />
<asp:Button ID="htmlBtnAddObjectsToClipboardCut" runat="server" Text="Cut to clipboard" OnClick="AddObjectsToClipboardCutBtn_Click" />
